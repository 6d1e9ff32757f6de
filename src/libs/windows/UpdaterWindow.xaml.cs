/*
 * Window that shows the installed version next to the latest published version and can launch a
 * separate updater. The constructor reads ProfileSettings/version from profile.ini and downloads
 * the latest version text synchronously, so the window is not ready until both finish. Any failure
 * there appears in a message box. Dragging a rectangle moves the window, and the buttons close it,
 * minimize it or start UpdaterApp.exe.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;
using FentaTro.Resources;

namespace FentaTro.libs.windows
{
    public partial class UpdaterWindow : Window
    {
        public UpdaterWindow()
        {
            InitializeComponent();
            try
            {
                loadProfileIni();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error loading version information: " + ex.Message);
            }
        }

        /// <summary>
        /// DragMove is only valid while the left button is held, which is why the state is checked.
        /// Senders other than a Rectangle are ignored.
        /// </summary>
        private void Drag_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var rectangle = sender as System.Windows.Shapes.Rectangle;
                if (rectangle != null)
                {
                    var window = Window.GetWindow(rectangle);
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

        private void loadProfileIni()
        {
            var App_root = AppDomain.CurrentDomain.BaseDirectory;
            var profileIniPath = System.IO.Path.Combine(App_root, $"profile.ini");
            // ReadAllText throws if profile.ini is missing. The constructor catches that and shows
            // the message.
            var iniFile = new IniFile(System.IO.File.ReadAllText(profileIniPath));
            currentVersiontextBox.Text = iniFile.GetValue("ProfileSettings", "version");
            string url = "http://updates.example/Servers/ASAM/version.txt";

            using (WebClient client = new WebClient())
            {
                // The downloaded text is shown exactly as received, including any trailing
                // newline.
                latestVersiontextBox.Text = client.DownloadString(url);
            }
        }

        private void updateNowButtonClick(object sender, RoutedEventArgs e)
        {
            string exePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdaterApp.exe");
            // Without UpdaterApp.exe in the base directory, the click does nothing.
            if (System.IO.File.Exists(exePath))
            {
                try
                {
                    Process.Start(exePath);
                }
                catch (Exception exception)
                {
                    MessageBox.Show("Error" + exception.Message);
                    Console.WriteLine("Error" + exception.Message);
                }
            }
        }
    }
}
