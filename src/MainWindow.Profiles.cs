/*
 * Keeps the profile ini files under the application's base directory and the window's controls in
 * step, and also fetches the public IP, starts and stops the Discord bot and opens dialogs and
 * links. CreateFilesIfNotExist builds the folder tree for the profile named in profileNameTextBox
 * and creates any missing config files. It then calls checkForProfileIni, which on first run
 * writes profile.ini with defaults and loads it back into the controls. Server names go into the
 * shared ArkServers list, either from raw ini text through ParseProfiles or from the
 * already-loaded iniFile through RetrieveProfileInformation.
 */
using System;
using System.Linq;
using DSharpPlus;
using DSharpPlus.CommandsNext;
using DSharpPlus.CommandsNext.Attributes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Diagnostics;
using System.IO.Compression;
using FentaTro.bot;
using FentaTro.Resources;
using FentaTro.Tools;
using System.Net.Http;
using Newtonsoft.Json;
using System.Security.Policy;
using System.Diagnostics.Eventing.Reader;

namespace FentaTro
{
    // WINDOW TO CHANGE PROFILE INFORMATION
    public partial class MainWindow : Window
    {

        // methods
        private void ParseProfiles(string profileIni)
        {
            // Clear existing entries before adding new ones
            ArkServers.Clear();

            // Only lines that begin with "server", ignoring case, and hold an '=' count as
            // entries, and the name is whatever follows the first '='. An '=' inside the name cuts
            // it short. For example, "server02=Ragnarok" adds "Ragnarok".
            var serverLines = profileIni.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                                       .Select(line => line.Trim())
                                       .Where(line => line.StartsWith("server", StringComparison.OrdinalIgnoreCase) && line.Contains("="))
                                       .Select(line => line.Split('=')[1]);

            // Names are added in the order their lines appear. Duplicates are kept, because
            // nothing filters them.
            foreach (var serverName in serverLines)
            {
                ArkServers.Add(serverName);
            }
        }

        /// <summary>
        /// Only reports the count, in a message box and on the console; no control on the window is
        /// changed.
        /// </summary>
        private void UpdateServerCountLabel(string profileIni)
        {
            int serverCount = GetServerCount(profileIni);
            MessageBox.Show($"Number of servers in profiles: {serverCount}");
            Console.WriteLine($"Number of servers in profiles: {serverCount}");

        }
        /// <summary>
        /// Unlike ParseProfiles, this does not require an '='. For example, the lines
        /// "server01=TheIsland" and "servers" count as 2 here, but ParseProfiles adds only
        /// "TheIsland".
        /// </summary>
        private int GetServerCount(string profileIni)
        {
            var serverLines = profileIni.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                                        .Select(line => line.Trim())
                                        .Where(line => line.StartsWith("server", StringComparison.OrdinalIgnoreCase));

            return serverLines.Count();
        }

        /// <summary>
        /// Reads the sections already held by the iniFile field and adds every value in the
        /// Profiles section, whatever its key. ArkServers is not cleared first, so each call
        /// appends another copy of the list.
        /// </summary>
        public void RetrieveProfileInformation()
        {
            // Check if the "Profiles" section exists and has "serverXX" properties
            if (iniFile._sections.TryGetValue("Profiles", out var profilesSection))
            {
                foreach (var property in profilesSection)
                {
                    // Get the value of the current server property and add it to the ServerProperties list
                    var serverProperty = property.Value;
                    ArkServers.Add(serverProperty);
                }
            }
        }
        private void GridLoaded(object sender, RoutedEventArgs e)
        {
            var grid = sender as Grid;
            if (grid != null)
            {
                var childElements = grid.Children.OfType<FrameworkElement>().ToList();
                // Now childElements contains all the child elements of the Grid, both visible and invisible
            }
        }

