/*
 * Each test writes profile.ini with a known prefix and role, starts a DiscordBot, and then posts
 * text through DiscordService.PostAsync as a member, reading the bot's replies back with
 * DiscordService.MessagesIn on the same stub channel. Tests that need a game server first build a
 * config folder under a per-instance profile name and launch ArkAscendedServer.dll with dotnet as
 * a child process. That process gets a GameUserSettings.ini with a free RCON port and a
 * players.txt. The test then blocks until the process prints its first line. DisposeAsync stops
 * the bot, kills a server that is still running and deletes the profile folder, so every test
 * starts from nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using DSharpPlus;
using DSharpPlus.Entities;
using FentaTro.bot;
using Xunit;

// The bot tests share profile.ini in the program folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FentaTro.Tests
{
    /// <summary>
    /// Runs the bot as the main window does, against the game server stand-in reached through the
    /// mcrcon replacement, and talks to it through the Discord stand-in.
    /// </summary>
    public class DiscordBotTests : IAsyncLifetime
    {
        /// <summary>
        /// The role treated as allowed: it is written to profile.ini as RoleID, and Say gives it to
        /// the posting member unless withRole is false.
        /// </summary>
        private const ulong RoleId = 4242;
        private static readonly string AppRoot = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// xUnit creates a new instance per test, so each test gets its own profile name:
        /// "bot-test-" followed by the first 8 hex digits of a new Guid. The commands name that
        /// profile as their last argument.
        /// </summary>
        private readonly string profile = "bot-test-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly DiscordChannel channel = new DiscordChannel();
        private readonly DiscordBot bot = new DiscordBot();
        private readonly List<string> serverOutput = new List<string>();
        private readonly ManualResetEventSlim serverListening = new ManualResetEventSlim();
        private Process server;

        /// <summary>
        /// The folder the server tests write GameUserSettings.ini and players.txt into. The same
        /// path under profiles is deleted again in DisposeAsync.
        /// </summary>
        private string ConfigFolder => Path.Combine(AppRoot, "profiles", profile, "ShooterGame", "Saved", "Config", "WindowsServer");

        /// <summary>
        /// The ini file is written before StartAsync, because the bot is started with whatever
        /// profile.ini holds at that moment.
        /// </summary>
        public async Task InitializeAsync()
        {
            WriteProfileIni("DiscordToken=test-token\n");
            await bot.StartAsync();
        }

        public async Task DisposeAsync()
        {
            // Runs after every test, including the one that already stopped the bot itself. The
            // server is killed only if stopserver has not already ended it.
            await bot.StopAsync();
            if (server != null && !server.HasExited)
                server.Kill();
            if (Directory.Exists(Path.Combine(AppRoot, "profiles", profile)))
                Directory.Delete(Path.Combine(AppRoot, "profiles", profile), true);
        }

        /// <summary>
        /// tokenLine is passed in and must end with a newline. This lets the no-token test leave
        /// the DiscordToken key out while the prefix, role and IP stay the same.
        /// </summary>
        private static void WriteProfileIni(string tokenLine)
        {
            File.WriteAllText(Path.Combine(AppRoot, "profile.ini"),
                "[DiscordSettings]\n" + tokenLine + "CommandPrefix=asam!\nRoleID=" + RoleId + "\nPublicIP=127.0.0.1\n");
        }

        private void StartServer()
        {
            Directory.CreateDirectory(ConfigFolder);
            // Binding to port 0 makes the OS pick a free loopback port. Stopping the listener at
            // once releases it for the server process, which is given that port as RCONPort.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string ini = Path.Combine(ConfigFolder, "GameUserSettings.ini");
            File.WriteAllText(ini, $"[ServerSettings]\nRCONEnabled=True\nRCONPort={port}\nServerAdminPassword=s3cret\n");
            // Two players in "name, id" form. listplayers is expected to show these lines, and
            // kick, ban and unban use the ids 0002a1 and 0002b2.
            File.WriteAllText(Path.Combine(ConfigFolder, "players.txt"), "Alice, 0002a1\nBob Stone, 0002b2\n");

            // Output must be redirected to watch for the start-up line, and redirection requires
            // UseShellExecute to be false. The ini path is the process's only argument after the
            // dll.
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            start.ArgumentList.Add(Path.Combine(AppRoot, "ArkAscendedServer", "ArkAscendedServer.dll"));
            start.ArgumentList.Add(ini);
            server = new Process { StartInfo = start };
            // The handler runs on a thread-pool thread, so serverOutput is only touched under its
            // lock. A null Data marks the end of the stream and is dropped. The first real line
            // sets serverListening, which is the only start-up signal the tests use.
            server.OutputDataReceived += (sender, e) =>
            {
                if (e.Data == null)
                    return;
                lock (serverOutput)
                    serverOutput.Add(e.Data);
                serverListening.Set();
            };
            server.Start();
            // BeginOutputReadLine is valid only after Start and begins raising OutputDataReceived.
            server.BeginOutputReadLine();
            Assert.True(serverListening.Wait(TimeSpan.FromSeconds(20)), "the server stand-in did not start");
        }

        /// <summary>
        /// Counts the lines the server process printed for RCON commands it received. The refusal
        /// test uses this to show that nothing reached the server.
        /// </summary>
        private int CommandsTheServerGot()
        {
            lock (serverOutput)
                return serverOutput.Count(line => line.StartsWith("RCON command:"));
        }

        /// <summary>Posts as a member, with or without the allowed role; returns the bot's replies.</summary>
        private async Task<List<DiscordMessageBuilder>> Say(string text, bool withRole = true)
        {
            // Counts the channel's messages before posting and skips that many afterwards. The
            // result holds only the replies to this post, not those from earlier calls in the same
            // test.
            int before = DiscordService.MessagesIn(channel).Count;
            // Role 7 is an unrelated role. A member posting without the allowed role still has a
            // non-empty role list, holding only 7.
            await DiscordService.PostAsync(channel, "admin", withRole ? new[] { 7UL, RoleId } : new[] { 7UL }, text);
            return DiscordService.MessagesIn(channel).Skip(before).ToList();
        }

        private async Task<string> PlayersListed()
        {
            // Asserts exactly one reply carrying exactly one embed. Its description is the player
            // list the other tests search.
            var reply = Assert.Single(await Say($"asam!listplayers {profile}"));
            var embed = Assert.Single(reply.Embeds);
            Assert.Equal("List Of Players On Server", embed.Title);
            return embed.Description;
        }

        [Fact]
        public async Task ListPlayersShowsEveryPlayerOnTheServer()
        {
            StartServer();

            string players = await PlayersListed();

            Assert.Contains("Alice, 0002a1", players);
            Assert.Contains("Bob Stone, 0002b2", players);
        }

        [Fact]
        public async Task KickBanAndUnbanChangeWhoIsOnTheServer()
        {
            StartServer();

            var kick = await Say($"asam!kick 0002a1 {profile}");
            // A kick produces two messages: first this fixed notice, then the server's answer.
            Assert.Equal("```Atempting to kick player: 0002a1```", kick[0].Content);
            Assert.Contains("Response: Kicked 0002a1", kick[1].Content);
            string players = await PlayersListed();
            // After the kick only Bob Stone is listed. Banning him as well leaves nobody, so the
            // list turns into the "No Players Connected" text.
            Assert.DoesNotContain("Alice", players);
            Assert.Contains("Bob Stone", players);

            Assert.Contains("Response: Banned 0002b2", (await Say($"asam!ban 0002b2 {profile}"))[1].Content);
            Assert.Contains("No Players Connected", await PlayersListed());
            Assert.Contains("Response: Unbanned 0002b2", (await Say($"asam!unban 0002b2 {profile}"))[1].Content);
        }

        [Fact]
        public async Task ServerCommandsAnswerWithTheServersReply()
        {
            StartServer();

            Assert.Contains("Response: World Saved", Assert.Single(await Say($"asam!saveworld {profile}")).Content);
            Assert.Contains("Response: All Wild Dinos Destroyed", Assert.Single(await Say($"asam!dinowipe {profile}")).Content);
            // The quotes keep the RCON text together. SplitArguments yields ["rcon", "KickPlayer
            // 0002a1", profile], so the rcon command gets exactly two arguments.
            Assert.Contains("Response: Kicked 0002a1", Assert.Single(await Say($"asam!rcon \"KickPlayer 0002a1\" {profile}")).Content);
            Assert.Contains("Response: Exiting...", Assert.Single(await Say($"asam!stopserver {profile}")).Content);
            // The server answers "Exiting..." and is expected to exit within 10 seconds.
            // DisposeAsync then finds it already ended.
            Assert.True(server.WaitForExit(10000), "stopserver did not end the server");
        }

        [Fact]
        public async Task MembersWithoutTheRoleAreRefusedAndTheServerGetsNothing()
        {
            StartServer();

            // Every command, including those with arguments, is posted by a member who only has
            // role 7.
            foreach (string command in new[] { "listplayers", "kick 0002a1", "ban 0002a1", "unban 0002a1", "saveworld", "dinowipe", "rcon DoExit", "stopserver" })
            {
                var reply = Assert.Single(await Say($"asam!{command} {profile}", withRole: false));
                Assert.Equal("You do not have permission to use this command", reply.Content);
            }

            // No "RCON command:" line appeared and the process is still running. This shows the
            // permission check turned every command away before anything reached the server.
            Assert.Equal(0, CommandsTheServerGot());
            Assert.False(server.HasExited);
        }

        [Fact]
        public async Task AProfileWithoutGameUserSettingsGetsNoResponse()
        {
            // StartServer is not called, so the profile has no config folder or
            // GameUserSettings.ini. The bot is still expected to answer once.
            var reply = Assert.Single(await Say($"asam!listplayers {profile}"));

            Assert.StartsWith("No response from the RCON command.", reply.Content);
        }

        [Fact]
        public async Task HelpAndChatCommandsAnswer()
        {
            var help = await Say("asam!help");
            // Help gives two messages, each with a single embed. The titles are compared exactly,
            // including the trailing space in the second.
            Assert.Equal(new[] { "RCON Commands:", "Server Commands: " }, help.Select(m => Assert.Single(m.Embeds).Title));
            // The stub converts "2" and "3" with Convert.ChangeType to the command's parameter
            // types before the bot adds them.
            Assert.Contains("The Total Sum: 2 + 3= 5", Assert.Single(await Say("asam!add 2 3")).Content);
            // The greeting is followed directly by the member's username, which Say always sets to
            // "admin".
            Assert.Equal("Helloadmin", Assert.Single(await Say("asam!test")).Content);
        }

        [Fact]
        public async Task ABotWithoutATokenFailsToStart()
        {
            // The fixture's running bot is stopped first so that only the new, tokenless bot is
            // tested. profile.ini is then rewritten without a DiscordToken line.
            await bot.StopAsync();
            WriteProfileIni("");
            var console = new StringWriter();
            var original = Console.Out;
            // Console output is captured to check what the failed start printed. Restoring it in
            // finally keeps later tests from writing into this StringWriter even if the assertion
            // throws.
            Console.SetOut(console);
            try
            {
                await Assert.ThrowsAnyAsync<Exception>(() => new DiscordBot().StartAsync());
            }
            finally
            {
                Console.SetOut(original);
            }

            Assert.Contains("Bot Token:missing", console.ToString());
            Assert.Contains("Exception occurred: ", console.ToString());
            Assert.DoesNotContain("Bot connected", console.ToString());
            // Neither the stopped bot nor the one that failed to start is expected to answer a
            // command.
            Assert.Empty(await Say("asam!help"));
        }
    }
}
