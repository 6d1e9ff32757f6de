/*
 * Lets the user pick a saved profile and delete it. The constructor loads profile.ini into iniFile
 * and fills ArkServers, which feeds the combo box. The connect button copies the chosen name into
 * the text box, and delete works only from that text. Deleting removes the matching key from the
 * Profiles section and rewrites the file. It then rebuilds the list, removes the profile's folder
 * under profiles and refreshes the main window.
 */
using FentaTro.Resources;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;

namespace FentaTro
{
    /// Interaction logic for RemoveProfile.xaml
    public partial class RemoveProfile : Window
    {
        /// <summary>
        /// Loaded once in the constructor and edited in memory; each save writes its whole text
        /// back.
        /// </summary>
        public Resources.IniFile iniFile;

        // A reference to our MainWindow class
        public MainWindow mainWindow;

        
        /// <summary>
        /// Bound as the combo box source, so adding or clearing entries updates the list on screen.
        /// </summary>
        public ObservableCollection<string> ArkServers { get; set; }
        
        public RemoveProfile(MainWindow main)
        {
            InitializeComponent();
            mainWindow = main;


            ArkServers = new ObservableCollection<string>();
            ServerComboBox.ItemsSource = ArkServers;


            // Handling the entire INI File
            string iniFileName = "profile.ini";
            string finalProfilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, iniFileName);

            // No catch here: a missing or unreadable profile.ini throws out of the constructor.
            iniFile = new Resources.IniFile(System.IO.File.ReadAllText(finalProfilePath));

            RetrieveProfileInformation();

        }
        private void Drag_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is down, so the drag starts only on a left
            // press.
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
            this.Close();
        }

        private void btnMin_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }
        private void ProfileNameTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Trigger profile parsing when focus is lost
            string profileIni = File.ReadAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini"));
            // Runs on every focus loss: it re-reads the file, rebuilds the list from its text and
            // shows a count dialog.
            ParseProfiles(profileIni);

            // Update the server count label
            UpdateServerCountLabel(profileIni);
        }


        // Deleting And Removing Profile Settings!
        private void DeleteProfile_Click(object sender, RoutedEventArgs e)
        {
            // Deletion uses the text box, not the combo box selection; ConnectButton_Click is what
            // copies the selection into it.
            string selectedServer = profileNameTextBox.Text;

            if (string.IsNullOrWhiteSpace(selectedServer))
            {
                MessageBox.Show("Please select a server.");
                return;
            }

            if(MessageBox.Show("WARNING: By pressing OK, you will be deleting the server" + selectedServer + "Press OK to Delete the Server", "Warning", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
            {
                // Delete File Logic
                DeleteServer();
            }
        }

        private void DeleteServer()
        {
            string serverName = profileNameTextBox.Text;
            // Maps the display name back to its serverNN key, since the Profiles section is keyed
            // by number.
            string serverKey = GetServerKey(serverName);
            if (serverKey == null)
            {
                MessageBox.Show("Server " + serverName + " was not found in the profiles.");
                return;
            }

            // Get Paths
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // The folder is named after the profile, not its key; for server02=Island it is
            // profiles/Island under the application folder.
            string serverFolderPath = System.IO.Path.Combine(baseDirectory, "profiles", serverName);
            string finalProfilePath = System.IO.Path.Combine(baseDirectory, "profile.ini");

            // Removing the value with the key from the INI section
            iniFile.RemoveKey("Profiles", serverKey);

            // Saves the changes to the file
            SaveIniFile(finalProfilePath);

            // Reloads Profiles
            RetrieveProfileInformation();
            // RetrieveProfileInformation only appends, so this call, which clears first, is what
            // leaves the list matching the saved file.
            ParseProfiles(File.ReadAllText(finalProfilePath));


            // Deletes Files and Folder
            try
            {
                // Recursive delete; if it fails, for example because the folder does not exist,
                // the error is shown. The INI entry is already gone, and the steps below still
                // run.
                Directory.Delete(serverFolderPath, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error Deleting Profile: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Will refresh the main window
            mainWindow.InitializeMainWindow();
            MessageBox.Show("Server " + serverName + " has been deleted.");
            Console.WriteLine("Server" + serverName + " has been deleted");

            //Clear the text box and reset the combo box
            profileNameTextBox.Clear();
            // -1 leaves the combo box with no selection.
            ServerComboBox.SelectedIndex = -1;
        }

        private void SaveIniFile(string finalProfilePath)
        {
            try
            {
                File.WriteAllText(finalProfilePath, iniFile.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error saving INI file: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Console.WriteLine("error Saving ini file: " + ex.Message);
            }
        }
        private void ConnectButton_Click(object sender, RoutedEventArgs e)
        {
            string selectedServer = ServerComboBox.SelectedItem as string;

            if (selectedServer != null)
            {
                this.profileNameTextBox.Text = selectedServer;
            }

            else
            {
                MessageBox.Show("Please select a server.");
                Console.WriteLine("Please select a server");
            }
        }

        private string GetServerKey(string serverName)
        {
            // Compares each key's value with serverName; the first match wins, and null means none
            // matched, which DeleteServer reports.
            return iniFile._sections["Profiles"].Keys.FirstOrDefault(key =>
                iniFile.GetValue("Profiles", key) == serverName);
        }
        private void ParseProfiles(string profileIni)
        {
            // Clears first, unlike RetrieveProfileInformation, so each call fully replaces the
            // list.
            ArkServers.Clear();
            // A trimmed line counts as a profile when it starts with "server" in any case and holds
            // an '='; the text after the first '=' up to the next '=' is the name.
            foreach (var serverName in profileIni.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                                                .Select(line => line.Trim())
                                                .Where(line => line.StartsWith("server", StringComparison.OrdinalIgnoreCase) && line.Contains("="))
                                                .Select(line => line.Split('=')[1]))
            {
                // For example "server01=Island" gives Island, and "Server02 = Ridge" gives "
                // Ridge" with its leading space. Matching lines from any section qualify, not only
                // Profiles.
                ArkServers.Add(serverName);
            }
        }

        private void UpdateServerCountLabel(string profileIni)
        {
            int serverCount = GetServerCount(profileIni);
            MessageBox.Show($"Number of servers in profiles: {serverCount}");
            Console.WriteLine($"Number of servers in profiles: {serverCount}");
        }

        private int GetServerCount(string profileIni)
        {
            // A trimmed line starting with server counts even without '=', so this number can
            // exceed the length of the list ParseProfiles builds.
            return profileIni.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(line => line.Trim())
                            .Count(line => line.StartsWith("server", StringComparison.OrdinalIgnoreCase));
        }

        public void RetrieveProfileInformation()
        {
            // Without a Profiles section nothing is added. The list is not cleared here, so a
            // second call duplicates entries unless ParseProfiles runs after it.
            if (iniFile._sections.TryGetValue("Profiles", out var profilesSection))
            {
                foreach (var kvp in profilesSection)
                {
                    var serverName = kvp.Value;
                    ArkServers.Add(serverName);
                }
            }
        }
    }
}
