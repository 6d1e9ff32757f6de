/*
 * Starts and stops a DSharpPlus Discord client whose token and command prefix come from
 * profile.ini beside the executable. StartAsync fills BotToken and prefix, builds the client with
 * all intents and auto-reconnect, and attaches CommandsNext with that prefix plus bot mentions. It
 * then registers the three command modules, connects, and blocks on a console key press. StopAsync
 * disconnects that same client, so it relies on StartAsync having created it first.
 */
using DSharpPlus;
using DSharpPlus.CommandsNext;
using System.Threading.Tasks;
using System;
using FentaTro.Resources;
using FentaTro.commands;

namespace FentaTro.bot
{
    public class DiscordBot
    {

        /// <summary>
        /// Read from DiscordSettings/DiscordToken. If profile.ini is absent, it keeps whatever
        /// value was assigned before StartAsync ran.
        /// </summary>
        public string BotToken;

        /// <summary>
        /// Read from DiscordSettings/CommandPrefix and passed to CommandsNext as its only string
        /// prefix.
        /// </summary>
        public string prefix;

        private DiscordClient Client { get; set; }
        private CommandsNextExtension Commands { get; set; }


        /// <summary>
        /// This method starts the Discord bot asynchronously
        /// </summary>
        /// <returns></returns>
        public async Task StartAsync()
        {
            var App_root = AppDomain.CurrentDomain.BaseDirectory;

            var ProfileIniPath = System.IO.Path.Combine(App_root, $"profile.ini");
            bool connected = false;
            try
            {
                

                // Without the file, both fields keep their prior values. The log line reports only
                // whether a token is present, never the token text.
                if (System.IO.File.Exists(ProfileIniPath))
                {
                    var iniFile = new IniFile(System.IO.File.ReadAllText(ProfileIniPath));
                    this.BotToken = iniFile.GetValue("DiscordSettings", "DiscordToken");
                    this.prefix = iniFile.GetValue("DiscordSettings", "CommandPrefix");

                    Console.WriteLine("Bot Token:" + (string.IsNullOrEmpty(BotToken) ? "missing" : "loaded"));
                }

                Console.WriteLine("Initializing Discord bot...");
                var discordConfig = new DiscordConfiguration
                {
                    Intents = DiscordIntents.All,
                    Token = this.BotToken,
                    TokenType = TokenType.Bot,
                    AutoReconnect = true
                };

                Client = new DiscordClient(discordConfig);
                Client.Ready += Client_Ready;

                // Mentioning the bot also triggers commands. The built-in help is turned off,
                // which leaves the name help to the help module.
                var commandsConfig = new CommandsNextConfiguration
                {
                    StringPrefixes = new[] { this.prefix },
                    EnableMentionPrefix = true,
                    EnableDms = true,
                    EnableDefaultHelp = false
                };

                Commands = Client.UseCommandsNext(commandsConfig);
                

                Commands.RegisterCommands<RconCommands>();
                Commands.RegisterCommands<helpCommands>();
                Commands.RegisterCommands<TestCommands>();

                Console.WriteLine("Connecting to Discord...");
                // connected becomes true only after ConnectAsync returns, so the catch can tell a
                // startup failure from a later one.
                await Client.ConnectAsync();
                connected = true;
                Console.WriteLine("Bot connected and running. Press any key to exit.");
                // ReadKey keeps StartAsync from completing while the bot runs. Once a key is
                // pressed the task finishes and the client stays connected.
                Console.ReadKey();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception occurred: " + ex.Message);
                // Exceptions raised before the connection succeeded go back to the caller;
                // exceptions raised after it are only logged.
                if (!connected)
                    throw;
            }
        }

        /// <summary>
        /// This method stops the Discord bot asynchronously
        /// </summary>
        /// <returns></returns>
        public async Task StopAsync()
        {
            // Client is null until StartAsync has built it, so calling this first throws.
            await Client.DisconnectAsync();
            Console.WriteLine("Bot disconnected.");
        }


        /// <summary>
        /// Only logs readiness. It returns a completed task because the Ready event expects a Task.
        /// </summary>
        private Task Client_Ready(DiscordClient sender, DSharpPlus.EventArgs.ReadyEventArgs args)
        {
            Console.WriteLine("Discord bot is now ready!");
            return Task.CompletedTask;
        }
    }
}
