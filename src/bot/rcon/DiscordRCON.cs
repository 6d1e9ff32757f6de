/*
 * Runs RCON commands against a game server by launching the mcrcon executable kept under mcRconDL
 * beside the program. Each public send method first calls FetchProfileInformationForRCON. That
 * loads the public IP from profile.ini, and the RCON port and admin password from the profile's
 * GameUserSettings.ini, into instance fields. The method then builds the command text, passes the
 * fields to ExecuteRconCommandAsync, and afterwards sets port to 0 and password to "0". Because
 * the connection details sit in shared fields between those steps, the fetch must run right before
 * every execution. The tool's standard output is the response, or an empty string on any failure.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;
using FentaTro.Resources;

namespace FentaTro.bot.rcon
{
    public class discordRCON
    {

        // Properties to define server connection details
        public string ipAddress;   // Server IP address           
        public int port;          // Server Port            
        public string password;    // Server Password

        /// <summary>
        /// Resolved once per instance from the application base directory. The process also uses
        /// this file's folder as its working directory.
        /// </summary>
        private string mcrconPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mcRconDL", "mcrcon.exe");

        // RCON Intervals
        private int STEAM_UPDATE_INTERVAL = 60;       // Interval for fetching Steam profile data in seconds
        private int PLAYER_LIST_INTERVAL = 5000;      // Interval for updating player list in milliseconds
        private int GET_CHAT_INTERVAL = 1000;         // Interval for updating chat in milliseconds

        private string NoResponseMatch = "Server received, But no response!!";    // Expected response when no command is sent
        private string NoResponseOutput = "NO_RESPONSE";              // Output to return when no response is received

        // Define known ASA Shootergame RCON commands
        public const string RCON_COMMAND_LISTPLAYERS = "listplayers"; // List all players
        public const string RCON_COMMAND_GETCHAT = "getchat";        // Get chat messages
        public const string RCON_COMMAND_SERVERCHAT = "serverchat";  // Send server chat message
        public const string RCON_COMMAND_WILDDINOWIPE = "DestroyWildDinos"; // Destroy wild dinos
        /// <summary>
        /// Kick, ban and unban get the player ID appended after a single space. The other constants
        /// are sent exactly as written.
        /// </summary>
        public const string RCON_COMMAND_KICKPLAYER = "Kickplayer"; // Kick player
        public const string RCON_COMMAND_BANPLAYER = "BanPlayer"; // Ban player
        public const string RCON_COMMAND_UNBANPLAYER = "UnbanPlayer"; // Unban player
        public const string RCON_COMMAND_SAVEWORLD = "saveworld"; // Save world
        public const string RCON_COMMAND_STOPSERVER = "DoExit"; // Stop Server



        private IniFile iniFile;

        /// <summary>
        /// Retrieves Profile information from profile.ini and GameUserSettings.ini for RCON connectivity from bot
        /// </summary>
        /// <param name="serverName"></param>
        /// <returns></returns>
        public async Task FetchProfileInformationForRCON(string serverName)
        {
            Console.WriteLine("Received Profile: " + serverName);
            try
            {

                Console.WriteLine("Received Profile : " + serverName);
                var App_root = AppDomain.CurrentDomain.BaseDirectory;
                // The per-profile settings file lives under
                // profiles/<serverName>/ShooterGame/Saved/Config/WindowsServer. serverName is
                // joined into the path as given.
                var ProfileIniPath_gameuserSettings = System.IO.Path.Combine(new[] { App_root, "profiles", serverName, "ShooterGame", "Saved", "Config", "WindowsServer", "GameUserSettings.ini" });
                var ProfileIniPath_ProfileIni = System.IO.Path.Combine(App_root, $"profile.ini");

                // For "ALL" nothing is read, so ipAddress, port and password keep their current
                // values.
                if (serverName != "ALL")
                {

                    // A missing profile.ini is only logged, and ipAddress keeps its previous
                    // value.
                    if (System.IO.File.Exists(ProfileIniPath_ProfileIni))
                    {
                        var iniFile = new IniFile(System.IO.File.ReadAllText(ProfileIniPath_ProfileIni));
                        ipAddress = iniFile.GetValue("DiscordSettings", "PublicIP");
                        Console.WriteLine("Public IP: " + ipAddress);
                    }
                    else
                    {
                        Console.WriteLine("Error: profile.ini was not found");
                    }


                    if (System.IO.File.Exists(ProfileIniPath_gameuserSettings))
                    {
                        var iniFile = new IniFile(System.IO.File.ReadAllText(ProfileIniPath_gameuserSettings));

                        // int.Parse throws if RCONPort is absent or not a number. Because password
                        // is read afterwards, it is then left unchanged, and the catch below logs
                        // the error.
                        this.port = int.Parse(iniFile.GetValue("ServerSettings", "RCONPort"));
                        this.password = iniFile.GetValue("ServerSettings", "ServerAdminPassword");

                        Console.WriteLine($"Port: {this.port}");
                    }

                    else
                    {
                        Console.WriteLine("Error: GameUserSettings.ini File does not Exist");

                    }
                }
            }
            catch (Exception ex)
            {
                // Every error is swallowed here, so callers always go on to execute with whatever
                // the fields hold.
                Console.WriteLine("Error:" + ex.Message);
            }
        }

        /// <summary>
        /// Sends Kick Player command from bot
        /// </summary>
        /// <param name="playerID"></param>
        /// <param name="serverName"></param>
        /// <returns></returns>
        public async Task<string> sendKickPlayerDiscordRCON(string playerID, string serverName)
        {
            // Loads ipAddress, port and password for this profile before the call below reads
            // them.
            await FetchProfileInformationForRCON(serverName);

            // Kick Player [playerID]




            string command = RCON_COMMAND_KICKPLAYER + " " + playerID;
            // For example, playerID 123 gives the text "Kickplayer 123", which
            // ExecuteRconCommandAsync sends as one quoted argument.
            string response = await ExecuteRconCommandAsync(mcrconPath, ipAddress, port, password, command);

            // Cleared after every call, so each send depends on its own fetch to set them again.
            port = 0;
            password = "0";
            return response;
        }


        /// <summary>
        /// Sends Ban Player command from bot
        /// </summary>
        /// <param name="playerID"></param>
        /// <param name="serverName"></param>
        /// <returns></returns>
        public async Task<string> sendBanPlayerDiscordRCON(string playerID, string serverName)
        {
            await FetchProfileInformationForRCON(serverName);


            // Same pattern as kick: fetch, append the player ID to BanPlayer, execute, then clear
            // the port and password.
            string command = RCON_COMMAND_BANPLAYER + " " + playerID;
            string response = await ExecuteRconCommandAsync(mcrconPath, ipAddress, port, password, command);

            port = 0;
            password = "0";
            return response;
        }

        /// <summary>
        /// Sends Un-Ban Player command from bot
        /// </summary>
        /// <param name="playerID"></param>
        /// <param name="serverName"></param>
        /// <returns></returns>
        public async Task<string> sendUnBanPlayerDiscordRCON(string playerID, string serverName)
        {
            await FetchProfileInformationForRCON(serverName);

            // UnbanPlayer followed by one space and the ID, as given by the caller.
            string command = RCON_COMMAND_UNBANPLAYER + " " + playerID;
            string response = await ExecuteRconCommandAsync(mcrconPath, ipAddress, port, password, command);

            port = 0;
            password = "0";
            return response;
        }

        /// <summary>
        /// Send World Save command from bot
        /// </summary>
        /// <param name="serverName"></param>
        /// <returns></returns>
        public async Task<string> sendWorldSaveDiscordRCON(string serverName)
        {
            await FetchProfileInformationForRCON(serverName);

            // Takes no arguments; only the profile chooses which server receives it.
            string command = RCON_COMMAND_SAVEWORLD;
            string response = await ExecuteRconCommandAsync(mcrconPath, ipAddress, port, password, command);

            port = 0;
            password = "0";
            return response;
        }


        /// <summary>
        /// Send Dino Wipe command from bot
        /// </summary>
        /// <param name="serverName"></param>
        /// <returns></returns>
        public async Task<string> sendDinoWipeDiscordRCON(string serverName)
        {
            await FetchProfileInformationForRCON(serverName);

            string command = RCON_COMMAND_WILDDINOWIPE;
            string response = await ExecuteRconCommandAsync(mcrconPath, ipAddress, port, password, command);

            port = 0;
            password = "0";

            return response;
        }

        /// <summary>
        /// Send Custom Commands
        /// </summary>
        /// <param name="customCommand"></param>
        /// <param name="serverName"></param>
        /// <returns></returns>
        public async Task<string> sendCustomCommandDiscordRCON(string customCommand, string serverName)
        {
            await FetchProfileInformationForRCON(serverName);

            // A null command becomes empty text, which QuoteArgument turns into an empty quoted
            // argument "".
            string command = customCommand ?? "";
            string response = await ExecuteRconCommandAsync(mcrconPath, ipAddress, port, password, command);

            port = 0;
            password = "0";
            return response;
        }

        /// <summary>
        /// Send List Players command from bot
        /// </summary>
        /// <param name="serverName"></param>
        /// <returns></returns>
        public async Task<string> sendListPlayersDiscordRCON(string serverName)
        {
            await FetchProfileInformationForRCON(serverName);

            string command = RCON_COMMAND_LISTPLAYERS;
            string response = await ExecuteRconCommandAsync(mcrconPath, ipAddress, port, password, command);

            port = 0;
            password = "0";

            return response;
        }

        /// <summary>
        /// Send Stop Server Command from Bot
        /// </summary>
        /// <param name="serverName"></param>
        /// <returns></returns>
        public async Task<string> sendStopServerCommand(string serverName)
        {
            await FetchProfileInformationForRCON(serverName);


            // DoExit goes out through the same path as the other commands, and its output is
            // returned unchanged.
            string command = RCON_COMMAND_STOPSERVER;
            string response = await ExecuteRconCommandAsync(mcrconPath, ipAddress, port, password, command);

            port = 0;
            password = "0";
            return response;
        }

        /// <summary>
        /// Excutes the RCON command for the Bot
        /// </summary>
        /// <param name="mcrconPath"></param>
        /// <param name="ipAddress"></param>
        /// <param name="port"></param>
        /// <param name="password"></param>
        /// <param name="command"></param>
        /// <returns></returns>
        private async Task<string> ExecuteRconCommandAsync(string mcrconPath, string ipAddress, int port, string password, string command)
        {
            try
            {
                // Keep the command inside one quoted argument
                string quotedCommand = QuoteArgument(command ?? "");

                // Host and port go in unquoted. Password and command are each wrapped by
                // QuoteArgument, so spaces or quotes inside them stay within a single argument.
                var startInfo = new ProcessStartInfo
                {
                    FileName = mcrconPath,
                    Arguments = $"-c -H {ipAddress} -P {port} -p {QuoteArgument(password ?? "")} {quotedCommand} ",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WorkingDirectory = System.IO.Path.GetDirectoryName(mcrconPath)
                };

                // Disposing the Process releases its handle once the tool has exited.
                using (var process = new Process { StartInfo = startInfo })
                {
                    process.Start();
                    // Output is read to the end before WaitForExit. Waiting first could block if
                    // the tool fills the redirected pipe and stalls on writing.
                    string response = await process.StandardOutput.ReadToEndAsync();
                    process.WaitForExit();

                    return response;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error executing RCON command: " + ex.Message);
                // Any failure, such as a missing executable, yields an empty string, which the
                // command handlers report as no response.
                return string.Empty;
            }
        }

        /// <summary>
        /// Quotes one argument using the usual Windows command-line rules. Backslashes are counted
        /// and written only once the next character is known. Before a quote they are doubled and
        /// one more is added to escape that quote; before any other character they are copied as
        /// they are. Example: a\"b becomes "a\\\"b".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            var sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    sb.Append('\\', backslashes);
                }
                sb.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so the closing quote is not read as escaped. For
            // example, dir\ becomes "dir\\".
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

    }
}