        private void CreateFilesIfNotExist()
        {
            string gameUserSettingsFilePath = "";
            string gameFile = "";
            string itemIDFile = "";

            string rootDir = AppDomain.CurrentDomain.BaseDirectory;
            // The profile name is used exactly as typed, so it decides the folder under profiles
            // that every path below points into.
            string profile = profileNameTextBox.Text;
            gameUserSettingsFilePath = Path.Combine(rootDir,"profiles",profile,"ShooterGame","Saved","Config","WindowsServer", "GameUserSettings.ini");
            gameFile = Path.Combine(rootDir, "profiles", profile, "ShooterGame", "Saved", "Config", "WindowsServer", "Game.ini");
            itemIDFile = Path.Combine(rootDir, "itemID.json");
            // Directory.CreateDirectory also creates missing parent folders. The last call
            // therefore also creates the ShooterGame folder that serverProfile.ini needs.
            ValidateAndCreateDirectory(rootDir);
            ValidateAndCreateDirectory(Path.Combine(rootDir,"profiles"));
            ValidateAndCreateDirectory(Path.Combine(rootDir, "profiles", profile));
            ValidateAndCreateDirectory(Path.Combine(rootDir, "profiles", profile, "ShooterGame", "Saved", "Config", "WindowsServer"));
         

            string profileServerIni = Path.Combine(rootDir, "profiles", profile, "ShooterGame", "serverProfile.ini");

            // itemID.json is shared by all profiles and sits in the root folder; what goes into it
            // is left to ItemIDCreator.
            if (!File.Exists(itemIDFile))
            {
                // Create Json File
                ItemIDCreator newJson = new ItemIDCreator();
                newJson.CreateJsonFile();
            }
            // Check if File Exists
            if (!File.Exists(gameUserSettingsFilePath))
            {
                // The empty file is written first and SaveSettingsToGameUserSettings runs after
                // it. An exception from either is only logged, so creating Game.ini and
                // serverProfile.ini still goes ahead.
                try
                {
                    // Create the file and write some default content if needed
                    File.WriteAllText(gameUserSettingsFilePath, string.Empty);
                    // Create ProfileINI
                    SaveSettingsToGameUserSettings();
                    // print out that we have created the file
                    Console.WriteLine("GameUserSettings.ini File did not exist. Creating One For you!");
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error Creating GameUserSettingsFile.ini File: {ex.Message}");
                }
            }

            if (!File.Exists(gameFile))
            {
                // Same pattern as GameUserSettings.ini: create the empty file, then let
                // saveSettingsToGameSettings write it; failures are logged and skipped.
                try
                {
                    // Create the file and write some default content if needed
                    File.WriteAllText(gameFile, string.Empty);
                    // Create ProfileINI
                    saveSettingsToGameSettings();
                    // print out that we have created the file
                    Console.WriteLine("Game.ini File did not exist. Creating One For you!");
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error Creating game.ini File: {ex.Message}");
                }
            }
            // check if ProfileServerIni Exists!
            if (!File.Exists(profileServerIni))
            {
                try
                {
                    // serverProfile.ini is left empty here, so LoadProfileFile reads no values
                    // from it until something else writes them.
                    File.WriteAllText(profileServerIni, string.Empty);
                    Console.WriteLine("serverProfile.ini did not exist creating one for you...");
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error Creating serverProfile.ini" + ex.Message);
                }
            }
            // Runs on every call, but only acts when profile.ini is missing. It comes last so the
            // profile's serverProfile.ini already exists when LoadProfileFile reads it.
            checkForProfileIni();
        }

        // validate the directory has been created
        private void ValidateAndCreateDirectory(string directoryPath)
        {
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
        }
        // Get Public IP
        private async void FetchPublicIP()
        {
            try
            {
                // Every outcome ends in UpdateUI: the parsed "ip" value on success, a fixed
                // message on a failed status, or the exception text. The text box therefore always
                // shows the result of the last attempt.
                using (HttpClient httpClient = new HttpClient())
                {
                    string url = "https://api64.ipify.org?format=json";
                    HttpResponseMessage response = await httpClient.GetAsync(url);

                    if (response.IsSuccessStatusCode)
                    {
                        string json = await response.Content.ReadAsStringAsync();
                        dynamic ipData = JsonConvert.DeserializeObject(json);
                        string publicIP = ipData.ip;

                        // Update UI with the fetched public IP
                        UpdateUI(publicIP);
                    }
                    else
                    {
                        UpdateUI("Error fetching public IP");
                    }
                }
            }
            catch (Exception ex)
            {
                UpdateUI("Exception: " + ex.Message);
                Console.WriteLine("Exception: " +  ex.Message);
            }
        }
        /// <summary>
        /// Takes any message, not only an address, because error text is routed through here too.
        /// </summary>
        private void UpdateUI(string publicIP)
        {
            // Update your TextBox or other UI elements with the public IP
            PublicIPTextBox.Text = publicIP;
        }

