/*
 * A WPF window lists the server profiles named in profile.ini and, for each profile, can start the
 * server executable, update its files through steamcmd.exe, stop it, or run a timed shutdown that
 * sends RCON commands through mcrcon.exe. Button_Click finds the Profile bound to the clicked row
 * and routes on the button's caption to one of four handlers; the start, stop and shutdown
 * handlers read that profile's ini files under the application's base directory. Processes this
 * window starts are kept in serverProcesses, keyed by profile name. A forced stop copies the
 * matching entry into the shared serverProcess field before StopButtonClick acts on it. The timed
 * shutdown and its cancel share two window-wide flags, so only one sequence runs at a time across
 * all profiles.
 */
using FentaTro.Resources;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.WebSockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Forms = System.Windows.Forms;
using Path = System.IO.Path;

namespace FentaTro.libs.windows
{
    /// <summary>
    /// Interaction logic for ServerMonitor.xaml
    /// </summary>
    public partial class ServerMonitor : Window
    {
        /// <summary>
        /// Shared by the start, stop and shutdown handlers, each of which replaces it with the file
        /// it just parsed. Start relies on it holding GameUserSettings.ini when it builds the
        /// launch arguments.
        /// </summary>
        private IniFile iniFile;
        /// <summary>
        /// The single process StopButtonClick acts on. Start sets it to the process it just
        /// launched, the forced stop sets it from serverProcesses, and StopButtonClick sets it to
        /// null after stopping.
        /// </summary>
        private Process serverProcess;
        /// <summary>
        /// Starting the same profile a second time replaces its entry, so a later stop reaches only
        /// the newest process.
        /// </summary>
        private Dictionary<string, Process> serverProcesses = new Dictionary<string, Process>();
        private MainWindow mainWindow;

        /// <summary>
        /// Set by shutdownClick when a click arrives while a sequence runs. ShutdownServerTask
        /// polls it and resets it to false after sending the cancel message.
        /// </summary>
        private bool isCancellationRequested = false;
        /// <summary>
        /// Cleared in a finally block in shutdownClick, so an early return or an exception still
        /// lets the next click start a new sequence.
        /// </summary>
        private bool isShutdownRunning = false;

        /// <summary>
        /// Stays null when profile.ini has no Profiles section or cannot be read.
        /// </summary>
        public ObservableCollection<Profile> Profiles { get; set; }
        public ServerMonitor()
        {
            InitializeComponent();
            // Profiles is filled before DataContext is assigned, so the first binding pass already
            // sees the collection.
            LoadProfiles();
            DataContext = this;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The second assignment wins, leaving a window that can be minimized but not resized.
            ResizeMode = ResizeMode.NoResize;
            ResizeMode = ResizeMode.CanMinimize;
        }
        private void Drag_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException unless the left button is down, so this
            // check guards the call. Only a Rectangle sender can start a drag.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Rectangle rectangle = sender as Rectangle;

