using System;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using DSharpPlus.Entities;
using Application = System.Windows.Application;
using Window = System.Windows.Window;

namespace FentaTro.RCON
{
    public partial class RconWindow : Window
    {
       
        /// <summary>
        /// mcrcon.exe is expected under mcRconDL beside the executable; every command is sent by
        /// starting it as a child process.
        /// </summary>
        private string mcrconPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mcRconDL", "mcrcon.exe");
        // Create an instance of the IniFile class
        private Resources.IniFile iniFile;
        /// <summary>
        /// All commands go to the local machine; only port and password change per profile.
        /// </summary>
        public string ipAddress = "127.0.0.1";
        public int port;
        public string password;

        public ObservableCollection<string> ArkServers { get; set; }

        /// <summary>
        /// Reads profile.ini at construction, so a missing file makes the window fail to open.
        /// </summary>
        public RconWindow()
        {
            InitializeComponent();

            // Initialize the ArkServers collection
            ArkServers = new ObservableCollection<string>();
            ProfileComboBox.ItemsSource = ArkServers;

            string iniFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini");
            string iniFileContents = File.ReadAllText(iniFilePath);

            iniFile = new Resources.IniFile(iniFileContents);

            // Get profile information
            RetrieveProfileInformation();
        }

        // Dragging the window
        private void Drag_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (sender is System.Windows.Shapes.Rectangle rectangle)
                {
                    // Get the window associated with the Rectangle
                    Window window = System.Windows.Window.GetWindow(rectangle);

                    // Move the window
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

        // Close button event handler
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        // Minimize button event handler
        private void btnMin_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }


        /// <summary>
        /// Keeps lines starting with "server" and takes the text after the first '='; a matching
        /// line with no '=' throws IndexOutOfRangeException, and text after a second '=' is
        /// dropped.
        /// </summary>
        private void ParseProfiles(string profileIni)
        {
            // Clear the existing contents of the ArkServers collection
            ArkServers.Clear();

            // Split the profileIni string into lines
            string[] lines = profileIni.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);

            // Trim each line and keep only "server" profiles
            var trimmedLines = lines
                .Select(line => line.Trim())
                .Where(line => line.StartsWith("server", StringComparison.OrdinalIgnoreCase) && line.Contains("="));

            // Split each "server" profile into key-value pairs and extract the values
            var serverValues = trimmedLines
                .Select(line => line.Split('=')[1]);

            // Add the extracted values to the ArkServers collection
            foreach (var serverValue in serverValues)
            {
                ArkServers.Add(serverValue);
            }
        }

        private void UpdateServerCountLabel(string profileIni)
        {
            // Get the server count from the parsed data
            int serverCount = GetServerCount(profileIni);

            MessageBox.Show($"Number of servers in profiles: {serverCount}");
            Console.WriteLine($"Number of servers in profiles: {serverCount}");
        }

        /// <summary>
        /// Counts the same lines ParseProfiles would keep, including those lacking an '='.
        /// </summary>
        private int GetServerCount(string profileIni)
        {
            // Split the profileIni string into lines
            string[] lines = profileIni.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);

            // Trim each line and keep only "server" profiles
            var trimmedLines = lines
                .Select(line => line.Trim())
                .Where(line => line.StartsWith("server", StringComparison.OrdinalIgnoreCase));

            // Count the number of "server" profiles
            int serverCount = trimmedLines.Count();