        // DISCORD BOT
        // startDiscordBot
        private async void startDiscordBotAsyncClick(object sender, RoutedEventArgs e)
        {
            // If StartAsync throws, the handler returns before touching the buttons, so Start
            // stays enabled for another try.
            try
            {
                await DiscordBotInstance.StartAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show("The Discord bot could not start: " + ex.Message);
                return;
            }
            // This flips Start rather than setting it. Since the click came from an enabled
            // button, true becomes false, leaving only Stop enabled.
            StartDiscordButton.IsEnabled = !StartDiscordButton.IsEnabled;
            StopDiscordBotButton.IsEnabled = true;
           
        }

        // stopDiscordBot
        private async void stopDiscordBotAsyncClick(object sender, RoutedEventArgs e)
        {
            // The buttons are reset only after StopAsync has finished.
            await DiscordBotInstance.StopAsync();
            StartDiscordButton.IsEnabled = true; ;
            StopDiscordBotButton.IsEnabled = false ;
        }


        public async void autoStartServer()
        {
            // The window passes itself to AutoStart; whether a server actually starts is decided
            // inside isStartOnLaunch.
            AutoStart autoStart = new AutoStart(this);

            await autoStart.isStartOnLaunch();
        }

        private void OpenClientSettingsClick(object sender, RoutedEventArgs e)
        {
            ClientSettings clientSettings = new ClientSettings();
            // ShowDialog is modal, so this handler does not return until the settings window
            // closes.
            clientSettings.ShowDialog();
        }

        private void openDiscordInviteClick(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://chat.example/invite");
        }

        private void openGitHubClick(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://code.example/server-manager");
        }

        private void openDonateClick(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://donate.example/server-manager");
        }

        private void checkForProfileIni()
        {
            // get root dir
            string rootDir = AppDomain.CurrentDomain.BaseDirectory;
            string profilePath = System.IO.Path.Combine(rootDir, "profile.ini");
            // Order matters here. CreateBlankProfile must make the file before NewSaveProfile
            // reads it with File.ReadAllText. LoadProfileFile then pushes the new defaults into
            // the controls.
            if (!File.Exists(profilePath))
            {
                CreateBlankProfile(profilePath);
                NewSaveProfile(profilePath);
                LoadProfileFile();
                
            }
        }
        // this method runs when the user clicks on update server ---- saves the current version and root directory
        // main purpose: so when then game files are deleted, they can be re-added

        private void SaveVersionAndDirectory()
        {
            var rootDir = AppDomain.CurrentDomain.BaseDirectory;
            var profilePath = System.IO.Path.Combine(rootDir, "profile.ini");

            // The whole file is parsed and written back with two keys replaced. There is no catch,
            // so a missing profile.ini surfaces as an exception to the caller.
            IniFile iniFile = new IniFile(File.ReadAllText(profilePath));



            iniFile.SetValue("ProfileSettings", "rootDir", rootDir);
            // The version stored is this fixed string, not anything read from the game files.
            iniFile.SetValue("ProfileSettings", "version", "0.1.2.23");

            File.WriteAllText(profilePath, iniFile.ToString());

        }
        // this is called when the first time the user runs the application to create their initial profile
       
