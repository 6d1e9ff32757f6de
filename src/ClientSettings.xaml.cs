/*
 * Shows and edits the settings kept in profile.ini beside the executable, reading and writing them
 * through IniFile. The constructor builds the controls, then loadprofileSettings copies each
 * stored value into its text box or check box, turning flags into booleans with the ToBoolean
 * extension. saveClientSettings goes the other way: it rereads the current file, overwrites the
 * keys tied to these controls with their present values, and writes the whole text back. Because
 * it starts from the existing file, keys this window does not show are kept. A value round-trips
 * only when load and save use the same section and key.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using FentaTro.Resources;

namespace FentaTro
{
    public partial class ClientSettings : Window
    {
        public ClientSettings()
        {
            // InitializeComponent has to run first, because loading writes into the controls it
            // creates.
            InitializeComponent();
            loadprofileSettings();
        }

        private void Drag_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is held down, so the drag starts only in
            // that state.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Only a rectangle starts a drag, and the window comes from that rectangle rather
                // than from this, so the drag moves whichever window holds it.
                if (sender is System.Windows.Shapes.Rectangle rect)
                {
                    var window = Window.GetWindow(rect);
                    Console.WriteLine("Rectangle MouseLeftButtonDown - Window: " + (window != null ? window.ToString() : "null"));
                    if (window != null)
                        window.DragMove();
                    else
                        Console.WriteLine("Window is null");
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

        // Function to load current settings from file
        public void loadprofileSettings()
        {
            // The path is built from the application's base directory, not the working directory,
            // so the same file is used wherever the program is started from.
            var filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini");  
            // When the file is absent, nothing is read and every control keeps the value its
            // markup gave it.
            if (File.Exists(filePath))
            {
                var iniFile = new IniFile(File.ReadAllText(filePath));
                // The box shows this value only until the AUTORESTART key of the same name is
                // assigned further down. Save writes the box only to AUTORESTART, so that later
                // key is the one that round-trips.
                TimeToRestartTextBox.Text = iniFile.GetValue("ClientSettings", "TimeToRestart");
                gracePeriodTextBox.Text = iniFile.GetValue("ClientSettings", "gracePeriod");
                Message01.Text = iniFile.GetValue("ClientSettings", "sdMessage01");
                Message02.Text = iniFile.GetValue("ClientSettings", "sdMessage02");
                Message03.Text = iniFile.GetValue("ClientSettings", "sdMessage03");
                MessageSave.Text = iniFile.GetValue("ClientSettings", "sdMessageSave");
                MessageCancel.Text = iniFile.GetValue("ClientSettings", "sdMessagecancel");
                DiscordToken.Text = iniFile.GetValue("DiscordSettings", "DiscordToken");
                yourPublicIP.Text = iniFile.GetValue("DiscordSettings", "PublicIP");
                RoleID.Text = iniFile.GetValue("DiscordSettings", "RoleID");
                CommandPrefix.Text = iniFile.GetValue("DiscordSettings", "CommandPrefix");
                AllProfileAlias.Text = iniFile.GetValue("DiscordSettings", "AllProfileAlias");

                // ToBoolean gives true only for text that bool.TryParse reads as true, in any
                // letter case. For example "true" or "TRUE" checks the box, while "1", "yes" or
                // any other text leaves it unchecked.
                runAsAdminCheckBox.IsChecked = iniFile.GetValue("ClientSettings", "runAsAdmin").ToBoolean();
                AutosunCheckBox.IsChecked = iniFile.GetValue("AUTORESTART", "sun").ToBoolean();
                AutomonCheckBox.IsChecked = iniFile.GetValue("AUTORESTART", "mon").ToBoolean();
                AutotueCheckBox.IsChecked = iniFile.GetValue("AUTORESTART", "tue").ToBoolean();
                AutowedCheckBox.IsChecked = iniFile.GetValue("AUTORESTART", "wed").ToBoolean();
                AutothuCheckBox.IsChecked = iniFile.GetValue("AUTORESTART", "thu").ToBoolean();
                AutofriCheckBox.IsChecked = iniFile.GetValue("AUTORESTART", "fri").ToBoolean();
                AutosatCheckBox.IsChecked = iniFile.GetValue("AUTORESTART", "sat").ToBoolean();
                PerformUpdateOnStart.IsChecked = iniFile.GetValue("AUTORESTART", "autoUpdateEnabled").ToBoolean();
                enableAutoRestartCheckBox.IsChecked = iniFile.GetValue("AUTORESTART", "isAutoEnabled").ToBoolean();
                TimeToRestartTextBox.Text = iniFile.GetValue("AUTORESTART", "TimeToRestart");
                sunCheckBox.IsChecked = iniFile.GetValue("BACKUP", "sun").ToBoolean();
                monCheckBox.IsChecked = iniFile.GetValue("BACKUP", "mon").ToBoolean();
                tueCheckBox.IsChecked = iniFile.GetValue("BACKUP", "tue").ToBoolean();
                wedCheckBox.IsChecked = iniFile.GetValue("BACKUP", "wed").ToBoolean();
                thuCheckBox.IsChecked = iniFile.GetValue("BACKUP", "thu").ToBoolean();
                friCheckBox.IsChecked = iniFile.GetValue("BACKUP", "fri").ToBoolean();
                satCheckBox.IsChecked = iniFile.GetValue("BACKUP", "sat").ToBoolean();
                isAutoEnabledCheckBox.IsChecked = iniFile.GetValue("BACKUP", "isAutoEnabled").ToBoolean();
                // The backup interval uses the key name TimeToRestart in the BACKUP section, which
                // is kept apart from the restart time of the same name under AUTORESTART.
                backupInterval.Text = iniFile.GetValue("BACKUP", "TimeToRestart");
                CheckOnlinePlayerCheckBox.IsChecked = iniFile.GetValue("ClientSettings", "CheckOnlinePlayer").ToBoolean();
                SendMessageToClientCheckBox.IsChecked = iniFile.GetValue("ClientSettings", "SendMessageToClient").ToBoolean();
            }
        }

        // Save current settings to file
        public void saveClientSettings(object sender, RoutedEventArgs e)
        {
            // This path is built the same way as in loadprofileSettings, so save writes to the
            // file that load reads.
            var filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini");
            // Save reads the existing file first and only overwrites the keys set below, so keys
            // this window does not show survive; without the file it starts from an empty one.
            var iniFile = new IniFile(File.Exists(filePath) ? File.ReadAllText(filePath) : "");
            
            // IsChecked is a nullable bool, so comparing it with true turns the indeterminate
            // state into false. ToString gives "True" or "False", and lowering it stores "true" or
            // "false", which ToBoolean reads back.
            iniFile.SetValue("ClientSettings", "runAsAdmin", (runAsAdminCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("BACKUP", "sun", (sunCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("BACKUP", "mon", (monCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("BACKUP", "tue", (tueCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("BACKUP", "wed", (wedCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("BACKUP", "thu", (thuCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("BACKUP", "fri", (friCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("BACKUP", "sat", (satCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("BACKUP", "isAutoEnabled", (isAutoEnabledCheckBox.IsChecked == true).ToString().ToLower());
            // Text boxes are stored exactly as typed, with no checking, so an empty or non-numeric
            // interval box is saved as it is.
            iniFile.SetValue("BACKUP", "TimeToRestart", backupInterval.Text);
            iniFile.SetValue("AUTORESTART", "isAutoEnabled", (enableAutoRestartCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("AUTORESTART", "sun", (AutosunCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("AUTORESTART", "mon", (AutomonCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("AUTORESTART", "tue", (AutotueCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("AUTORESTART", "wed", (AutowedCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("AUTORESTART", "thu", (AutothuCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("AUTORESTART", "fri", (AutofriCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("AUTORESTART", "sat", (AutosatCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("AUTORESTART", "autoUpdateEnabled", (PerformUpdateOnStart.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("AUTORESTART", "TimeToRestart", TimeToRestartTextBox.Text);
            iniFile.SetValue("ClientSettings", "CheckOnlinePlayer", (CheckOnlinePlayerCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("ClientSettings", "SendMessageToClient", (SendMessageToClientCheckBox.IsChecked == true).ToString().ToLower());
            iniFile.SetValue("ClientSettings", "gracePeriod", gracePeriodTextBox.Text);
            iniFile.SetValue("ClientSettings", "sdMessage01", Message01.Text);
            iniFile.SetValue("ClientSettings", "sdMessage02", Message02.Text);
            iniFile.SetValue("ClientSettings", "sdMessage03", Message03.Text);
            iniFile.SetValue("ClientSettings", "sdMessageSave", MessageSave.Text);
            iniFile.SetValue("ClientSettings", "sdMessagecancel", MessageCancel.Text);
            // The Discord values go into their own section, and load reads them back from the same
            // keys.
            iniFile.SetValue("DiscordSettings", "DiscordToken", DiscordToken.Text);
            iniFile.SetValue("DiscordSettings", "RoleID", RoleID.Text);
            iniFile.SetValue("DiscordSettings", "CommandPrefix", CommandPrefix.Text);
            iniFile.SetValue("DiscordSettings", "AllProfileAlias", AllProfileAlias.Text);
            iniFile.SetValue("DiscordSettings", "PublicIP", yourPublicIP.Text); 
            // The file is replaced in one call with the full rebuilt text. If writing throws, the
            // exception leaves the handler and the confirmation below never shows.
            File.WriteAllText(filePath, iniFile.ToString());

            // The confirmation goes to a dialog and to the console, and the console only exists
            // when the program was started with /console.
            MessageBox.Show("Changes To Client Settings Made Successfully!");
            Console.WriteLine("Changes to client settings made successfully!");
        }
    }
}
