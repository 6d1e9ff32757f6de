/*
 * Lets the user pick a server profile, list its backup archives and restore one into the profile's
 * save folder. On construction, profile names from the Profiles section of profile.ini fill
 * ArkServers, which the profile combo box shows. When the name text box loses focus, that list is
 * rebuilt from the raw lines of the file instead. Choosing a profile copies its name into the text
 * box. From then on that text, not the combo selection, drives both the backups folder that fills
 * serverBackups and the restore paths. Restoring extracts the chosen archive into a temporary
 * folder beside the backups, copies it over the map's SavedArks folder, then removes the temporary
 * folder.
 */
using FentaTro.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using static System.Net.Mime.MediaTypeNames;
using System.IO;
using System.IO.Compression;
using Path = System.IO.Path;


namespace FentaTro.libs.windows
{
    /// <summary>
    /// Interaction logic for BackupWindows.xaml
    /// </summary>
    public partial class BackupWindows : Window
    {
        /// <summary>
        /// Parsed once from profile.ini in the constructor and read only by
        /// RetrieveProfileInformation; ParseProfiles rereads the file from disk instead.
        /// </summary>
        private Resources.IniFile iniFile;

        /// <summary>
        /// Profile names bound to ProfileComboBox; filled in the constructor and replaced each time
        /// the name text box loses focus.
        /// </summary>
        public ObservableCollection<string> ArkServers { get; set; }
        /// <summary>
        /// Bare file names from the selected profile's backups folder, bound to SavesComboBox and
        /// emptied whenever a lookup fails or no profile is chosen.
        /// </summary>
        public ObservableCollection<string> serverBackups { get; set; }

        public BackupWindows()
        {
            InitializeComponent();
            ArkServers = new ObservableCollection<string>();
            ProfileComboBox.ItemsSource = ArkServers;
            string iniFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini");
            // File.ReadAllText throws if profile.ini is missing, so the window cannot be
            // constructed without it.
            iniFile = new Resources.IniFile(File.ReadAllText(iniFilePath));

            serverBackups = new ObservableCollection<string>();
            SavesComboBox.ItemsSource = serverBackups;

            // Both collections are created and bound before this fills ArkServers, so the names
            // appear in the combo box straight away.
            RetrieveProfileInformation();
        }
        /// <summary>
        /// Moves the window while a Rectangle is dragged with the left button; senders that are not
        /// a Rectangle are ignored.
        /// </summary>
        private void Drag_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Rectangle rect = sender as Rectangle;
                if (rect != null)
                {
                    Window window = Window.GetWindow(rect);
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
            WindowState = WindowState.Minimized;
        }
        private void SelectProfileButton_Click(object sender, RoutedEventArgs e)
        {
            // The as-cast gives null both when nothing is selected and when the item is not a
            // string.
            string selectedProfile = ProfileComboBox.SelectedItem as string;
            if (selectedProfile != null)
            {
                profileNameTextBox.Text = selectedProfile;
                // RetrieveServerBackups builds its path from the text box itself, not from this
                // argument.
                RetrieveServerBackups(profileNameTextBox.Text);
            }
            else
            {
                MessageBox.Show("Please Select a Profile.");
                Console.WriteLine("Please Select a Profile");
                // Clearing keeps backups of a previously chosen profile from staying selectable.
                serverBackups.Clear();
            }
        }

        /// <summary>
        /// Rereads profile.ini from disk on every focus loss, so edits made since the window opened
        /// are picked up; the count message box appears each time.
        /// </summary>
        private void ProfileNameTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            string profileIni = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini"));
            ParseProfiles(profileIni);
            UpdateServerCountLabel(profileIni);
        }