        private void NewSaveProfile(string finalProfilePath)
        {
            // Starts from whatever the blank file holds, then adds the first-run defaults and
            // writes the result back over the same file.
            IniFile iniFile = new IniFile(File.ReadAllText(finalProfilePath));

            // Set values in the ini file
            iniFile.SetValue("ProfileSettings", "rootDir", AppDomain.CurrentDomain.BaseDirectory);
            iniFile.SetValue("ProfileSettings", "version", "0.1.2.23");

            // Both values are written as plain strings under different sections with the same key
            // name.
            iniFile.SetValue("AUTORESTART", "TimeToRestart", "720");
            iniFile.SetValue("BACKUP", "TimeToRestart", "60");

            // Seeds one server entry, so a later ParseProfiles or RetrieveProfileInformation
            // yields a single name, "TheIsland".
            iniFile.SetValue("Profiles", "server01", "TheIsland");

            // The RCON port and password are copied from whatever the text boxes hold at first
            // run, even if they are empty.
            iniFile.SetValue("RCONSETTINGS", "localport", RCONPortTextBox.Text);
            iniFile.SetValue("RCONSETTINGS", "localPassword", adminpassTextBox.Text);
            // IsChecked is a nullable bool, so both null and false are saved as "false".
            iniFile.SetValue("ClientSettings", "AutoStartServer", AutoStartServerCheckBox.IsChecked == true ? "true" : "false");
           

            File.WriteAllText(finalProfilePath, iniFile.ToString());



        }

        private void LoadProfileFile()
        {
            // LOAD ITEMS THAT GO INSIDE THE SERVER PROFILE.INI
            try
            {
                // The two try blocks are independent: a failure reading serverProfile.ini is
                // reported, and profile.ini is still loaded.
                string rootDir = AppDomain.CurrentDomain.BaseDirectory;
                string profile = profileNameTextBox.Text;



                // This is the same path CreateFilesIfNotExist uses for serverProfile.ini, so both
                // follow the current text of profileNameTextBox.
                var serverProfilePath = System.IO.Path.Combine(rootDir,"profiles",profile,"ShooterGame", "serverProfile.ini");

                if (System.IO.File.Exists(serverProfilePath)) {
                    IniFile statsFile = new IniFile(File.ReadAllText(serverProfilePath));
                    EventArgsTextBox.Text = statsFile.GetValueWithSpecialHandling("CustomCommandArgs", "CommandLineArgs");
                    Console.WriteLine("Custom Command Line Args for Selected Server: + " + EventArgsTextBox.Text);

                    // A missing or non-boolean value leaves the box unchecked: ToBoolean gives
                    // false.
                    UseCustomCommandArgsCheckBox.IsChecked = statsFile.GetValue("CustomCommandArgs", "isCommandLineActive").ToBoolean();
                } else {
                    Console.WriteLine("serverProfile.ini could not be found...");
                }

            } catch (Exception ex) {
                MessageBox.Show("Error loading ServerProfile: " + ex.Message);
                Console.WriteLine("Error loading ServerProfile: " + ex.Message);
            }

            // LOAD INTO PROFILE.INI FILE!

            try {
                string rootDir = AppDomain.CurrentDomain.BaseDirectory;
                string profilePath = System.IO.Path.Combine(rootDir, "profile.ini");


                if (File.Exists(profilePath)) {
                    IniFile statsFile = new IniFile(File.ReadAllText(profilePath));
                    // As with the command-args flag, a missing or non-boolean value leaves these
                    // boxes unchecked.
                    enableBattleEyeCheckBox.IsChecked = statsFile.GetValue("ClientSettings", "BattlEye").ToBoolean();
                    AutoStartServerCheckBox.IsChecked = statsFile.GetValue("ClientSettings", "AutoStartServer").ToBoolean();
                    // rootDir is the base directory stored by NewSaveProfile or
                    // SaveVersionAndDirectory. It is shown as the download directory.
                    txtDownloadDirectory.Text = statsFile.GetValue("ProfileSettings", "rootDir");
                    currentVersionTextBox.Text = statsFile.GetValue("ProfileSettings", "version");
                } else {
                    MessageBox.Show("The profile.ini file does not exist.", "File Not Found", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Console.WriteLine("The profile.ini file does not exist.");
                }
            }
            catch (Exception ex) {
                MessageBox.Show("Error loading profile.ini: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Console.WriteLine("Error loading profile.ini " + ex.Message);
            }
        }
    }
}
