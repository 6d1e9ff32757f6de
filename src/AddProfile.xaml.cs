/*
 * Creates a new profile entry from the typed name. The create handler loads profile.ini from the
 * application folder into the shared iniFile field and picks the first free serverNN key under
 * Profiles. It stores the name under that key, writes the whole file back, asks the main window to
 * rebuild itself and closes. The other handlers drag, minimise and close the window.
 */
using FentaTro.Resources;
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;

namespace FentaTro
{
    /// Interaction logic for AddProfile.xaml
    public partial class AddProfile : Window
    {
        /// <summary>
        /// Filled only by GetNextServerNumber; the create handler relies on it staying null when
        /// that read failed.
        /// </summary>
        public FentaTro.Resources.IniFile iniFile;

        // A reference to our MainWindow class
        public MainWindow mainWindow;

        public AddProfile(MainWindow main)
        {
            InitializeComponent();
            mainWindow = main;
        }

        private void Drag_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is down, so the drag starts only on a real
            // left press.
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

        // Handling The Text Box Inputs, Setting Up and Creating New Profile!
        private void CreateNewProfileButton_Click(object sender, RoutedEventArgs e)
        {
            string profileName = profileNameInputTextBox.Text;

            // File Pathing
            string finalProfilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini");

            int nextServerNumber = GetNextServerNumber(finalProfilePath);

            // D2 pads to at least two digits: 1 gives server01, 12 gives server12, and 100 gives
            // server100.
            string key = $"server{nextServerNumber:D2}";

            // If reading profile.ini failed, the error was shown and iniFile is still null, so
            // nothing is saved.
            if (iniFile == null)
                return;
            iniFile.SetValue("Profiles", key, profileName);
            // Writes the whole in-memory file back over profile.ini; a write error is only shown,
            // so the success message below still appears.
            SaveIniFile(finalProfilePath);

            MessageBox.Show("Profile : " + profileName + " Created!");

            if (mainWindow != null)
            {
                // Lets the main window reload so the new profile shows there.
                mainWindow.InitializeMainWindow();
            }

            Close();
        }

        private int GetNextServerNumber(string iniFilePath)
        {
            int nextServerNumber = 1;

            // Initialize your IniFile object
            try
            {
                iniFile = new Resources.IniFile(File.ReadAllText(iniFilePath));
                // Stops at the first missing key, so numbering fills gaps: with server01 and
                // server03 present it returns 2. If the read throws, the number stays 1.
                while (iniFile.GetValue("Profiles", $"server{nextServerNumber:D2}") != null)
                {
                    nextServerNumber++;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error reading INI file: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Console.WriteLine("Error Reading Ini File: " + ex.Message);
            }

            return nextServerNumber;
        }

        private void SaveIniFile(string iniFilePath)
        {
            try
            {
                File.WriteAllText(iniFilePath, iniFile.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error saving INI file: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Console.WriteLine("Error Saving ini File: " + ex.Message);
            }
        }

    }
}
