// Stand-in for the DSharpPlus Discord library, which NuGet does not serve: only the members
// FentaTro calls. A client "connects" to the stand-in Discord service in DiscordService.cs.
using System;
using System.Threading.Tasks;
using DSharpPlus.CommandsNext;
using DSharpPlus.EventArgs;

namespace DSharpPlus
{
    public enum DiscordIntents
    {
        All
    }

    public enum TokenType
    {
        Bot
    }

    public class DiscordConfiguration
    {
        public DiscordIntents Intents { get; set; }
        public string Token { get; set; }
        public TokenType TokenType { get; set; }
        public bool AutoReconnect { get; set; }
    }

    public class DiscordClient
    {
        private readonly DiscordConfiguration configuration;

        internal CommandsNextExtension CommandsNext { get; set; }

        public DiscordClient(DiscordConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public event Func<DiscordClient, ReadyEventArgs, Task> Ready;

        /// <summary>
        /// Refuses to start without a token; otherwise joins the stand-in service and raises Ready.
        /// </summary>
        public async Task ConnectAsync()
        {
            if (string.IsNullOrEmpty(configuration.Token))
                throw new InvalidOperationException("A bot token is required to connect to Discord.");

            DiscordService.Connect(this);
            if (Ready != null)
                foreach (Func<DiscordClient, ReadyEventArgs, Task> handler in Ready.GetInvocationList())
                    await handler(this, new ReadyEventArgs());
        }

        public Task DisconnectAsync()
        {
            DiscordService.Disconnect(this);
            return Task.CompletedTask;
        }
    }
}

namespace DSharpPlus.EventArgs
{
    public class ReadyEventArgs : System.EventArgs
    {
    }
}