            return serverCount;
        }

        /// <summary>
        /// Appends without clearing, so calling it again duplicates every entry.
        /// </summary>
        public void RetrieveProfileInformation()
        {
           

            if (iniFile._sections.TryGetValue("Profiles", out var profilesSection))
            {
                foreach (var profile in profilesSection)
                {
                    string serverProfile = profile.Value;

                    ArkServers.Add(serverProfile);

                }

            }
            
        }

        /// <summary>
        /// Selecting a Server
        /// </summary>
        private async void selectRconServer_Click(object sender, RoutedEventArgs e)
        {
            await getIniFileValues();
        }

        /// <summary>
        /// Fills port and password from the selected profile's GameUserSettings.ini; until this
        /// succeeds, commands go out with port 0 and a null password.
        /// </summary>
        private async Task getIniFileValues()
        {
            try
            {
                // Check if an item is selected in the ProfileComboBox
                if (ProfileComboBox.SelectedItem is string selectedProfile)
                {
                    // Now you can use the selectedProfile value (name) as needed
                    Console.WriteLine($"Profile that was selected: {selectedProfile}");

                    // Get the base directory of the project
                    string projectDirectory = AppDomain.CurrentDomain.BaseDirectory;

                    // Specify the relative paths to the ShooterGame folder and GameUserSettings.ini file
                    string gusIniPath = Path.Combine(projectDirectory, "profiles", selectedProfile, "ShooterGame", "Saved", "Config", "WindowsServer", "GameUserSettings.ini");

                    // Check if the file exists
                    if (File.Exists(gusIniPath))
                    {
                        // Read the contents of the .ini file
                        string iniContent = File.ReadAllText(gusIniPath);

                        // Create an instance of the IniFile class
                        Resources.IniFile iniFile = new Resources.IniFile(iniContent);

                        // Read the RCON port and admin password from the .ini file
                        int GUSPort = int.Parse(iniFile.GetValue("ServerSettings", "RCONPort"));
                       string GUSPassword = iniFile.GetValue("ServerSettings", "ServerAdminPassword");

                        Console.WriteLine($"Port: {GUSPort}");

                        // Assign values to the variables
                        this.port = GUSPort;
                        this.password = GUSPassword;

                    }
                }
                else
                {
                    // No item is selected in the ProfileComboBox
                    MessageBox.Show("Error: GameUserSettings.ini File does not Exist");
                    Console.WriteLine("Error: GameUserSettings.ini File does not Exist");
                }
            }
            catch (Exception ex) 
            { 
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Reloads the profile settings first so the command uses the current selection.
        /// </summary>
        private async void ButtonSendCommand_Click(object sender, RoutedEventArgs e)
        {

            await getIniFileValues();

            // Get the RCON command from the textbox
            string command = commandInputTextBox.Text;

            // Call ExecuteRconCommandAsync and get the response
            string response = await ExecuteRconCommandAsync(mcrconPath, ipAddress, port, password, command);

            // Display the response in the textbox
            CommandResponseTextBox.Text += $"Command: {command}\nResponse: {response}\n\n";
            Console.WriteLine($"Command: {command}\nResponse: {response}\n\n");

            // Scroll to the end of the textbox
            CommandResponseTextBox.ScrollToEnd();
        }

        public const string RCON_COMMAND_LISTPLAYERS = "listplayers";
        public const string RCON_COMMAND_GETCHAT = "getchat";
        public const string RCON_COMMAND_SERVERCHAT = "serverchat";
        public const string RCON_COMMAND_WILDDINOWIPE = "DestroyWildDinos";
        public const string RCON_COMMAND_KICKPLAYER = "KickPlayer";
        public const string RCON_COMMAND_BANPLAYER = "BanPlayer";
        public const string RCON_COMMAND_UNBANPLAYER = "UnbanPlayer";
        public const string RCON_COMMAND_SAVEWORLD = "saveworld";

        private async void ButtonListplayers_Click(object sender, RoutedEventArgs e)
        {
            string command = RCON_COMMAND_LISTPLAYERS;

            // Call ExecuteRconCommandAsync and get the response
            string response = await ExecuteRconCommandAsync(mcrconPath, ipAddress, port, password, command);

            // Display the response in the textbox
            CommandResponseTextBox.Text += $"Command: {command}\nResponse: {response}\n\n";
            Console.WriteLine($"Command: {command}\nResponse: {response}\n\n");

            // Scroll to the end of the textbox
            CommandResponseTextBox.ScrollToEnd();
        }

        private async void ButtonSendSaveWorld_Click(object sender, RoutedEventArgs e)
        {
            string command = RCON_COMMAND_SAVEWORLD;

            // Call ExecuteRconCommandAsync and get the response
            string response = await ExecuteRconCommandAsync(mcrconPath, ipAddress, port, password, command);

            // Display the response in the textbox
            CommandResponseTextBox.Text += $"Command: {command}\nResponse: {response}\n\n";
            Console.WriteLine($"Command: {command}\nResponse: {response}\n\n");

            // Scroll to the end of the textbox
            CommandResponseTextBox.ScrollToEnd();
        }


        private async void ButtonSaveWorld_Click(object sender, RoutedEventArgs e)
        {
            string command = RCON_COMMAND_SAVEWORLD;

            // Call ExecuteRconCommandAsync and get the response
            string response = await ExecuteRconCommandAsync(mcrconPath, ipAddress, port, password, command);

            // Display the response in the textbox
            CommandResponseTextBox.Text += $"Command: {command}\nResponse: {response}\n\n";
            Console.WriteLine($"Command: {command}\nResponse: {response}\n\n");

            // Scroll to the end of the textbox
            CommandResponseTextBox.ScrollToEnd();
        }

        private async void ButtonDestroyDinos_Click(object sender, RoutedEventArgs e)
        {
            string command = RCON_COMMAND_WILDDINOWIPE;

            // Call ExecuteRconCommandAsync and get the response
            string response = await ExecuteRconCommandAsync(mcrconPath, ipAddress, port, password, command);

            // Display the response in the textbox
            CommandResponseTextBox.Text += $"Command: {command}\nResponse: {response}\n\n";
            Console.WriteLine($"Command: {command}\nResponse: {response}\n\n");

            // Scroll to the end of the textbox
            CommandResponseTextBox.ScrollToEnd();
        }


        private async void customCommandClick(object sender, RoutedEventArgs e)
        {


            // Get the RCON command from the textbox
            string command = commandInputTextBox.Text;

            // Call ExecuteRconCommandAsync and get the response
            string response = await ExecuteRconCommandAsync(mcrconPath, ipAddress, port, password, command);

            // Display the response in the textbox
            CommandResponseTextBox.Text += $"Command: {command}\nResponse: {response}\n\n";
            Console.WriteLine($"Command: {command}\nResponse: {response}\n\n");

            // Scroll to the end of the textbox
            CommandResponseTextBox.ScrollToEnd();
        }




        /// <summary>
        /// Returns mcrcon's standard output, or an empty string if the process cannot start or
        /// reading fails; standard error is not captured.
        /// </summary>
        private async Task<string> ExecuteRconCommandAsync(string mcrconPath, string ipAddress, int port, string password, string command)
        {
            try
            {
                Console.WriteLine("Trying To Send Command Using Port:" + port.ToString());

                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = mcrconPath,
                    Arguments = $"-H {QuoteArgument(ipAddress)} -P {port} -p {QuoteArgument(password)} {QuoteArgument(command)}",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WorkingDirectory = Path.GetDirectoryName(mcrconPath)
                };

                using (Process process = new Process { StartInfo = startInfo })
                {
                    process.Start();
                    // Output is read to the end before waiting for exit so a full output pipe
                    // cannot block the child.
                    string output = await process.StandardOutput.ReadToEndAsync();
                    process.WaitForExit();

                    return output;
                }
            }

            catch (Exception ex)
            {
                // Log the exception or display an error message
                Console.WriteLine($"Error executing RCON command: {ex.Message}");
                return string.Empty; // Provide an empty string or appropriate error indication
            }
        }

        // Wraps a value as a single quoted command line argument
        private static string QuoteArgument(string value)
        {
            // An empty or null value still yields an argument, so the positions of later arguments
            // don't shift.
            if (string.IsNullOrEmpty(value))
            {
                return "\"\"";
            }

            StringBuilder builder = new StringBuilder("\"");
            int backslashes = 0;

            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (c == '"')
                {
                    // Doubling the pending backslashes and adding one makes both them and the
                    // quote literal.
                    builder.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    builder.Append('\\', backslashes);
                }

                builder.Append(c);
                backslashes = 0;
            }

            // Trailing backslashes are doubled so the closing quote isn't escaped.
            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }
    }
}