        /// <summary>
        /// Takes raw ini text; every line starting with "server" that holds an '=' adds the text
        /// after its first '='.
        /// </summary>
        private void ParseProfiles(string profileIni)
        {
            ArkServers.Clear();
            string[] lines = profileIni.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var line in lines)
            {
                string trimmedLine = line.Trim();
                // Lines are trimmed first, so leading spaces do not block a match, and the prefix
                // test ignores case, so "Server01" and "serverX" both qualify.
                if (trimmedLine.StartsWith("server", StringComparison.OrdinalIgnoreCase) && trimmedLine.Contains("="))
                {
                    // Split('=')[1] keeps only the text between the first and second '=':
                    // "server01=Island=x" adds "Island", and "server01=" adds an empty name.
                    ArkServers.Add(trimmedLine.Split('=')[1]);
                }
            }
        }

        private void UpdateServerCountLabel(string profileIni)
        {
            int serverCount = GetServerCount(profileIni);
            MessageBox.Show($"Number of servers in profiles: {serverCount}");
        }

        /// <summary>
        /// Counts lines starting with "server" whether or not they hold an '=', so for the lines
        /// "server01=A" and "servers" it returns 2 while ParseProfiles lists one name.
        /// </summary>
        private int GetServerCount(string profileIni)
        {
            return profileIni.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                             .Select(line => line.Trim())
                             .Count(line => line.StartsWith("server", StringComparison.OrdinalIgnoreCase));
        }







        /// <summary>
        /// Adds every value of the Profiles section, whatever its key, without clearing ArkServers
        /// first; if the section is absent nothing is added.
        /// </summary>
        public void RetrieveProfileInformation()
        {
            if (iniFile._sections.TryGetValue("Profiles", out Dictionary<string, string> profilesSection))
            {
                foreach (var detail in profilesSection)
                {
                    string profileName = detail.Value;
                    ArkServers.Add(profileName);
                }
            }
        }

        public void RetrieveServerBackups(string profileName)
        {
            // Resolves to backups\<text box value> under the application folder; an empty text box
            // gives the backups folder itself.
            string BackUpPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "backups", $"{profileNameTextBox.Text}");
            try
            {
                // The "*" pattern lists every file but no subfolders; a missing folder throws and
                // is handled in the catch.
                string[] fileNames = Directory.GetFiles(BackUpPath, "*");

                // Clearing only after the listing succeeds means the old list is replaced once the
                // new one is read; the catch empties it on failure.
                serverBackups.Clear();

                foreach (string filename in fileNames)
                {
                    serverBackups.Add(System.IO.Path.GetFileName(filename));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error fetching server backups: {ex}");
                MessageBox.Show("An error occurred while fetching server backups. Please check the logs for details.");
                serverBackups.Clear();
            }
        }

        /// <summary>
        /// Nothing is changed until the user confirms with OK; with no backup selected, only a
        /// prompt is shown.
        /// </summary>
        private void RecoverSaveButton_Click(object sender, RoutedEventArgs e)
        {
            object selectedBackup = SavesComboBox.SelectedItem;
            if (selectedBackup != null)
            {
                MessageBoxResult result = MessageBox.Show(
                    $"WARNING: By pressing OK, you will be Changing to an old Save of your ARK\n" +
                    $"{selectedBackup}\n" +
                    $"Press OK to Change to an older server save",
                    "Warning",
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Warning);

                if (result == MessageBoxResult.OK)
                {
                    overrideToOldSave();
                }
                else
                {
                    MessageBox.Show("You Clicked Cancel\nBy Clicking Cancel No Save Files where altered With");
                    Console.WriteLine("You Clicked Cancel\nBy Clicking Cancel No save files where altered");
                }
            }
            else
            {
                MessageBox.Show("Please Selected a backup to recover");
                Console.WriteLine("Please Select a backup to recover");
            }
        }

        private void overrideToOldSave()
        {
            // The selection is read again here rather than passed in, and a selection that is not
            // a string falls through to the message at the end.
            object selectedItem = SavesComboBox.SelectedItem;

            if (selectedItem != null)
            {
                string backupName = selectedItem as string;

                if (backupName != null)
                {
                    string profilename = profileNameTextBox.Text;

                    string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;

                    // The profile's GameUserSettings.ini must exist, because it supplies the map
                    // name that picks the restore target.
                    string gameUserSettingsPath = Path.Combine(baseDirectory, "profiles", profilename, "ShooterGame", "Saved", "Config", "WindowsServer", "GameUserSettings.ini");
                    if(File.Exists(gameUserSettingsPath))
                    {
                        IniFile GameUserSettings = new IniFile(File.ReadAllText(gameUserSettingsPath));
                        string MapName = GameUserSettings.GetValue("ServerSettings", "MapName");

                        string profileBackupDirectory = Path.Combine(baseDirectory, "backups", profilename);
                        // backupName is a bare file name from serverBackups, so it is joined back
                        // onto the profile's backups folder.
                        string zipFilePath = Path.Combine(profileBackupDirectory, backupName);



                        string tempExtractPath = Path.Combine(profileBackupDirectory, "tempExtract");
                        // A leftover tempExtract folder is removed first, since ExtractToDirectory
                        // throws when a file it would write already exists; being a folder, it
                        // never shows in the file-only backup list.
                        if (Directory.Exists(tempExtractPath))
                        {
                            Directory.Delete(tempExtractPath, true);
                        }
                        ZipFile.ExtractToDirectory(zipFilePath, tempExtractPath);

                        // MapName comes from the ServerSettings section of GameUserSettings.ini;
                        // the archive contents are copied into SavedArks under that map's folder
                        // name, or into SavedArks itself without one, as the backup took them.
                        string originalExtractPath = Path.Combine(baseDirectory, "profiles", profilename, "ShooterGame", "Saved", "SavedArks", MapName ?? "");

                        // With overwrite on, save files with matching names are replaced, while
                        // files in the target that the archive lacks are left in place.
                        CopyDirectoryContents(tempExtractPath, originalExtractPath, true);

                        Directory.Delete(tempExtractPath, true);

                        MessageBox.Show("Files have been successfully replaced.");
                        Console.WriteLine("Files have been successfully replaced");
                    }
                    else
                    {
                        MessageBox.Show("Error finding GameUserSettings for: " + profilename);
                        Console.WriteLine("Errpr finding GameUserSettings for: " + profilename);


                    }

                    // Returning after either outcome means the message below is shown only when no
                    // usable string was selected.
                    return;
                }
            }

            MessageBox.Show("Please select a valid backup.");
            Console.WriteLine("Please select a valid backup");
        }
        /// <summary>
        /// Depth-first copy: the files of each folder first, then each subfolder recursively,
        /// creating destination folders as needed; with overwrite false, File.Copy throws on an
        /// existing target file.
        /// </summary>
        private void CopyDirectoryContents(string sourceDir, string destDir, bool overwrite = false)
        {
            if (!Directory.Exists(destDir))
            {
                Directory.CreateDirectory(destDir);
            }

            // Copy files
            string[] files = Directory.GetFiles(sourceDir);
            foreach (string file in files)
            {
                string fileName = Path.GetFileName(file);
                string destFile = Path.Combine(destDir, fileName);
                File.Copy(file, destFile, overwrite);
            }

            // Recursively copy subdirectories
            string[] subDirs = Directory.GetDirectories(sourceDir);
            foreach (string subDir in subDirs)
            {
                string dirName = Path.GetFileName(subDir);
                string destSubDir = Path.Combine(destDir, dirName);
                CopyDirectoryContents(subDir, destSubDir, overwrite);
            }
        }
    }
}
