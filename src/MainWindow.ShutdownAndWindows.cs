using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.IO;
using File = System.IO.File;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using FentaTro.Resources;
using Newtonsoft.Json;
using System.Net.Http;
using System.ComponentModel.Design.Serialization;
using System.Windows.Resources;
using System.Security.Policy;
using FentaTro.libs.windows;
using FentaTro.RCON;
using System.Windows.Threading;




namespace FentaTro
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Graceful shutdown sequence: grace-period notice, then three warnings, a save notice,
        /// saveworld and DoExit, each sent over RCON to the local server. Returns without sending
        /// anything when profile.ini is missing or the RCON port box is not an integer.
        /// </summary>
        private async Task ShutdownServerTask()
        {


            string profilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini");
            if (!File.Exists(profilePath))
            {
                return;
            }
            // The ini text is read into the iniFile field, so other code using iniFile sees this
            // fresh copy after the method runs.
            iniFile = new Resources.IniFile(File.ReadAllText(profilePath));
            string rconIp = "127.0.0.1";
            int rconPort;
            if (!int.TryParse(RCONPortTextBox.Text, out rconPort))
            {
                return;
            }
            string rconAdminPassword = adminpassTextBox.Text;
            // The download directory box is passed on as the path used by ExecuteRconCommandAsync.
            string userRootDirectory = txtDownloadDirectory.Text;

            // Check if profilePath exists before reading its content
            if (File.Exists(profilePath))
            {
                // Each setting is used as raw command text after the connection arguments; the
                // gracePeriod value is sent as a message, not used as a delay length.
                string gracePeriod = iniFile.GetValue("ClientSettings", "gracePeriod");
                string sdMessage01 = iniFile.GetValue("ClientSettings", "sdMessage01");
                string sdMessage02 = iniFile.GetValue("ClientSettings", "sdMessage02");
                string sdMessage03 = iniFile.GetValue("ClientSettings", "sdMessage03");
                string sdMessageSave = iniFile.GetValue("ClientSettings", "sdMessageSave");
                string sdMessagecancel = iniFile.GetValue("ClientSettings", "sdMessagecancel");
                string sdMessageCommand = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{rconAdminPassword} {gracePeriod}";
                string sdMessage01Command = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{rconAdminPassword} {sdMessage01}";
                string sdMessage02Command = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{rconAdminPassword} {sdMessage02}";
                string sdMessage03Command = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{rconAdminPassword} {sdMessage03}";
                string sdMessageSaveCommand = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{rconAdminPassword} {sdMessageSave}";
                string sdMessagecancelCommand = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{rconAdminPassword} {sdMessagecancel}";
                string commandSaveWorld = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{rconAdminPassword} saveworld";
                string quitCommand = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{rconAdminPassword} DoExit";

                // Execute the command and handle the response
                try
                {
                    await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessageCommand);

                    // Check if the cancellation was requested before proceeding
                    if (isCancellationRequested)
                    {
                        // If cancellation requested, execute sdMessagecancelCommand and reset the flag
                        await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessagecancelCommand);
                        // The flag is cleared after the cancel message is sent so the next
                        // shutdown run does not abort straight away.
                        isCancellationRequested = false;
                        return;
                    }
                    // Add a delay before the next iteration, checking for cancellation during the delay
                    Task delayTask = DelayAndCheckAsyncFive();
                    // The one-minute delay task is not cancellable; instead the loop polls
                    // isCancellationRequested once a second, so a cancel takes effect within about
                    // a second rather than after the full minute.
                    while (!delayTask.IsCompleted)
                    {
                        if (isCancellationRequested)
                        {
                            // If cancellation requested during the delay, execute sdMessagecancelCommand and reset the flag
                            await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessagecancelCommand);
                            isCancellationRequested = false;
                            return; // Exit the loop if cancellation is requested during the delay
                        }
                        await Task.Delay(TimeSpan.FromSeconds(1)); // Check for cancellation every second
                    }
                    await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessage01Command);
                    Task delayTaskCommand2 = DelayAndCheckAsyncFive();
                    while (!delayTaskCommand2.IsCompleted)
                    {
                        if (isCancellationRequested)
                        {
                            // If cancellation requested during the delay, execute sdMessagecancelCommand and reset the flag
                            await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessagecancelCommand);
                            isCancellationRequested = false;
                            return; // Exit the loop if cancellation is requested during the delay
                        }
                        await Task.Delay(TimeSpan.FromSeconds(1)); // Check for cancellation every second
                    }
                    await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessage02Command);
                    Task delayTaskCommand3 = DelayAndCheckAsyncFour();
                    while (!delayTaskCommand3.IsCompleted)
                    {
                        if (isCancellationRequested)
                        {
                            // If cancellation requested during the delay, execute sdMessagecancelCommand and reset the flag
                            await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessagecancelCommand);
                            isCancellationRequested = false;
                            return; // Exit the loop if cancellation is requested during the delay
                        }
                        await Task.Delay(TimeSpan.FromSeconds(1)); // Check for cancellation every second
                    }
                    await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessage03Command);
                    Task delayTaskCommand4 = DelayAndCheckAsyncOne();
                    while (!delayTaskCommand4.IsCompleted)
                    {
                        if (isCancellationRequested)
                        {
                            // If cancellation requested during the delay, execute sdMessagecancelCommand and reset the flag
                            await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessagecancelCommand);
                            isCancellationRequested = false;
                            return; // Exit the loop if cancellation is requested during the delay
                        }
                        await Task.Delay(TimeSpan.FromSeconds(1)); // Check for cancellation every second
                    }
                    await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessageSaveCommand);
                    // Unlike the warning waits, this ten-second pause is not polled, so a cancel
                    // pressed during it is only acted on once it ends.
                    await Task.Delay(TimeSpan.FromSeconds(10));
                    // Check if the cancellation was requested before proceeding
                    if (isCancellationRequested)
                    {
                        // If cancellation requested, execute sdMessagecancelCommand and reset the flag
                        await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessagecancelCommand);
                        isCancellationRequested = false;
                        return;
                    }
                    // Cancellation is still checked after saveworld so the server can be left
                    // running with its world saved; once DoExit is sent there is no later check.
                    await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, commandSaveWorld);
                    // Check if the cancellation was requested before proceeding
                    if (isCancellationRequested)
                    {
                        // If cancellation requested, execute sdMessagecancelCommand and reset the flag
                        await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, sdMessagecancelCommand);
                        isCancellationRequested = false;
                        return;
                    }
                    await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, quitCommand);

                }
                catch (Exception exp)
                {
                    // Any failure from an RCON call ends the sequence at that step, and the error
                    // goes only to the console, not to the window.
                    System.Console.WriteLine("Error" + exp.Message);
                }




            }
        }

        /// <summary>
        /// The Five, Four and One variants all wait exactly one minute, so the warning steps are
        /// spaced one minute apart regardless of the names; with the final ten-second pause, a full
        /// run takes about four minutes and ten seconds.
        /// </summary>
        private async Task DelayAndCheckAsyncFive()
        {
            await Task.Delay(TimeSpan.FromMinutes(1));

        }
        private async Task DelayAndCheckAsyncFour()
        {
            await Task.Delay(TimeSpan.FromMinutes(1));

        }
        private async Task DelayAndCheckAsyncOne()
        {
            await Task.Delay(TimeSpan.FromMinutes(1));

        }
        /// <summary>
        /// Sends DoExit immediately with no warnings; the timed sequence lives in
        /// ShutdownServerTask.
        /// </summary>
        private async void StopServerButtonClick(object sender, RoutedEventArgs e)
        {
            bool rconIsEnabled = RCONEnabledCheckBox.IsChecked == true;
            string rconIp = "127.0.0.1";
            int rconPort;
            if (!int.TryParse(RCONPortTextBox.Text, out rconPort))
            {
                // Handle the case where RCON Port is not a valid integer
                serverStatusBox.Text = "Invalid RCON Port. Please enter a valid numeric value.";
                return;
            }
            string rconAdminPassword = adminpassTextBox.Text;
            string userRootDirectory = txtDownloadDirectory.Text;

            // Nothing happens, and no message is shown, when the password or path box is empty.
            if (!string.IsNullOrEmpty(rconIp) && !string.IsNullOrEmpty(rconAdminPassword) && !string.IsNullOrEmpty(userRootDirectory))
            {
                string stopCommand = $"servercommand rconIp:{rconIp} rconPort:{rconPort} rconAdminPassword:{rconAdminPassword} DoExit";
                if (rconIsEnabled)
                {
                    // Execute the command and handle the response
                    try
                    {
                        string commandResponse = await ExecuteRconCommandAsync(userRootDirectory, rconIp, rconPort, rconAdminPassword, stopCommand);

                        // Update the output control with the stop command and its response
                        serverStatusBox.Text = $"Stop button clicked. Command: {stopCommand}\nResponse: {commandResponse}";
                    }
                    catch (Exception exp)
                    {
                        System.Console.WriteLine("Error: " + exp.Message);
                        serverStatusBox.Text = "Error : " + exp.Message;
                    }

                }
                else
                {
                    // Without RCON the server is stopped through ShutdownServerButtonClick, and
                    // the user is told it was a forced shutdown.
                    ShutdownServerButtonClick();
                    System.Windows.MessageBox.Show("Rcon Was Not Enabled, Server Forced Shutdown.\nPlease Enable RCON for Gracefull shutdowns!");
                }
            }

        }

        /// <summary>
        /// Runs the command line through cmd /c and blocks the calling thread until the process
        /// exits.
        /// </summary>
        private void ExecuteCommand(string mcrconCommand, System.Windows.Forms.TextBox outputTextBox)
        {
            try
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo
                {
                    FileName = "cmd.exe",
                    Arguments = "/c " + mcrconCommand,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                };

                Process process = new Process { StartInfo = processStartInfo };
                // Each output line replaces the box's text rather than appending, so only the last
                // line received stays visible; Dispatcher.Invoke is needed because these events
                // arrive on background threads.
                // The null line that marks the end of each stream is skipped.
                process.OutputDataReceived += (sender, args) => { if (args.Data != null) System.Windows.Application.Current.Dispatcher.Invoke(() => outputTextBox.Text = args.Data + "\n"); };
                process.ErrorDataReceived += (sender, args) => { if (args.Data != null) System.Windows.Application.Current.Dispatcher.Invoke(() => outputTextBox.Text = "Error: " + args.Data + "\n"); };

                // Output reading must start after Start and before WaitForExit, or the redirected
                // streams are never read.
                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();

                // Wait for the process to exit
                process.WaitForExit();
                process.Dispose();
            }
            catch (Exception ex)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() => outputTextBox.Text = "Error executing command: " + ex.Message + "\n");
            }
        }

        private void openRconButtonClick(object sender, RoutedEventArgs e)
        {
            RconWindow rconWindow = new RconWindow();
            rconWindow.ShowDialog();
        }

        

        private void OpenSaveRecoveryClick(object sender, RoutedEventArgs e)
        {
            BackupWindows backupWindow = new BackupWindows();
            backupWindow.ShowDialog();
        }

        private void openServerMonitorClick(object sender, RoutedEventArgs e)
        {
            ServerMonitor serverMonitorWindow = new ServerMonitor();
            serverMonitorWindow.ShowDialog();
        }

        private void OpenIniLocationClick(object sender, RoutedEventArgs e)
        {
            // Assuming profileNameTextBox is the TextBox containing the folder name
            string folderPath = Path.Combine(new[] { AppDomain.CurrentDomain.BaseDirectory, "profiles", profileNameTextBox.Text, "ShooterGame", "Saved", "Config", "WindowsServer" });

            // Check if the constructed folder path exists
            if (Directory.Exists(folderPath))
            {
                // Open the folder using the explorer.exe command
                Process.Start("explorer.exe", folderPath);
            }
            else
            {
                System.Windows.MessageBox.Show("Folder Location Does Not Exist");
                System.Console.WriteLine("Folder Location Does Not Exist!");
            }
        }

        private void loadItems()
        {
            jsonFile = new JsonFile();
            string jsonFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "itemID.json");
            try
            {
                // The result of GetAllItems is discarded; any error while loading itemID.json is
                // shown in a message box and the item list is left as loaded so far.
                jsonFile.LoadConfig(jsonFilePath).GetAllItems();
            }
            catch (Exception exp)
            {
                System.Windows.MessageBox.Show("Error loading items: " + exp.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                System.Console.WriteLine("Error Loading items: " + exp.Message);
            }
        }

        private void ImportButton_Click(object sender, RoutedEventArgs e)
        {
            Importer importerWindow = new Importer();
            importerWindow.ShowDialog();
        }
    }
}
