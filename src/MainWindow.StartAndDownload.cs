/*
 * Launches and stops a dedicated game-server process for the selected profile. It also downloads
 * and unpacks steamcmd and mcrcon, then starts the steamcmd installer. Both start methods resolve
 * the same folder layout under profiles/<name>/ShooterGame. They build a command line either from
 * the custom-arguments box or from values read out of GameUserSettings.ini, start the executable
 * into the shared serverProcess field, and record its process ID in serverProfile.ini through
 * UpdateserverProfilePID. ShutdownServerButtonClick later reads that same field to close the
 * process. The update check stores the remote version in latestVersionWeb, which the update button
 * then compares against the current version.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FentaTro.libs.windows;
using FentaTro.Resources;
using FentaTro.Tools;
using Microsoft.Win32;

namespace FentaTro
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Writes an empty file at filePath, replacing any existing content there. A failure such
        /// as a missing folder or denied access is only written to the console, so the caller gets
        /// no sign that it failed.
        /// </summary>
        private void CreateBlankProfile(string filePath)
        {
            try
            {
                // Create an empty profile.ini file
                File.WriteAllText(filePath, string.Empty);
                Console.WriteLine("Blank profile.ini file created.");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error Creating blank profile.ini File: {ex.Message}");
            }
        }

        /// <summary>
        /// No folder picker is shown; the download directory box is simply set to the application's
        /// base directory, the same root that StartServerButtonClick and UpdateserverProfilePID use
        /// for profiles.
        /// </summary>
        private void BrowseButtonClick()
        {
            var directory = AppDomain.CurrentDomain.BaseDirectory;

            txtDownloadDirectory.Text = directory;
        }

        /// <summary>
        /// Starts the server for the profile named in profileNameTextBox, rooted at the folder in
        /// txtDownloadDirectory rather than at the application base directory. The executable and
        /// serverProfile.ini must both exist, otherwise a message box is shown and nothing starts.
        /// Errors from reading files or starting the process are caught and shown here, because an
        /// async void method has no task through which a caller could observe them.
        /// </summary>
        public async void StartServer()
        {
            try
            {
                // Get the directory text from the TextBox
                var directory = txtDownloadDirectory.Text;

                // Path.Combine skips empty segments, so an empty profile box resolves every path
                // below to profiles/ShooterGame/... directly.
                var profileName = profileNameTextBox.Text;

                // Specify the paths to the server exec and GameUserSettings
                var filePath = Path.Combine(directory, "profiles", profileName, "ShooterGame", "Binaries", "Win64", "ArkAscendedServer.exe");
                var GameUserSettingsFilePath = Path.Combine(directory, "profiles", profileName, "ShooterGame", "Saved", "Config", "WindowsServer", "GameUserSettings.ini");
                // Only this method checks that this file exists. UpdateserverProfilePID rebuilds
                // its own path from the application base directory, so the two point at the same
                // file only when txtDownloadDirectory holds that directory.
                var serverProfilePath = Path.Combine(directory, "profiles", profileName, "ShooterGame", "serverProfile.ini");

                //Check if the file exists
                if (File.Exists(filePath))
                {
                    if (File.Exists(serverProfilePath))
                    {
                        IniFile serverProfile = new IniFile(serverProfilePath);

                        // Custom arguments take priority over the BattlEye choice: the text of
                        // EventArgsTextBox is passed unchanged to the executable, and
                        // GameUserSettings.ini is not read on this path.
                        if (UseCustomCommandArgsCheckBox.IsChecked == true)
                        {
                            Console.WriteLine("Custom Command Line Active... Starting Server With Custom Arguments");

                            string arguments = EventArgsTextBox.Text;

                            ProcessStartInfo startInfo = new ProcessStartInfo
                            {
                                FileName = filePath, // Replace with the actual path to your server executable
                                Arguments = arguments
                            };

                            // Start the custom command argument process
                            serverProcess = new Process
                            {
                                StartInfo = startInfo
                            };
                            // The shared serverProcess field is reassigned on every start, so
                            // ShutdownServerButtonClick always acts on the most recently started
                            // process.
                            serverProcess.Start();

                            // Get the process ID
                            int processId = serverProcess.Id;

                            // Update the serverProfile.ini with the process ID
                            UpdateserverProfilePID(processId);

                            // Returning here skips the AutoRestart check at the end of the method,
                            // so a server started with custom arguments never reaches that call.
                            return;
                        }
                        else if (enableBattleEyeCheckBox.IsChecked == true)
                        {
                            // This IniFile is built from the file's text, whereas the
                            // serverProfile.ini IniFile above is built from its path.
                            var iniFiles = File.ReadAllText(GameUserSettingsFilePath);
                            IniFile ini = new IniFile(iniFiles);
                            var MapName = ini.GetValue("ServerSettings", "MapName");
                            // SessionName and ClusterDirOverride are read through
                            // GetValueWithSpecialHandling, while the other settings use plain
                            // GetValue.
                            var SessionName = ini.GetValueWithSpecialHandling("SessionSettings", "SessionName");
                            var ServerPassword = ini.GetValue("ServerSettings", "ServerPassword");
                            var port = ini.GetValue("SessionSettings", "Port");
                            var MaxPlayers = ini.GetValue("ServerSettings", "MaxPlayers");
                            var ServerPlatform = ini.GetValue("ServerSettings", "ServerPlatform");


                            // Base command line with neither mod list. Example: MapName M,
                            // SessionName S, ServerPassword P, Port 7777 and MaxPlayers 70 give
                            // "M?listen?SessionName=S?ServerPassword=P?Port=7777
                            // -WinLiveMaxPlayers=70 -server -log -clusterid=...", followed by the
                            // override, the platform and -NoTransferFromFiltering. The ?-joined
                            // values form one token, the dash options are separated by spaces, and
                            // every value is inserted without quotes or escaping.
                            var arguments = MapName + "?listen?SessionName=" + SessionName + "?ServerPassword=" + ServerPassword + "?Port=" + port + " -WinLiveMaxPlayers=" + MaxPlayers + " -server -log" + " -clusterid=" + ini.GetValue("CrossARK", "clusterid") + " -ClusterDirOverride=" + ini.GetValueWithSpecialHandling("CrossARK", "ClusterDirOverride") + " -ServerPlatform=" + ServerPlatform + " -NoTransferFromFiltering";
                            // Whether -mods and -passivemods are added depends only on the two
                            // text boxes being non-blank, but their values come from ActiveMods
                            // and passivemods in GameUserSettings.ini. With both boxes filled,
                            // both options are added; with one filled, only its option is added.
                            // With both blank, none of these branches runs and the base line above
                            // is used.
                            if (!String.IsNullOrWhiteSpace(modidTextBox.Text) && !String.IsNullOrWhiteSpace(passiveModID.Text))
                            {
                                arguments = MapName + "?listen?SessionName=" + SessionName + "?ServerPassword=" + ServerPassword + "?Port=" + port + " -WinLiveMaxPlayers=" + MaxPlayers + " -server -log" + " -clusterid=" + ini.GetValue("CrossARK", "clusterid") + " -ClusterDirOverride=" + ini.GetValueWithSpecialHandling("CrossARK", "ClusterDirOverride") + " -ServerPlatform=" + ServerPlatform + " -mods=" + ini.GetValue("ServerSettings", "ActiveMods") + " -passivemods=" + ini.GetValue("ServerSettings", "passivemods") + " -NoTransferFromFiltering";
                            }
                            else if (!String.IsNullOrWhiteSpace(modidTextBox.Text) && String.IsNullOrWhiteSpace(passiveModID.Text))
                            {
                                arguments = MapName + "?listen?SessionName=" + SessionName + "?ServerPassword=" + ServerPassword + "?Port=" + port + " -WinLiveMaxPlayers=" + MaxPlayers + " -server -log" + " -clusterid=" + ini.GetValue("CrossARK", "clusterid") + " -ClusterDirOverride=" + ini.GetValueWithSpecialHandling("CrossARK", "ClusterDirOverride") + " -ServerPlatform=" + ServerPlatform + " -mods=" + ini.GetValue("ServerSettings", "ActiveMods") + " -NoTransferFromFiltering";
                            }
                            else if (String.IsNullOrWhiteSpace(modidTextBox.Text) && !String.IsNullOrWhiteSpace(passiveModID.Text))
                            {
                                arguments = MapName + "?listen?SessionName=" + SessionName + "?ServerPassword=" + ServerPassword + "?Port=" + port + " -WinLiveMaxPlayers=" + MaxPlayers + " -server -log" + " -clusterid=" + ini.GetValue("CrossARK", "clusterid") + " -ClusterDirOverride=" + ini.GetValueWithSpecialHandling("CrossARK", "ClusterDirOverride") + " -ServerPlatform=" + ServerPlatform + " -passivemods=" + ini.GetValue("ServerSettings", "passivemods") + " -NoTransferFromFiltering";
                            }


                            ProcessStartInfo startInfo = new ProcessStartInfo
                            {
                                FileName = filePath, // server executable
                                Arguments = arguments
                            };

                            // Start the server process
                            serverProcess = new Process
                            {
                                StartInfo = startInfo
                            };
                            // Start throws if the executable cannot be launched; the catch below
                            // then reports it, and no PID is written.
                            serverProcess.Start();

                            // Get the process ID
                            int processId = serverProcess.Id;

                            // Update the serverProfile.ini with the process ID
                            UpdateserverProfilePID(processId);
                        }
                        else
                        {//No Battle Eye
                            // GameUserSettings.ini, as in the BattlEye branch; this local hides the iniFile field.
                            IniFile iniFile = new IniFile(File.ReadAllText(GameUserSettingsFilePath));
                            // These command lines mirror the BattlEye branch exactly, except that
                            // every variant ends with -NoBattlEye after -NoTransferFromFiltering.
                            var MapName = iniFile.GetValue("ServerSettings", "MapName");
                            var SessionName = iniFile.GetValueWithSpecialHandling("SessionSettings", "SessionName");
                            var ServerPassword = iniFile.GetValue("ServerSettings", "ServerPassword");
                            var port = iniFile.GetValue("SessionSettings", "Port");
                            var MaxPlayers = iniFile.GetValue("ServerSettings", "MaxPlayers");
                            var ServerPlatform = iniFile.GetValue("ServerSettings", "ServerPlatform");


                            var arguments = MapName + "?listen?SessionName=" + SessionName + "?ServerPassword=" + ServerPassword + "?Port=" + port + " -WinLiveMaxPlayers=" + MaxPlayers + " -server -log" + " -clusterid=" + iniFile.GetValue("CrossARK", "clusterid") + " -ClusterDirOverride=" + iniFile.GetValueWithSpecialHandling("CrossARK", "ClusterDirOverride") + " -ServerPlatform=" + ServerPlatform + " -NoTransferFromFiltering -NoBattlEye";
                            // Same mod selection as in the BattlEye branch: the text boxes decide
                            // which options appear, and the ini supplies their values.
                            if (!String.IsNullOrWhiteSpace(modidTextBox.Text) && !String.IsNullOrWhiteSpace(passiveModID.Text))
                            {
                                arguments = MapName + "?listen?SessionName=" + SessionName + "?ServerPassword=" + ServerPassword + "?Port=" + port + " -WinLiveMaxPlayers=" + MaxPlayers + " -server -log" + " -clusterid=" + iniFile.GetValue("CrossARK", "clusterid") + " -ClusterDirOverride=" + iniFile.GetValueWithSpecialHandling("CrossARK", "ClusterDirOverride") + " -ServerPlatform=" + ServerPlatform + " -mods=" + iniFile.GetValue("ServerSettings", "ActiveMods") + " -passivemods=" + iniFile.GetValue("ServerSettings", "passivemods") + " -NoTransferFromFiltering -NoBattlEye";
                            }
                            else if (!String.IsNullOrWhiteSpace(modidTextBox.Text) && String.IsNullOrWhiteSpace(passiveModID.Text))
                            {
                                arguments = MapName + "?listen?SessionName=" + SessionName + "?ServerPassword=" + ServerPassword + "?Port=" + port + " -WinLiveMaxPlayers=" + MaxPlayers + " -server -log" + " -clusterid=" + iniFile.GetValue("CrossARK", "clusterid") + " -ClusterDirOverride=" + iniFile.GetValueWithSpecialHandling("CrossARK", "ClusterDirOverride") + " -ServerPlatform=" + ServerPlatform + " -mods=" + iniFile.GetValue("ServerSettings", "ActiveMods") + " -NoTransferFromFiltering -NoBattlEye";
                            }
                            else if (String.IsNullOrWhiteSpace(modidTextBox.Text) && !String.IsNullOrWhiteSpace(passiveModID.Text))
                            {
                                arguments = MapName + "?listen?SessionName=" + SessionName + "?ServerPassword=" + ServerPassword + "?Port=" + port + " -WinLiveMaxPlayers=" + MaxPlayers + " -server -log" + " -clusterid=" + iniFile.GetValue("CrossARK", "clusterid") + " -ClusterDirOverride=" + iniFile.GetValueWithSpecialHandling("CrossARK", "ClusterDirOverride") + " -ServerPlatform=" + ServerPlatform + " -passivemods=" + iniFile.GetValue("ServerSettings", "passivemods") + " -NoTransferFromFiltering -NoBattlEye";
                            }


                            ProcessStartInfo startInfo = new ProcessStartInfo
                            {
                                FileName = filePath, // Replace with the actual path to your server executable
                                Arguments = arguments
                            };

                            // Start the server process
                            serverProcess = new Process
                            {
                                StartInfo = startInfo
                            };
                            serverProcess.Start();

                            // Get the process ID
                            int processId = serverProcess.Id;

                            // Update the serverProfile.ini with the process ID
                            UpdateserverProfilePID(processId);
                        }

                        // Reached only by the BattlEye and non-BattlEye paths. AutoRestart
                        // receives this window, and awaiting its check inside the try means an
                        // exception it throws is caught and shown below.
                        AutoRestart autoRestart = new AutoRestart(this);

                        await autoRestart.CheckAutoRestartAsync();

                        return;


                    }
                    else
                    {
                        MessageBox.Show("Error: serverProfile.ini File does not exist");
                    }

                }
                else
                {
                    // The executable is checked before serverProfile.ini, so a missing executable
                    // is the error reported even when both files are missing.
                    MessageBox.Show("Server Exec not found. Please make sure it's Installed.");
                    Console.WriteLine("Server Exec not found. Please make sure it's installed");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error: {ex.Message}");
                Console.WriteLine($"Error: {ex.Message}");
            }

        }

        /// <summary>
        /// Button handler that starts the server, rooting every path at the application base
        /// directory and ignoring txtDownloadDirectory. Unlike StartServer, it does not require
        /// serverProfile.ini to exist. The flow is a GameUserSettings.ini check, then an executable
        /// check, then the same three launch paths as StartServer.
        /// </summary>
        private async void StartServerButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Get the directory the application runs from
                var directory = AppDomain.CurrentDomain.BaseDirectory;
                var profileName = profileNameTextBox.Text;

                // Specify the paths to the server exec and GameUserSettings
                var filePath = Path.Combine(directory, "profiles", profileName, "ShooterGame", "Binaries", "Win64", "ArkAscendedServer.exe");
                var GameUserSettingsFilePath = Path.Combine(directory, "profiles", profileName, "ShooterGame", "Saved", "Config", "WindowsServer", "GameUserSettings.ini");
                var serverProfilePath = Path.Combine(directory, "profiles", profileName, "ShooterGame", "serverProfile.ini");

                if (File.Exists(GameUserSettingsFilePath))
                {
                    var serverINIFile = File.ReadAllText(GameUserSettingsFilePath);

                    IniFile ini = new IniFile(serverINIFile);

                    var MapName = ini.GetValue("ServerSettings", "MapName");
                    var SessionName = ini.GetValueWithSpecialHandling("SessionSettings", "SessionName");
                    var ServerPassword = ini.GetValue("ServerSettings", "ServerPassword");
                    var port = ini.GetValue("SessionSettings", "Port");
                    var MaxPlayers = ini.GetValue("ServerSettings", "MaxPlayers");
                    var ServerPlatform = ini.GetValue("ServerSettings", "ServerPlatform");
                    var ModIDS = ini.GetValue("ServerSettings", "ActiveMods");
                }
                else
                {
                    MessageBox.Show("Error: GameUserSettings.ini File does not exist");
                    Console.WriteLine("Error: GameUserSettings.ini File does not exist");
                    // A missing GameUserSettings.ini stops the start only when custom arguments
                    // are off, because the custom-argument path never reads that file. With them
                    // on, the error is shown and the launch continues.
                    if (UseCustomCommandArgsCheckBox.IsChecked != true)
                        return;
                }

                //Check if the file exists
                if (File.Exists(filePath))
                {

                    // Same priority as in StartServer: custom arguments win over the BattlEye
                    // checkbox, and the text is used verbatim.
                    if (UseCustomCommandArgsCheckBox.IsChecked == true)
                    {
                        Console.WriteLine("Server using Custom Command Arguments... Launching with custom Params");

                        var arguments = EventArgsTextBox.Text;


                        ProcessStartInfo startInfo = new ProcessStartInfo
                        {
                            FileName = filePath, // Replace with the actual path to your server executable
                            Arguments = arguments
                        };

                        // Start the custom command argument process
                        serverProcess = new Process
                        {
                            StartInfo = startInfo
                        };
                        serverProcess.Start();

                        // Get the process ID
                        int processId = serverProcess.Id;


                        // Update the serverProfile.ini with the process ID
                        UpdateserverProfilePID(processId);

                        // As in StartServer, returning here skips the AutoRestart check below.
                        return;
                    }

                    else if (enableBattleEyeCheckBox.IsChecked == true)
                    {
                        var iniFiles = File.ReadAllText(GameUserSettingsFilePath);
                        IniFile ini = new IniFile(iniFiles);


                        var MapName = ini.GetValue("ServerSettings", "MapName");
                        var SessionName = ini.GetValueWithSpecialHandling("SessionSettings", "SessionName");
                        var ServerPassword = ini.GetValue("ServerSettings", "ServerPassword");
                        var port = ini.GetValue("SessionSettings", "Port");
                        var MaxPlayers = ini.GetValue("ServerSettings", "MaxPlayers");
                        var ServerPlatform = ini.GetValue("ServerSettings", "ServerPlatform");


                        // Same argument format as StartServer's BattlEye branch, with
                        // -NoTransferFromFiltering last and no -NoBattlEye.
                        var arguments = MapName + "?listen?SessionName=" + SessionName + "?ServerPassword=" + ServerPassword + "?Port=" + port + " -WinLiveMaxPlayers=" + MaxPlayers + " -server -log" + " -clusterid=" + ini.GetValue("CrossARK", "clusterid") + " -ClusterDirOverride=" + ini.GetValueWithSpecialHandling("CrossARK", "ClusterDirOverride") + " -ServerPlatform=" + ServerPlatform + " -NoTransferFromFiltering";
                        // The text boxes decide whether -mods and -passivemods appear, and the
                        // values come from the ini; with both boxes blank, the base line above is
                        // kept.
                        if (!String.IsNullOrWhiteSpace(modidTextBox.Text) && !String.IsNullOrWhiteSpace(passiveModID.Text))
                        {
                            arguments = MapName + "?listen?SessionName=" + SessionName + "?ServerPassword=" + ServerPassword + "?Port=" + port + " -WinLiveMaxPlayers=" + MaxPlayers + " -server -log" + " -clusterid=" + ini.GetValue("CrossARK", "clusterid") + " -ClusterDirOverride=" + ini.GetValueWithSpecialHandling("CrossARK", "ClusterDirOverride") + " -ServerPlatform=" + ServerPlatform + " -mods=" + ini.GetValue("ServerSettings", "ActiveMods") + " -passivemods=" + ini.GetValue("ServerSettings", "passivemods") + " -NoTransferFromFiltering";
                        }
                        else if (!String.IsNullOrWhiteSpace(modidTextBox.Text) && String.IsNullOrWhiteSpace(passiveModID.Text))
                        {
                            arguments = MapName + "?listen?SessionName=" + SessionName + "?ServerPassword=" + ServerPassword + "?Port=" + port + " -WinLiveMaxPlayers=" + MaxPlayers + " -server -log" + " -clusterid=" + ini.GetValue("CrossARK", "clusterid") + " -ClusterDirOverride=" + ini.GetValueWithSpecialHandling("CrossARK", "ClusterDirOverride") + " -ServerPlatform=" + ServerPlatform + " -mods=" + ini.GetValue("ServerSettings", "ActiveMods") + " -NoTransferFromFiltering";
                        }
                        else if (String.IsNullOrWhiteSpace(modidTextBox.Text) && !String.IsNullOrWhiteSpace(passiveModID.Text))
                        {
                            arguments = MapName + "?listen?SessionName=" + SessionName + "?ServerPassword=" + ServerPassword + "?Port=" + port + " -WinLiveMaxPlayers=" + MaxPlayers + " -server -log" + " -clusterid=" + ini.GetValue("CrossARK", "clusterid") + " -ClusterDirOverride=" + ini.GetValueWithSpecialHandling("CrossARK", "ClusterDirOverride") + " -ServerPlatform=" + ServerPlatform + " -passivemods=" + ini.GetValue("ServerSettings", "passivemods") + " -NoTransferFromFiltering";
                        }


                        ProcessStartInfo startInfo = new ProcessStartInfo
                        {
                            FileName = filePath, // Replace with the actual path to your server executable
                            Arguments = arguments
                        };

                        // Start the server process
                        serverProcess = new Process
                        {
                            StartInfo = startInfo
                        };
                        serverProcess.Start();

                        // Get the process ID
                        int processId = serverProcess.Id;

                        // Update the serverProfile.ini with the process ID
                        UpdateserverProfilePID(processId);
                    }
                    else //Nobattle Eye
                    {
                        var iniFiles = File.ReadAllText(GameUserSettingsFilePath);
                        IniFile ini = new IniFile(iniFiles);


                        var MapName = ini.GetValue("ServerSettings", "MapName");
                        var SessionName = ini.GetValueWithSpecialHandling("SessionSettings", "SessionName");
                        var ServerPassword = ini.GetValue("ServerSettings", "ServerPassword");
                        var port = ini.GetValue("SessionSettings", "Port");
                        var MaxPlayers = ini.GetValue("ServerSettings", "MaxPlayers");
                        var ServerPlatform = ini.GetValue("ServerSettings", "ServerPlatform");


                        // Identical to the BattlEye string except for the trailing -NoBattlEye,
                        // which every variant in this branch carries.
                        var arguments = MapName + "?listen?SessionName=" + SessionName + "?ServerPassword=" + ServerPassword + "?Port=" + port + " -WinLiveMaxPlayers=" + MaxPlayers + " -server -log" + " -clusterid=" + ini.GetValue("CrossARK", "clusterid") + " -ClusterDirOverride=" + ini.GetValueWithSpecialHandling("CrossARK", "ClusterDirOverride") + " -ServerPlatform=" + ServerPlatform + " -NoTransferFromFiltering -NoBattlEye";
                        if (!String.IsNullOrWhiteSpace(modidTextBox.Text) && !String.IsNullOrWhiteSpace(passiveModID.Text))
                        {
                            arguments = MapName + "?listen?SessionName=" + SessionName + "?ServerPassword=" + ServerPassword + "?Port=" + port + " -WinLiveMaxPlayers=" + MaxPlayers + " -server -log" + " -clusterid=" + ini.GetValue("CrossARK", "clusterid") + " -ClusterDirOverride=" + ini.GetValueWithSpecialHandling("CrossARK", "ClusterDirOverride") + " -ServerPlatform=" + ServerPlatform + " -mods=" + ini.GetValue("ServerSettings", "ActiveMods") + " -passivemods=" + ini.GetValue("ServerSettings", "passivemods") + " -NoTransferFromFiltering -NoBattlEye";
                        }
                        else if (!String.IsNullOrWhiteSpace(modidTextBox.Text) && String.IsNullOrWhiteSpace(passiveModID.Text))
                        {
                            arguments = MapName + "?listen?SessionName=" + SessionName + "?ServerPassword=" + ServerPassword + "?Port=" + port + " -WinLiveMaxPlayers=" + MaxPlayers + " -server -log" + " -clusterid=" + ini.GetValue("CrossARK", "clusterid") + " -ClusterDirOverride=" + ini.GetValueWithSpecialHandling("CrossARK", "ClusterDirOverride") + " -ServerPlatform=" + ServerPlatform + " -mods=" + ini.GetValue("ServerSettings", "ActiveMods") + " -NoTransferFromFiltering -NoBattlEye";
                        }
                        else if (String.IsNullOrWhiteSpace(modidTextBox.Text) && !String.IsNullOrWhiteSpace(passiveModID.Text))
                        {
                            arguments = MapName + "?listen?SessionName=" + SessionName + "?ServerPassword=" + ServerPassword + "?Port=" + port + " -WinLiveMaxPlayers=" + MaxPlayers + " -server -log" + " -clusterid=" + ini.GetValue("CrossARK", "clusterid") + " -ClusterDirOverride=" + ini.GetValueWithSpecialHandling("CrossARK", "ClusterDirOverride") + " -ServerPlatform=" + ServerPlatform + " -passivemods=" + ini.GetValue("ServerSettings", "passivemods") + " -NoTransferFromFiltering -NoBattlEye";
                        }


                        ProcessStartInfo startInfo = new ProcessStartInfo
                        {
                            FileName = filePath, // Replace with the actual path to your server executable
                            Arguments = arguments
                        };

                        // Start the server process
                        serverProcess = new Process
                        {
                            StartInfo = startInfo
                        };
                        serverProcess.Start();

                        // Get the process ID
                        int processId = serverProcess.Id;

                        // Update the serverProfile.ini with the process ID
                        UpdateserverProfilePID(processId);
                    }

                    // Runs only after a BattlEye or non-BattlEye launch; exceptions from the
                    // awaited check reach the catch below.
                    AutoRestart autoRestart = new AutoRestart(this);

                    await autoRestart.CheckAutoRestartAsync();

                    return;
                }
                else
                {
                    MessageBox.Show("Server Exec not found. Please make sure it's Installed.");
                    Console.WriteLine("Server Exec not found Please make sure it's Installed");
                }
            }
            catch (Exception ex)
            {
                // Errors here are shown in an error-styled box and, unlike in StartServer, are not
                // written to the console.
                MessageBox.Show($"Error: {ex.Message}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Rewrites serverProfile.ini under the application base directory for the current profile.
        /// It stores the custom command text, whether custom arguments are on, and the new process
        /// ID. When the file is missing, nothing is written and no message appears.
        /// </summary>
        private void UpdateserverProfilePID(int processID)
        {
            var profileName = profileNameTextBox.Text;
            // Read the entire content of the existing serverProfile.ini file
            var directory = AppDomain.CurrentDomain.BaseDirectory;
            var serverProfilePath = Path.Combine(directory, "profiles", profileName, "ShooterGame", "serverProfile.ini");

            if (File.Exists(serverProfilePath))
            {
                // IniFile is loaded from the path here. All three values are set on it, and then
                // the whole ini is serialised with ToString and written back over the file.
                IniFile ini = new IniFile(serverProfilePath);

                string existingINIFile = File.ReadAllText(serverProfilePath);

                // The command text goes through EncodeSpecialCharacters before it is stored under
                // CustomCommandArgs.
                ini.SetValue("CustomCommandArgs", "CommandLineArgs", ini.EncodeSpecialCharacters(EventArgsTextBox.Text));
                // bool.ToString gives "True" or "False", so ToLower stores "true" or "false". An
                // unchecked checkbox (false) and an indeterminate one (null) both become "false".
                ini.SetValue("CustomCommandArgs", "isCommandLineActive", (UseCustomCommandArgsCheckBox.IsChecked == true).ToString().ToLower());

                // Update the value for processID while preserving other configurations
                ini.SetValue("ApplicationPID", "processID", processID.ToString());

                // Write the updated content back to the serverProfile.ini file
                File.WriteAllText(serverProfilePath, ini.ToString());
            }
        }
        /// <summary>
        /// Stops the server started by either start method, using the serverProcess field they set.
        /// It first asks the process to close its main window, then waits up to 10000 ms (10
        /// seconds), and kills the process if it has not exited by then.
        /// </summary>
        public void ShutdownServerButtonClick()
        {
            try
            {
                // Kill the server process gracefully
                if (serverProcess != null && !serverProcess.HasExited)
                {
                    // Signal the process to shut down gracefully
                    serverProcess.CloseMainWindow();

                    // Wait for a certain period for the process to exit
                    if (!serverProcess.WaitForExit(10000)) // Adjust the timeout as needed
                    {
                        // If the process did not exit in the given time, forcefully kill it
                        serverProcess.Kill();
                    }

                    // Clean up the process object
                    serverProcess.Dispose();
                    // Clearing the field after Dispose makes a second shutdown click take the "not
                    // running" branch instead of using a disposed object.
                    serverProcess = null;
                }
                else
                {
                    MessageBox.Show("Server process is not running.");
                    Console.WriteLine("Server process is not running");
                }
            }
            catch (Exception ex)
            {
                // If an exception is thrown before the field is cleared, such as one from Kill, it
                // is reported here and serverProcess keeps its old reference.
                MessageBox.Show($"Error stopping server: {ex.Message}");
                Console.WriteLine($"Error Stopping server: {ex.Message}");
            }
        }



        /// <summary>
        /// Downloads the steamcmd and mcrcon zips into the folder in txtDownloadDirectory, one
        /// after the other. It then extracts each into its own subfolder and starts the steamcmd
        /// installer. DownloadUrl and mcRconDL supply the source addresses. Any exception jumps to
        /// the catch, so if the first download fails, the second is never attempted.
        /// </summary>
        private async void DownloadButtonClick(object sender, RoutedEventArgs e)
        {

            var downloadPath = Path.Combine(txtDownloadDirectory.Text, "steamcmd.zip");

            var mcrconDownloadPath = Path.Combine(txtDownloadDirectory.Text, "mcrcon-0.7.2-windows-x86-64.zip");
            try
            {

                // Each download is awaited in turn, so the mcrcon download starts only after the
                // steamcmd file is complete.
                await DownloadFileAsync(DownloadUrl, downloadPath);

                await DownloadFileAsync(mcRconDL, mcrconDownloadPath);

                Console.WriteLine("Files Downloaded Successfully!");
                // This message appears before any extraction, so it is shown even if unpacking
                // later fails.
                System.Windows.MessageBox.Show("Files Downloaded Successfully!");


                var extractPath = Path.Combine(txtDownloadDirectory.Text, "steamcmd");
                var mcrconExtractPath = Path.Combine(txtDownloadDirectory.Text, "mcRconDL");

                // Extraction happens only into a folder that does not yet exist. An existing
                // steamcmd folder is left untouched, and the fresh zip is just deleted.
                if (!Directory.Exists(extractPath))
                {
                    ZipFile.ExtractToDirectory(downloadPath, extractPath);
                    // The zip is deleted only after extraction succeeds; if extraction throws, the
                    // catch runs and the zip stays on disk.
                    File.Delete(downloadPath);

                    MessageBox.Show("Steamcmd Extracted and Deleted Successfully!");
                    Console.WriteLine("steamcmd Extracted and deleted successfully!");
                }
                else
                {
                    MessageBox.Show("Steamcmd Directory Already Exists. Skipping Extraction.");
                    Console.WriteLine("steamcmd Directory Already Exists. Skipping Extraction");

                    File.Delete(downloadPath);
                }


                // mcrcon unpacks into a folder named mcRconDL. Both branches end by calling
                // InstallButtonClick, which relies on the steamcmd extraction above having already
                // run.
                if (!Directory.Exists(mcrconExtractPath))
                {
                    ZipFile.ExtractToDirectory(mcrconDownloadPath, mcrconExtractPath);
                    File.Delete(mcrconDownloadPath);

                    MessageBox.Show("Mcrcon Extracted and Deleted Successfully! \n Steam CMD Will now Install...");
                    Console.WriteLine("Mcrcon Extracted and Deleted Successfully! \n Steam CMD Will now Install...");

                    InstallButtonClick();
                }
                else
                {
                    MessageBox.Show("Mcrcon Directory Already Exists. Skipping Extraction. \n Steam CMD Will now Install...");
                    Console.WriteLine("Mcrcon Directory Already Exists. Skipping Extraction. \n Steam CMD Will now Install...");

                    File.Delete(mcrconDownloadPath);
                    InstallButtonClick();

                }


            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error: {ex.Message}");
                Console.WriteLine($"Error: {ex.Message}");
            }


        }



        /// <summary>
        /// Launches steamcmd.exe from the steamcmd subfolder of txtDownloadDirectory without
        /// waiting for it to finish. If the folder or the executable is missing, a message asks the
        /// user to download first.
        /// </summary>
        private void InstallButtonClick()
        {

            try
            {


                var extractPath = Path.Combine(txtDownloadDirectory.Text, "steamcmd");
                var executablePath = Path.Combine(extractPath, "steamcmd.exe");

                if (Directory.Exists(extractPath) && File.Exists(executablePath))
                {
                    // Start steamcmd as a separate process
                    Process.Start(executablePath);
                }
                else
                {
                    MessageBox.Show("steamcmd.exe not found in the extracted directory. Please download first.");
                    Console.WriteLine("steamcmd.exe not found in the extracted directory. Please download first.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error: {ex.Message}");
                Console.WriteLine($"Error: {ex.Message}");
            }
        }





        /// <summary>
        /// Fetches the published version text and compares it with currentVersionTextBox. It
        /// colours VersionUpdateButton's border red when a newer version exists and green
        /// otherwise, and announces an available update in a message box. The download is
        /// synchronous, so the caller waits until it completes or fails.
        /// </summary>
        public void IsUpdateAvailable()
        {
            string currentVersion = currentVersionTextBox.Text;

            string url = "http://updates.example/Servers/ASAM/version.txt";

            try
            {
                using (WebClient client = new WebClient())
                {
                    // Download the entire version.txt file as a string
                    string versionInfo = client.DownloadString(url);

                    // System.Version compares component by component: a current 1.2.3 against a
                    // remote 1.3.0 gives true. Unspecified components count as lower than zero, so
                    // "1.2" is less than "1.2.0". If either string fails to parse, an exception is
                    // thrown, and the catch below only logs it.
                    bool isNewVersionAvailable = new Version(currentVersion) < new Version(versionInfo);


                    VersionUpdateButton.BorderBrush = isNewVersionAvailable ? Brushes.Red : Brushes.Green;

                    // latestVersionWeb is set only after both strings have parsed and been
                    // compared. On any failure it keeps its previous value, which
                    // updateButtonClick then uses.
                    latestVersionWeb = versionInfo;

                    if (isNewVersionAvailable == true)
                    {
                        MessageBox.Show("An Update For ASAM is avaiable, Please Click on Version To open the Updater!\n Version: " + latestVersionWeb + " ");
                        Console.WriteLine("An Update For ASAM is avaiable, Please Click on Version To open the Updater!\n Version: " + latestVersionWeb + " ");
                    }
                }
            }
            catch (Exception ex)
            {
                // Handle exceptions, such as connectivity issues
                Console.WriteLine("Error checking for updates: " + ex.Message);
            }

        }

        /// <summary>
        /// Compares the stored latestVersionWeb with the current version. If they are equal, a
        /// message says the current version is running; if the remote is older, a different message
        /// is shown; if the remote is newer, UpdaterWindow opens. If latestVersionWeb is null or
        /// not a version string, the Version constructor throws and the catch shows the error.
        /// </summary>
        private void updateButtonClick(object sender, RoutedEventArgs e)
        {

            try
            {
                if (new Version(latestVersionWeb) == new Version(currentVersionTextBox.Text))
                {
                    MessageBox.Show($"You Are Running the Current Version of ASAM");
                    Console.WriteLine("You Are Running the Current Version of ASAM");
                }
                else if (new Version(latestVersionWeb) < new Version(currentVersionTextBox.Text))
                {
                    MessageBox.Show($"You are Running a newer Version then Current Version of ASAM");
                    Console.WriteLine("You are Running a newer Version then Current Version of ASAM");
                }
                else if (new Version(latestVersionWeb) > new Version(currentVersionTextBox.Text))
                {
                    var updaterWindow = new UpdaterWindow();
                    // ShowDialog opens the updater modally and blocks this handler until that
                    // window closes.
                    updaterWindow.ShowDialog();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error: {ex.Message}");
                Console.WriteLine($"Error: {ex.Message}");
            }

        }


    }
}
