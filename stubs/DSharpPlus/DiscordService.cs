// Plain stand-in for the Discord service itself: no network. Connected clients are kept here;
// a test or a run posts a message into a channel as a member, every connected client's commands
// handle it, and what the bot sent to the channel is read back with MessagesIn.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DSharpPlus.Entities;

namespace DSharpPlus
{
    public static class DiscordService
    {
        private static readonly List<DiscordClient> clients = new List<DiscordClient>();

        internal static void Connect(DiscordClient client)
        {
            lock (clients)
                clients.Add(client);
        }

        internal static void Disconnect(DiscordClient client)
        {
            lock (clients)
                clients.Remove(client);
        }

        /// <summary>
        /// Posts content into the channel as a member with that name and those role ids; completes
        /// when every connected client has handled it.
        /// </summary>
        public static async Task PostAsync(DiscordChannel channel, string username, IEnumerable<ulong> roleIds, string content)
        {
            var member = new DiscordMember(username, roleIds.Select(id => new DiscordRole(id)).ToList());
            DiscordClient[] connected;
            lock (clients)
                connected = clients.ToArray();
            foreach (var client in connected)
                if (client.CommandsNext != null)
                    await client.CommandsNext.HandleMessageAsync(channel, member, content);
        }

        public static IReadOnlyList<DiscordMessageBuilder> MessagesIn(DiscordChannel channel)
        {
            lock (channel.Messages)
                return channel.Messages.ToList();
        }
    }
}