                if (rectangle != null)
                {
                    Window window = Window.GetWindow(rectangle);
                    Console.WriteLine("Rectangle MouseLeftButtonDown - Window: " + (window != null ? window.ToString() : "null"));

                    if (window != null)
                    {
                        window.DragMove();
                    }
                    else
                    {
                        Console.WriteLine("Window is null");
                    }
                }
            }
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnMin_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }
        private void LoadProfiles()
        {
            string profilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini");

            try
            {
                var IniText = File.ReadAllText(profilePath);
                var iniFile = new IniFile(IniText);

                // Each entry's value, not its key, becomes a ServerName. A missing profile.ini
                // makes ReadAllText throw, which lands in the catch and shows a message box
                // instead of a list.
                if (iniFile._sections.TryGetValue("Profiles", out var profilesSection))
                {
                    Profiles = new ObservableCollection<Profile>();

                    foreach (var item in profilesSection)
                    {
                        Profiles.Add(new Profile { ServerName = item.Value });
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error loading profiles: {ex.Message}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Console.WriteLine($"Error loading profiles: {ex.Message}");
            }
        }

        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                // The walk starts at the button itself and moves up to the enclosing ListBoxItem,
                // whose DataContext is the Profile taken from the bound list.
                var listBoxItem = FindAncestor<ListBoxItem>(button);

                if (listBoxItem != null)
                {
                    var profile = listBoxItem.DataContext as Profile;

                    if (profile != null)
                    {
                        // Routing depends on the caption matching one of these strings exactly,
                        // and any other caption does nothing. Each case first shows a modal
                        // message box, so the action begins only after it is dismissed.
                        switch (button.Content.ToString())
                        {
                            case "Update":
                                MessageBox.Show("Update button clicked for profile: " + profile.ServerName);
                                Console.WriteLine("Update button clicked for profile: " + profile.ServerName);
                                await UpdateASAButtonClick(profile.ServerName);
                                break;
                            case "Start":
                                MessageBox.Show("Start Button Clicked for profile: " + profile.ServerName);
                                Console.WriteLine("Start Button Clicked for profile: " + profile.ServerName);
                                await StartServerButtonClick(profile.ServerName);
                                break;
                            case "Shutdown":
                                MessageBox.Show("Shutdown Button Clicked for profile: " + profile.ServerName);
                                Console.WriteLine("Shutdown Button Clicked for profile: " + profile.ServerName);
                                await shutdownClick(profile.ServerName);
                                break;
                            case "Stop":
                                MessageBox.Show("Stop Button Clicked for profile: " + profile.ServerName);
                                Console.WriteLine("Stop Button Clicked for profile: " + profile.ServerName);
                                await StopServerButtonClick(profile.ServerName);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The starting element is tested first, so it is returned when it is already a T. After
        /// that the loop follows visual parents up to the root and returns null if none matches.
        /// </summary>
        private static T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T ancestor)
                {
                    return ancestor;
                }
                current = VisualTreeHelper.GetParent(current);
            } while (current != null);

            return null;
        }

        /// <summary>
        /// With RCONEnabled true, this sends DoExit through mcrcon.exe for a graceful stop.
        /// Otherwise it stops the process this window launched for the profile.
        /// </summary>
        private async Task StopServerButtonClick(string profile)
        {
            string rconPortString = null;
            string ServerAdminPassword = null;
            bool RCONEnabled = false;
            string userRootDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string iniFilePath = Path.Combine(userRootDirectory, "profiles", profile, "ShooterGame", "Saved", "Config", "WindowsServer", "GameUserSettings.ini");

            if (File.Exists(iniFilePath))
            {
                var IniText = File.ReadAllText(iniFilePath);
                iniFile = new IniFile(IniText);

                rconPortString = iniFile.GetValue("ServerSettings", "RCONPort");
                ServerAdminPassword = iniFile.GetValue("ServerSettings", "ServerAdminPassword");
                // If the ini file is missing, RCONEnabled stays false and the forced-stop branch
                // runs.
                RCONEnabled = iniFile.GetValue("ServerSettings", "RCONEnabled").ToBoolean();
            }
            string rconIp = "127.0.0.1";

            // With RCON enabled, a missing ini, a missing RCONPort or a non-numeric port all return
            // silently. The forced stop needs neither.
            if (!int.TryParse(rconPortString, out int rconPort) && RCONEnabled)
            {
                return;
            }

            // An empty admin password also returns before the RCON stop runs.
            if (RCONEnabled && (string.IsNullOrEmpty(rconIp) || string.IsNullOrEmpty(ServerAdminPassword) || string.IsNullOrEmpty(userRootDirectory)))
            {
                return;
            }

            string rconCommand = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{ServerAdminPassword} DoExit";

            if (RCONEnabled)
            {
                try
                {
                    // The reply text is discarded. ExecuteRconCommandAsync catches its own errors
                    // and returns an empty string, so a missing mcrcon.exe ends up only as a
                    // console line.
                    await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, ServerAdminPassword, rconCommand);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error: " + ex.Message);
                }
            }
            else
            {
                // The forced stop acts on the process this window started for this profile.
                serverProcesses.TryGetValue(profile, out serverProcess);
                // Because the entry is removed, a second stop for the same profile finds nothing.
                // TryGetValue then sets serverProcess to null, and StopButtonClick reports that
                // the server is not running.
                serverProcesses.Remove(profile);
                StopButtonClick();
                MessageBox.Show("Rcon Was Not Enabled, Server Forced shutdown.\nPlease Enable RCON for Gracefull shutdowns!");
                Console.WriteLine("Rcon Was Not Enabled, Server Forced shutdown.\nPlease Enable RCON for Gracefull shutdowns!");
            }
        }

        /// <summary>
        /// Runs steamcmd.exe from the steamcmd folder under the base directory and installs or
        /// updates the server files into that profile's folder.
        /// </summary>
        private async Task UpdateASAButtonClick(string profile)
        {
            try
            {
                string steamcmdExtractionFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "steamcmd");

                MessageBox.Show("Now Updating Ark ASA for Profile " + profile + ". Please Be Patient. This may take a while!");

                string userRootDirectory = AppDomain.CurrentDomain.BaseDirectory;
                // Uses "Profiles" where the other methods use "profiles". These name the same
                // folder because Windows paths are case-insensitive by default.
                string profiledir = Path.Combine(userRootDirectory, "Profiles", profile);

                if (Directory.Exists(steamcmdExtractionFolder) && File.Exists(Path.Combine(steamcmdExtractionFolder, "steamcmd.exe")))
                {
                    ProcessStartInfo steamCMDProcessInfo = new ProcessStartInfo
                    {
                        FileName = Path.Combine(steamcmdExtractionFolder, "steamcmd.exe"),
                        Arguments = "+force_install_dir \"" + profiledir + "\" +login anonymous +app_update 2430930 validate +quit",
                        RedirectStandardOutput = true,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                    };

                    using (Process steamCMDProcess = new Process { StartInfo = steamCMDProcessInfo })
                    {
                        steamCMDProcess.Start();
                        // Output is redirected, and reading it asynchronously drains the pipe so
                        // the child cannot stall on a full buffer. No OutputDataReceived handler
                        // is attached here, so the lines are read and dropped.
                        steamCMDProcess.BeginOutputReadLine();
                        // Waiting on a thread-pool thread keeps the UI responsive during a long
                        // update. The completion message appears only after steamcmd.exe exits.
                        await Task.Run(() => steamCMDProcess.WaitForExit());

                        MessageBox.Show("Update For Server: " + profile + " Complated. Status Update Completed!");
                    }
                }
                else
                {
                    MessageBox.Show("steamcmd.exe not found in the extracted directory. Please download first.");
                    Console.WriteLine("steamcmd.exe not found in the extracted directory. Please download first.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
                Console.WriteLine("Error: " + ex.Message);
            }
        }


        /// <summary>
        /// Reads three ini files: profile.ini for the BattlEye flag, serverProfile.ini for custom
        /// arguments, and GameUserSettings.ini for map, session, ports and mods. The method
        /// contains no await, so it runs to completion on the UI thread.
        /// </summary>
        private async Task StartServerButtonClick(string profile)
        {
            try
            {
                bool customArgs = false;
                bool battleye = false;
                string customCommandArgs = null;
                string userRootDirectory = AppDomain.CurrentDomain.BaseDirectory;
                string serverfilePath = Path.Combine(userRootDirectory, "profiles", profile, "ShooterGame", "Binaries", "Win64", "ArkAscendedServer.exe");
                string iniFilePath = Path.Combine(userRootDirectory, "profiles", profile, "ShooterGame", "Saved", "Config", "WindowsServer", "GameUserSettings.ini");
                string profileFilePath = Path.Combine(userRootDirectory, "profile.ini");
                string serverProfilePath = Path.Combine(userRootDirectory, "profiles", profile, "ShooterGame", "serverProfile.ini");

                if (File.Exists(profileFilePath))
                {
                    var IniText = File.ReadAllText(profileFilePath);
                    // The iniFile field is reused here and then replaced by GameUserSettings.ini
                    // below. If that file is missing, only custom arguments can start the server.
                    iniFile = new IniFile(IniText);

                    // This flag comes from the application-wide profile.ini, not from the profile
                    // folder, so it applies to every profile.
                    battleye = iniFile.GetValue("ClientSettings", "BattlEye").ToBoolean();
                }

                if (File.Exists(serverProfilePath))
                {
                    var serverProfile = new IniFile(File.ReadAllText(serverProfilePath));
                    customArgs = serverProfile.GetValue("CustomCommandArgs", "isCommandLineActive").ToBoolean();
                    // When isCommandLineActive is true, this string becomes the whole argument
                    // line, with nothing added to it.
                    customCommandArgs = serverProfile.GetValueWithSpecialHandling("CustomCommandArgs", "CommandLineArgs");
                }

                if (File.Exists(iniFilePath))
                {
                    var IniText = File.ReadAllText(iniFilePath);
                    iniFile = new IniFile(IniText);

                    var mapName = iniFile.GetValue("ServerSettings", "MapName");
                    var sessionName = iniFile.GetValueWithSpecialHandling("SessionSettings", "SessionName");
                    var serverPassword = iniFile.GetValue("ServerSettings", "ServerPassword");
                    var port = iniFile.GetValue("SessionSettings", "Port");
                    var queryPort = iniFile.GetValue("SessionSettings", "QueryPort");
                    var maxPlayers = iniFile.GetValue("ServerSettings", "MaxPlayers");
                    var serverPlatform = iniFile.GetValue("ServerSettings", "ServerPlatform");
                    var activeMods = iniFile.GetValue("ServerSettings", "ActiveMods");
                }
                else
                {
                    MessageBox.Show("Error: GameUserSettings.ini File does not exist");
                    // Execution continues without GameUserSettings.ini only for custom arguments,
                    // because that branch never reads iniFile.
                    if (!customArgs)
                        return;
                }

                if (File.Exists(serverfilePath))
                {
                    // Custom arguments take priority over BattlEye. BattlEye decides only between
                    // the two generated argument lines.
                    if (customArgs)
                    {
                        var processArguments = customCommandArgs;
                        var processStartInfo = new ProcessStartInfo
                        {
                            FileName = serverfilePath,
                            Arguments = processArguments,
                        };
                        serverProcess = new Process { StartInfo = processStartInfo };
                        serverProcess.Start();
                    }
                    else if (battleye)
                    {
                        // Concatenating a null value adds nothing. For example, with MapName M,
                        // SessionName S, an empty password, Port 7777, QueryPort 27015, MaxPlayers
                        // 70, platform ALL and no mods, the result is
                        // "M?listen?SessionName=S?ServerPassword=?Port=7777?QueryPort=27015
                        // -WinLiveMaxPlayers=70 -game -server -log -ServerPlatform=ALL -Mods=".
                        var processArguments = iniFile.GetValue("ServerSettings", "MapName") + "?listen" + "?SessionName=" + iniFile.GetValueWithSpecialHandling("SessionSettings", "SessionName") + "?ServerPassword=" + iniFile.GetValue("ServerSettings", "ServerPassword") + "?Port=" + iniFile.GetValue("SessionSettings", "Port") + "?QueryPort=" + iniFile.GetValue("SessionSettings", "QueryPort") + " -WinLiveMaxPlayers=" + iniFile.GetValue("ServerSettings", "MaxPlayers") + " -game -server -log" + " -ServerPlatform=" + iniFile.GetValue("ServerSettings", "ServerPlatform") + " -Mods=" + iniFile.GetValue("ServerSettings", "ActiveMods");
                        var processStartInfo = new ProcessStartInfo
                        {
                            FileName = serverfilePath,
                            Arguments = processArguments,
                        };
                        serverProcess = new Process { StartInfo = processStartInfo };
                        serverProcess.Start();
                    }
                    else
                    {
                        // Identical to the BattlEye line except that -NoBattlEye is inserted after
                        // the max-players switch.
                        var processArguments = iniFile.GetValue("ServerSettings", "MapName") + "?listen" + "?SessionName=" + iniFile.GetValueWithSpecialHandling("SessionSettings", "SessionName") + "?ServerPassword=" + iniFile.GetValue("ServerSettings", "ServerPassword") + "?Port=" + iniFile.GetValue("SessionSettings", "Port") + "?QueryPort=" + iniFile.GetValue("SessionSettings", "QueryPort") + " -WinLiveMaxPlayers=" + iniFile.GetValue("ServerSettings", "MaxPlayers") + " -NoBattlEye" + " -game -server -log" + " -ServerPlatform=" + iniFile.GetValue("ServerSettings", "ServerPlatform") + " -Mods=" + iniFile.GetValue("ServerSettings", "ActiveMods");
                        var processStartInfo = new ProcessStartInfo
                        {
                            FileName = serverfilePath,
                            Arguments = processArguments,
                        };
                        serverProcess = new Process { StartInfo = processStartInfo };
                        serverProcess.Start();
                    }
                    // Reached only when the executable exists and Start did not throw. Any
                    // exception skips to the catch and leaves the dictionary unchanged.
                    serverProcesses[profile] = serverProcess;
                }
                else
                {
                    MessageBox.Show("Server Exec not found. Please make sure it's Installed.");
                    Console.WriteLine("Server Exec not found. Please make sure it's Installed.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error: {ex.Message}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Console.WriteLine($"Error: {ex.Message}");
            }
        }


        /// <summary>
        /// Expects mcrcon.exe in the mcRconDL folder under the base directory. It returns the
        /// filtered reply, or an empty string if launching or reading fails.
        /// </summary>
        private async Task<string> ExecuteRconCommandAsync(string userRootDirectory, string serverIP, int rconPort, string adminPassword, string rconCommand)
        {
            // Path to your mcrcon.exe
            string mcrconfilePath = Path.Combine(userRootDirectory, "mcRconDL", "mcrcon.exe");

            try
            {
                // The blocking process run and read happen on a thread-pool thread, so awaiting
                // callers do not freeze the UI.
                return await Task.Run(() => ExecuteCommand(mcrconfilePath, serverIP, rconPort, adminPassword, rconCommand));
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error executing RCON command: " + ex.Message);
                return string.Empty;
            }
        }

        private string ExecuteCommand(string mcrconfilePath, string serverIP, int rconPort, string adminPassword, string rconCommand)
        {
            // The host, port and password switches go before the command text, which is passed
            // through as the rest of the argument line.
            string commandArguments = $"-H {serverIP} -P {rconPort} -p {adminPassword} {rconCommand}";

            var processInfo = new ProcessStartInfo
            {
                FileName = mcrconfilePath,
                Arguments = commandArguments,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true,
                WorkingDirectory = Environment.CurrentDirectory
            };

            var process = new Process { StartInfo = processInfo };

            using (process)
            {
                process.Start();

                StringBuilder output = new StringBuilder();
                using (StreamReader reader = process.StandardOutput)
                {
                    string line;
                    // Reads until standard output closes, which normally happens when mcrcon.exe
                    // exits.
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Exclude unwanted lines based on content
                        if (!line.Contains("Microsoft Windows") &&
                            !line.Contains("C:\\") &&
                            !line.StartsWith("RCON Response: (c) Microsoft Corporation. All rights reserved."))
                        {
                            output.AppendLine(line);
                        }
                    }
                }
                // Waiting only after the output is read to its end keeps a long reply from filling
                // the pipe.
                process.WaitForExit();

                return output.ToString();
            }
        }

        /// <summary>
        /// Acts on serverProcess, which the caller sets to the process this window started for the
        /// profile. It asks the main window to close, then kills the process if it has not exited
        /// within 10000 ms, which is 10 seconds.
        /// </summary>
        public void StopButtonClick()
        {
            try
            {
                // A null or already exited process goes to the message branch, and the field is
                // then left as it is.
                if (serverProcess != null && !serverProcess.HasExited)
                {
                    // Closing the main window asks for a clean exit. A process with no main window
                    // ignores the request and is killed after the full wait, which blocks the UI
                    // thread for up to 10 seconds.
                    serverProcess.CloseMainWindow();

                    if (!serverProcess.WaitForExit(10000))
                    {
                        serverProcess.Kill();
                    }

                    // Nulling the field means a second stop without a fresh start reports that the
                    // server is not running.
                    serverProcess.Dispose();
                    serverProcess = null;
                }
                else
                {
                    MessageBox.Show("Server process is not running.");
                    Console.WriteLine("Server process is not running.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error stopping server: " + ex.Message);

                Console.WriteLine("Error stopping server: " + ex.Message);

            }
        }
        /// <summary>
        /// Runs when the Shutdown button is clicked. A click while no sequence runs starts one. A
        /// click while one runs flips isCancellationRequested, and a flip to true is what the
        /// running ShutdownServerTask loops detect as a cancel.
        /// </summary>
        private async Task shutdownClick(string profile)
        {
            // This message appears on every click, including a click that cancels a running
            // sequence.
            MessageBox.Show("Shut down process will take 15 mins");
            Console.WriteLine("Shut down process will take 15 mins");
            // Traced: a click while idle gives false and starts a sequence. A click during a run
            // gives true, which cancels. Another click before the loops notice gives false again,
            // which undoes the cancel.
            isCancellationRequested = isShutdownRunning && !isCancellationRequested;
            if (!isShutdownRunning)
            {
                isShutdownRunning = true;
                try
                {
                    // Awaiting here keeps isShutdownRunning true until the sequence finishes or
                    // returns early.
                    await ShutdownServerTask(profile);
                }
                finally
                {
                    isShutdownRunning = false;
                }
            }
        }

        /// <summary>
        /// Sends the messages and commands from profile.ini through mcrcon.exe over timed waits,
        /// checking for a cancel between steps. It ends by sending saveworld and DoExit.
        /// </summary>
        private async Task ShutdownServerTask(string profile)
        {
            string rconPortString = null;
            string rconAdminPassword = null;
            bool RCONEnabled = false;
            string userRootDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string iniFilePath = Path.Combine(userRootDirectory, "profiles", profile, "ShooterGame", "Saved", "Config", "WindowsServer", "GameUserSettings.ini");

            if (File.Exists(iniFilePath))
            {
                var IniText = File.ReadAllText(iniFilePath);
                iniFile = new IniFile(IniText);

                rconPortString = iniFile.GetValue("ServerSettings", "RCONPort");
                rconAdminPassword = iniFile.GetValue("ServerSettings", "ServerAdminPassword");
                RCONEnabled = iniFile.GetValue("ServerSettings", "RCONEnabled").ToBoolean();
            }

            string rconIp = "127.0.0.1";

            // Unlike the stop handler, this returns silently on a missing or non-numeric port
            // whatever RCONEnabled holds.
            if (!int.TryParse(rconPortString, out int rconPort))
            {
                return;
            }

            string profilepath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini");
            
            // Without profile.ini nothing is sent, and the method simply ends.
            if (File.Exists(profilepath))
            {
                var profileIniFile = new IniFile(File.ReadAllText(profilepath));
                string gracePeriod = profileIniFile.GetValue("ClientSettings", "gracePeriod");
                string sdMessage01 = profileIniFile.GetValue("ClientSettings", "sdMessage01");
                string sdMessage02 = profileIniFile.GetValue("ClientSettings", "sdMessage02");
                string sdMessage03 = profileIniFile.GetValue("ClientSettings", "sdMessage03");
                string sdMessageSave = profileIniFile.GetValue("ClientSettings", "sdMessageSave");
                string sdMessagecancel = profileIniFile.GetValue("ClientSettings", "sdMessagecancel");
                // Each command ends with the raw ini value, so a missing value leaves the command
                // ending right after the password.
                string rconCommand = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{rconAdminPassword} {gracePeriod}";
                string sdMessage01Command = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{rconAdminPassword} {sdMessage01}";
                string sdMessage02Command = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{rconAdminPassword} {sdMessage02}";
                string sdMessage03Command = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{rconAdminPassword} {sdMessage03}";
                string sdMessageSaveCommand = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{rconAdminPassword} {sdMessageSave}";
                string sdMessagecancelCommand = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{rconAdminPassword} {sdMessagecancel}";
                string commandSaveWorld = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{rconAdminPassword} saveworld";
                string quitCommand = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{rconAdminPassword} DoExit";

                try
                {
                    // Order: grace text, 5 min, message 1, 5 min, message 2, 4 min, message 3, 1
                    // min, save message, 10 s, saveworld, DoExit. The waits total 15 minutes 10
                    // seconds, plus the time each command takes.
                    await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, rconCommand); // grace

                    if (isCancellationRequested)
                    {
                        await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessagecancelCommand);
                        isCancellationRequested = false;
                        return;
                    }

                    // The flag is polled once a second while the delay runs, so a cancel is
                    // noticed within about a second. After an early return, the delay task keeps
                    // running with nothing awaiting it.
                    Task delayTask = DelayAndCheckAsyncFive();
                    while (!delayTask.IsCompleted) 
                    {
                        if (isCancellationRequested)
                        {
                            await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessagecancelCommand);
                            isCancellationRequested = false;
                            return;
                        }
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }

                    await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessage01Command);

                    // This second five-minute wait comes after message 1 and follows the same
                    // polling pattern.
                    Task delayTaskCommand2 = DelayAndCheckAsyncFive();
                    while (!delayTaskCommand2.IsCompleted)
                    {
                        if (isCancellationRequested)
                        {
                            await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessagecancelCommand);
                            isCancellationRequested = false;
                            return;
                        }
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                    await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessage02Command);

                    // Four-minute wait after message 2, with the same once-a-second cancel check.
                    Task delayTaskCommand3 = DelayAndCheckAsyncFour();
                    while (!delayTaskCommand3.IsCompleted)
                    {
                        if (isCancellationRequested)
                        {
                            await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessagecancelCommand);
                            isCancellationRequested = false;
                            return;
                        }
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                    await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessage03Command);

                    // One-minute wait after message 3, the last polled wait.
                    Task delayTaskCommand4 = DelayAndCheckAsyncOne();
                    while (!delayTaskCommand4.IsCompleted)
                    {
                        if (isCancellationRequested)
                        {
                            await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessagecancelCommand);
                            isCancellationRequested = false;
                            return;
                        }
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    } 
                    await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessageSaveCommand);

                    // The flag is not polled during these 10 seconds. A cancel click made in this
                    // time is seen by the check that follows.
                    await Task.Delay(TimeSpan.FromSeconds(10));

                    if (isCancellationRequested)
                    {
                        await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessagecancelCommand);
                        isCancellationRequested = false;
                        return;
                    }
                    await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, commandSaveWorld);

                    // A cancel that arrives while saveworld runs still stops DoExit from being
                    // sent.
                    if (isCancellationRequested)
                    {
                        await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessagecancelCommand);
                        isCancellationRequested = false;
                        return;
                    }
                    await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, quitCommand);

                }
                catch (Exception e)
                {
                    // RCON failures are already swallowed inside ExecuteRconCommandAsync, so this
                    // catch sees only other errors.
                    Console.WriteLine("Error" + e.Message);
                }
            }
        }

        /// <summary>
        /// These delay helpers only wait, for 5, 4 and 1 minutes. The cancel checks happen in the
        /// polling loops of ShutdownServerTask.
        /// </summary>
        private async Task DelayAndCheckAsyncFive()
        {
            await Task.Delay(TimeSpan.FromMinutes(5));
        }

        private async Task DelayAndCheckAsyncFour()
        {
            await Task.Delay(TimeSpan.FromMinutes(4));
        }
        private async Task DelayAndCheckAsyncOne()
        {
            await Task.Delay(TimeSpan.FromMinutes(1));
        }

    }
}
