// Stand-in for the DSharpPlus Discord library: the entities FentaTro's commands use. A channel
// keeps what is sent to it, for DiscordService.MessagesIn to read back.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DSharpPlus.Entities
{
    public class DiscordChannel
    {
        internal readonly List<DiscordMessageBuilder> Messages = new List<DiscordMessageBuilder>();

        public Task SendMessageAsync(string content)
        {
            return SendMessageAsync(new DiscordMessageBuilder { Content = content });
        }

        /// <summary>
        /// Nothing is sent anywhere in this stub: the builder itself is stored in Messages and the
        /// task completes at once, while DSharpPlus sends the message to Discord and returns the
        /// created DiscordMessage.
        /// </summary>
        public Task SendMessageAsync(DiscordMessageBuilder message)
        {
            lock (Messages)
                Messages.Add(message);
            return Task.CompletedTask;
        }
    }

    public class DiscordUser
    {
        internal DiscordUser(string username)
        {
            Username = username;
        }

        public string Username { get; }
    }

    public class DiscordMember : DiscordUser
    {
        internal DiscordMember(string username, IEnumerable<DiscordRole> roles) : base(username)
        {
            Roles = roles;
        }

        public IEnumerable<DiscordRole> Roles { get; }
    }

    public class DiscordRole
    {
        internal DiscordRole(ulong id)
        {
            Id = id;
        }

        public ulong Id { get; }
    }

    public class DiscordEmbedBuilder
    {
        public string Title { get; private set; }
        public string Description { get; private set; }

        public DiscordEmbedBuilder WithTitle(string title)
        {
            Title = title;
            return this;
        }

        public DiscordEmbedBuilder WithDescription(string description)
        {
            Description = description;
            return this;
        }
    }

    public class DiscordMessageBuilder
    {
        private readonly List<DiscordEmbedBuilder> embeds = new List<DiscordEmbedBuilder>();

        public string Content { get; internal set; }
        public IReadOnlyList<DiscordEmbedBuilder> Embeds => embeds;

        public DiscordMessageBuilder AddEmbed(DiscordEmbedBuilder embed)
        {
            embeds.Add(embed);
            return this;
        }
    }
}
