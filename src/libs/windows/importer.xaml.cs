/*
 * Imports an existing server folder as a new profile. The user picks a source folder and enters a
 * name; the tree is then copied into profiles\<name> under the application folder, and a new
 * serverNN entry holding that name is written to the Profiles section of profile.ini.
 * GetNextServerNumber parses the ini into iniFile, and SaveProfileToIniFile then sets the key and
 * writes the file back, so the read must happen before the write. A failed read leaves iniFile as
 * it was, and if it is still null the import stops before copying. No step awaits real work, so
 * the copy runs on the UI thread and the window stops responding until it finishes.
 */
using FentaTro.Resources;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Microsoft.Win32;


using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using static System.Net.Mime.MediaTypeNames;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;


namespace FentaTro.libs.windows
{
    /// <summary>
    /// Interaction logic for Importer.xaml
    /// </summary>
    public partial class Importer : Window
    {
        /// <summary>
        /// Null until the first successful read; reloaded from profile.ini on each import and
        /// written back by SaveIniFile.
        /// </summary>
        private Resources.IniFile iniFile;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.ResizeMode = ResizeMode.NoResize;
            // Only the last assignment takes effect, leaving the window minimizable but not
            // resizable.
            this.ResizeMode = ResizeMode.CanMinimize;
        }
        public Importer()
        {
            InitializeComponent();
            MessageBox.Show("WARNING: Importer is still in beta");
            Console.WriteLine("WARNING: imported is still in beta");
        }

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

        private void OpenFolderDialogButton_Click(object sender, RoutedEventArgs e)
        {
            using (var folderBrowserDialog = new FolderBrowserDialog())
            {
                // The dialog opens at the drive root, and the chosen path is copied to
                // SelectedFolderPath only when the user confirms with OK.
                folderBrowserDialog.SelectedPath = @"C:\"; // Set the initial directory to root

                if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SelectedFolderPath.Text = folderBrowserDialog.SelectedPath;
                }
            }
        }

        private void ImportButtonClick(object sender, RoutedEventArgs e)
        {
            // Called without await; since nothing inside truly yields, all of the import still
            // finishes before this handler returns.
            ImportButtonClickAsync();
        }

        private async void ImportButtonClickAsync()
        {
            string newProfileName = newProfileNameTextBox.Text;
            // An empty name would give the profiles folder itself as the target.
            if (string.IsNullOrWhiteSpace(newProfileName))
            {
                MessageBox.Show("Please enter a new profile name.");
                return;
            }
            // For the name "Island", the target is <application folder>\profiles\Island.
            string CopyToLocation = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profiles", newProfileName);
            // The folder is created before the ini is updated or checked, so it stays behind even
            // if the import stops below.
            await ValidateAndCreateDirectory(CopyToLocation);
           SaveProfileToIniFile(newProfileName);
            // A failed read of profile.ini was already shown, and nothing is copied.
            if (iniFile == null)
                return;
            MessageBox.Show("Now Tranfering Data Please Be patient \n\nThis Process Could Take a While Please Press OK to Continue\n\nASAM May Freeze/Not Respond During Import Please Let the Transfer Complete you will Receive a Message Upon Completion!");
            Console.WriteLine("Now Tranfering Data Please Be patient \n\nThis Process Could Take a While Please Press OK to Continue\n\nASAM May Freeze/Not Respond During Import Please Let the Transfer Complete you will Receive a Message Upon Completion!");

            // CopyFolder reports its own errors, so the completion message below still appears
            // after a failed copy.
            CopyFolder(SelectedFolderPath.Text,CopyToLocation);
            MessageBox.Show("Import Completed\nPlease Restart The Launcher to show imported Profiles!");
        }

        /// <summary>
        /// Contains no await, so it completes synchronously and the caller's await continues at
        /// once.
        /// </summary>
        private async Task ValidateAndCreateDirectory(string directoryPath)
        {
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
        }

        /// <summary>
        /// Copies each folder's files, overwriting existing ones, then recurses into subfolders.
        /// Each call has its own catch, so a failure inside one subfolder shows a message while its
        /// remaining siblings are still copied; a failure among a folder's files skips that
        /// folder's remaining files and its subfolders.
        /// </summary>
        private async void CopyFolder(string sourceFolder, string destinationFolder)
        {
            try
            {
                if (!Directory.Exists(destinationFolder))
                {
                    Directory.CreateDirectory(destinationFolder);
                }

                foreach (string filePath in Directory.GetFiles(sourceFolder))
                {
                    string fileName = Path.GetFileName(filePath);
                    string destinationFilePath = Path.Combine(destinationFolder, fileName);
                    File.Copy(filePath, destinationFilePath, true);
                }


                foreach (string subfolderPath in Directory.GetDirectories(sourceFolder))
                {
                    CopyFolder(subfolderPath, Path.Combine(destinationFolder, Path.GetFileName(subfolderPath)));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Console.WriteLine("An Error Occured: "+ex.Message);
            }
        }


        private void SaveProfileToIniFile(string profileName)
        {
            string iniFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini");

            // The number is found before the null check because GetNextServerNumber is what loads
            // iniFile.
            int nextServerNumber = GetNextServerNumber(iniFilePath);

            // D2 pads to at least two digits: 1 gives "server01", 12 gives "server12" and 100
            // gives "server100".
            string newKey = $"server{nextServerNumber:D2}";

            if (iniFile == null)
                return;
            iniFile.SetValue("Profiles", newKey, profileName);

            // Save back to the ini file
            SaveIniFile(iniFilePath);
        }

        /// <summary>
        /// Probes server01, server02 and onward in order and returns the first number without a
        /// value, so with server01 and server03 present it returns 2 and fills the gap; if the file
        /// cannot be read, it returns 1 and leaves iniFile unchanged.
        /// </summary>
        private int GetNextServerNumber(string iniFilePath)
        {
            int nextServerNumber = 1; // Default to 1 if no server entries exist

            try
            {
                iniFile = new Resources.IniFile(File.ReadAllText(iniFilePath));

                // Loop through to find the next available server number
                while (iniFile.GetValue("Profiles", $"server{nextServerNumber:D2}") != null)
                {
                    nextServerNumber++;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error reading INI file: {ex.Message}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Console.WriteLine("Error reading ini file: " + ex.Message);
            }

            return nextServerNumber;
        }

        private void SaveIniFile(string iniFilePath)
        {
            try
            {
                // Replaces the whole file with the text of iniFile.ToString().
                File.WriteAllText(iniFilePath, iniFile.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error saving INI file: {ex.Message}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Console.WriteLine("Error Saving ini file" + ex.Message);
            }
        }
    }
}
