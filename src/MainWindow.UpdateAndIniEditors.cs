/*
 * Runs steamcmd to install or update a server into the current profile folder, and edits that
 * profile's Game.ini and GameUserSettings.ini as raw text. Every path is rebuilt on each call from
 * the download-directory and profile-name text boxes, so changing either box changes where all
 * later reads, writes and updates go. Each editor loads a file into a text box and writes the box
 * text back verbatim. Each editor also has its own search, with a match counter kept for that
 * editor. The combined save runs four writers in a fixed order inside one try, so a failure stops
 * the ones after it.
 */
using FentaTro.Resources;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace FentaTro
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Runs steamcmd as a hidden child process with anonymous login. It forces the install
        /// directory to Profiles\&lt;profile name&gt; under the download directory, then validates
        /// and quits. Output lines stream into the status box through SteamCMDOutputHandler while
        /// the wait runs on a pool thread. As an async void event handler, it must catch every
        /// failure here and show it, since nothing can propagate to a caller.
        /// </summary>
        private async void UpdateASAButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                string extractedFolderPath = System.IO.Path.Combine(txtDownloadDirectory.Text, "steamcmd");
                // The status box doubles as the steamcmd log: this text stays at the top and each
                // output line is appended below it.
                serverStatusBox.Text = "Now Updating Ark ASA. Please Be Patient. This may take a while!";
                string downloadDirectory = txtDownloadDirectory.Text;
                string profileName = profileNameTextBox.Text;
                string profilePath = System.IO.Path.Combine(downloadDirectory, "Profiles", profileName);
                // Both the folder and the executable must exist. Otherwise nothing is started and
                // the user is told to download steamcmd first.
                if (Directory.Exists(extractedFolderPath) && File.Exists(System.IO.Path.Combine(extractedFolderPath, "steamcmd.exe")))
                {
                    // RedirectStandardOutput requires UseShellExecute to be false. CreateNoWindow
                    // hides the console, since its text is shown in the window instead.
                    ProcessStartInfo steamCMDInfo = new ProcessStartInfo
                    {
                        FileName = System.IO.Path.Combine(extractedFolderPath, "steamcmd.exe"),
                        Arguments = $"+force_install_dir \"{profilePath}\" +login anonymous +app_update 2430930 validate +quit",
                        RedirectStandardOutput = true,
                        UseShellExecute = false,
                        CreateNoWindow = true
                    };
                    // The using disposes the Process object once the wait ends; it does not stop
                    // steamcmd.
                    using (Process steamCMDProcess = new Process { StartInfo = steamCMDInfo })
                    {
                        // The handler is attached before BeginOutputReadLine, which starts the
                        // asynchronous line reads that raise OutputDataReceived.
                        steamCMDProcess.OutputDataReceived += SteamCMDOutputHandler;
                        steamCMDProcess.Start();
                        steamCMDProcess.BeginOutputReadLine();
                        // WaitForExit blocks, so it runs on a pool thread. The await resumes on
                        // the UI thread, which lets the next line set the status box directly.
                        await Task.Run(() => steamCMDProcess.WaitForExit());
                        // Assigning Text replaces the whole streamed log with this one line.
                        serverStatusBox.Text = "Update Status: Completed";
                    }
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
        /// Called on a background thread for each line steamcmd writes. A null Data marks the end
        /// of the stream and empty lines are skipped, so neither reaches the log.
        /// </summary>
        private void SteamCMDOutputHandler(object sender, DataReceivedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Data))
            {
                Console.WriteLine(e.Data);
                UpdateConsoleOutputTextBox(e.Data);
            }
        }

        private void UpdateConsoleOutputTextBox(string output)
        {
            // Invoke marshals the append to the UI thread and blocks the reading thread until it
            // finishes, so lines land in the box in the order they were read.
            Application.Current.Dispatcher.Invoke(() =>
            {
                serverStatusBox.Text += output + Environment.NewLine;
                serverStatusBox.ScrollToEnd();
            });
        }

        /// <summary>
        /// Streams the body of a GET straight to a file instead of buffering it in memory.
        /// File.Create overwrites any existing file at destinationPath.
        /// </summary>
        private async Task DownloadFileAsync(string url, string destinationPath)
        {
            try
            {
                // A new HttpClient is created for each call and disposed with the using once the
                // copy completes.
                using (HttpClient httpClient = new HttpClient())
                using (HttpResponseMessage response = await httpClient.GetAsync(url))
                {
                    // Throws for a non-success status before the file is created, so a failed
                    // request leaves no empty file behind.
                    response.EnsureSuccessStatusCode();

                    using (Stream contentStream = await response.Content.ReadAsStreamAsync())
                    using (FileStream fileStream = File.Create(destinationPath))
                    {
                        await contentStream.CopyToAsync(fileStream);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the status check, is rethrown as a plain Exception
                // carrying only the message text, so callers cannot tell HTTP errors from file
                // errors by type.
                throw new Exception($"Failed to download file: {ex.Message}");
            }
        }

        /// <summary>
        /// Writes the editor text to Game.ini and then reloads. The save catches its own errors, so
        /// LoadGameContent runs even when the write failed.
        /// </summary>
        private void ApplyGameiniButtonClick(object sender, RoutedEventArgs e)
        {
            string modifiedContent = gameIniTextBox.Text;
            SaveChangesToGameIni(modifiedContent);
            LoadGameContent();
        }

        private void SaveChangesToGameIni(string modifiedContent)
        {
            try
            {
                string rootDirectory = txtDownloadDirectory.Text;
                string serverProfileName = profileNameTextBox.Text;
                // WriteAllText replaces the whole file with the box text as is, creating the file
                // if missing but throwing if any folder in the path does not exist.
                File.WriteAllText(System.IO.Path.Combine(rootDirectory, "profiles", serverProfileName, "ShooterGame", "Saved", "Config", "WindowsServer", "Game.ini"), modifiedContent);
                MessageBox.Show("Changes saved successfully.");
                Console.WriteLine("Changes saved successfully.");
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while saving changes: " + ex.Message);
                Console.WriteLine("An error occurred while saving changes: " + ex.Message);
            }
        }
        /// <summary>
        /// Same save-then-reload sequence as the Game.ini editor, targeting GameUserSettings.ini
        /// and reloading through LoadAllGUSContent.
        /// </summary>
        private void ApplyGUSSettingButtonClick(object sender, RoutedEventArgs e)
        {
            string modifiedContent = gameUserSettingsTextBox.Text;
            SaveChangesToGUSIni(modifiedContent);
            LoadAllGUSContent();
        }
        private void SaveChangesToGUSIni(string modifiedContent)
        {
            try
            {
                string rootDirectory = txtDownloadDirectory.Text;
                string serverProfileName = profileNameTextBox.Text;
                // Overwrites GameUserSettings.ini wholesale; nothing is merged with the file
                // already on disk.
                File.WriteAllText(System.IO.Path.Combine(rootDirectory, "profiles", serverProfileName, "ShooterGame", "Saved", "Config", "WindowsServer", "GameUserSettings.ini"), modifiedContent);
                MessageBox.Show("Changes saved successfully.");
                Console.WriteLine("Changes saved successfully.");
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while saving changes: " + ex.Message);
                Console.WriteLine("An error occurred while saving changes: " + ex.Message);
            }
        }

        private void OpenGUSIniButtonClick(object sender, RoutedEventArgs e)
        {
            ReadFileGUS();
        }
        /// <summary>
        /// Declared async void so the click handler can call it without awaiting. Exceptions are
        /// therefore caught inside, because none can reach the caller. The path layout matches
        /// SaveChangesToGUSIni, so a load and a save hit the same file.
        /// </summary>
        private async void ReadFileGUS()
        {
            try
            {
                string rootDirectory = txtDownloadDirectory.Text;
                string serverProfileName = profileNameTextBox.Text;
                string gameUserSettingsPath = System.IO.Path.Combine(rootDirectory, "profiles", serverProfileName, "ShooterGame", "Saved", "Config", "WindowsServer", "GameUserSettings.ini");

                // Logs the full path so a wrong directory or profile name shows up in the console
                // output.
                Console.WriteLine("Constructed Path: " + gameUserSettingsPath);

                if (File.Exists(gameUserSettingsPath))
                {
                    // Clear existing content in the gameUserSettingsTextBox
                    gameUserSettingsTextBox.Clear();
                    using (StreamReader reader = new StreamReader(gameUserSettingsPath))
                    {
                        string line;
                        // Appending Environment.NewLine after each line normalizes line endings
                        // and always leaves a trailing newline. For example, a file holding "a\nb"
                        // with no final break shows as "a\r\nb\r\n" on Windows.
                        while ((line = await reader.ReadLineAsync()) != null)
                        {
                            gameUserSettingsTextBox.AppendText(line + Environment.NewLine);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("The GameUserSettings.ini file does not exist at: " + gameUserSettingsPath);
                    Console.WriteLine("The GameUserSettings.ini file does not exist at: " + gameUserSettingsPath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"An error occurred: {ex.Message}");
                Console.WriteLine($"An error occurred: {ex.Message}");
            }
        }

        /// <summary>
        /// Trimming keeps stray spaces from causing misses. An empty term only resets the
        /// selection.
        /// </summary>
        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            string searchTerm = searchTermTextBox.Text.Trim();
            SearchAndHighlight(gameUserSettingsTextBox, searchTerm);
        }

        /// <summary>
        /// Each call rescans the whole text, so edits made between clicks are picked up. The call
        /// then steps the currentOccurrenceIndex field to the next match.
        /// </summary>
        private void SearchAndHighlight(TextBox textBox, string searchTerm)
        {
            // Reset selection to the beginning of the text
            textBox.SelectionStart = 0;
            textBox.SelectionLength = 0;

            if (!string.IsNullOrEmpty(searchTerm))
            {
                // Find all occurrences of the search term (case-insensitive)
                List<int> occurrences = new List<int>();
                int index = textBox.Text.IndexOf(searchTerm, StringComparison.OrdinalIgnoreCase);
                while (index >= 0)
                {
                    occurrences.Add(index);
                    // The next scan starts just past the current match, so matches never overlap:
                    // "aa" in "aaa" is found only at 0.
                    index = textBox.Text.IndexOf(searchTerm, index + searchTerm.Length, StringComparison.OrdinalIgnoreCase);
                }

                // If occurrences are found, highlight the next one
                if (occurrences.Count > 0)
                {
                    // Move to the next occurrence
                    currentOccurrenceIndex = (currentOccurrenceIndex + 1) % occurrences.Count;
                    // The modulo keeps the counter inside the current match list even when the
                    // text now has fewer matches than before. With 3 matches and the counter at 2,
                    // the next click wraps to 0.
                    int currentOccurrence = occurrences[currentOccurrenceIndex];

                    // Select the search term at the current occurrence in the TextBox
                    textBox.Select(currentOccurrence, searchTerm.Length);
                    textBox.SelectionBrush = Brushes.Yellow; // Set highlight color
                    textBox.ScrollToLine(textBox.GetLineIndexFromCharacterIndex(currentOccurrence)); // Scroll to the current occurrence
                    textBox.Focus(); // Ensure the TextBox has focus to highlight the selection
                }
                else
                {
                    MessageBox.Show($"Search term '{searchTerm}' not found.");
                    Console.WriteLine($"Search term '{searchTerm}' not found.");
                }
            }
        }

        /// <summary>
        /// Handler for the Game.ini load button. It delegates to ReadFileGame, which mirrors
        /// ReadFileGUS but fills gameIniTextBox.
        /// </summary>
        private void ReadFileGameIni(object sender, RoutedEventArgs e)
        {
            ReadFileGame();
        }
        private async void ReadFileGame()
        {
            try
            {
                string rootDirectory = txtDownloadDirectory.Text;
                string serverProfileName = profileNameTextBox.Text;
                string gameSettingsPath = System.IO.Path.Combine(rootDirectory, "profiles", serverProfileName, "ShooterGame", "Saved", "Config", "WindowsServer", "Game.ini");

                Console.WriteLine("Constructed Path: " + gameSettingsPath);

                if (File.Exists(gameSettingsPath))
                {
                    // Clear existing content in the gameIniTextBox
                    gameIniTextBox.Clear();
                    using (StreamReader reader = new StreamReader(gameSettingsPath))
                    {
                        string line;
                        // Same normalization as the GameUserSettings.ini loader: every line,
                        // including the last, ends with Environment.NewLine.
                        while ((line = await reader.ReadLineAsync()) != null)
                        {
                            gameIniTextBox.AppendText(line + Environment.NewLine);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("The Game.ini file does not exist at: " + gameSettingsPath);
                    Console.WriteLine("The Game.ini file does not exist at: " + gameSettingsPath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"An error occurred: {ex.Message}");
                Console.WriteLine($"An error occurred: {ex.Message}");
            }
        }
        private void SearchButtonGameClick(object sender, RoutedEventArgs e)
        {
            string searchTerm = searchGameTermTextBox.Text.Trim();
            SearchAndHighlightGame(gameIniTextBox, searchTerm);
        }

        /// <summary>
        /// Matches SearchAndHighlight except that it advances GamecurrentOccurrenceIndex, so the
        /// two editors keep independent search positions.
        /// </summary>
        private void SearchAndHighlightGame(TextBox textBox, string searchTerm)
        {
            // Reset selection to the beginning of the text
            textBox.SelectionStart = 0;
            textBox.SelectionLength = 0;

            if (!string.IsNullOrEmpty(searchTerm))
            {
                // Find all occurrences of the search term (case-insensitive)
                List<int> occurrences = new List<int>();
                int index = textBox.Text.IndexOf(searchTerm, StringComparison.OrdinalIgnoreCase);
                while (index >= 0)
                {
                    occurrences.Add(index);
                    index = textBox.Text.IndexOf(searchTerm, index + searchTerm.Length, StringComparison.OrdinalIgnoreCase);
                }

                // If occurrences are found, highlight the next one
                if (occurrences.Count > 0)
                {
                    // Move to the next occurrence
                    GamecurrentOccurrenceIndex = (GamecurrentOccurrenceIndex + 1) % occurrences.Count;
                    // With 4 matches and the counter at 3, the increment gives 4 % 4 = 0,
                    // returning to the first match.
                    int currentOccurrence = occurrences[GamecurrentOccurrenceIndex];

                    // Select the search term at the current occurrence in the TextBox
                    textBox.Select(currentOccurrence, searchTerm.Length);
                    textBox.SelectionBrush = Brushes.Yellow; // Set highlight color
                    textBox.ScrollToLine(textBox.GetLineIndexFromCharacterIndex(currentOccurrence)); // Scroll to the current occurrence
                    textBox.Focus(); // Ensure the TextBox has focus to highlight the selection
                }
                else
                {
                    MessageBox.Show($"Search term '{searchTerm}' not found.");
                    Console.WriteLine($"Search term '{searchTerm}' not found.");
                }
            }
        }

        /// <summary>
        /// Runs the four writers in order: GameUserSettings, game settings, serverProfile.ini, then
        /// profile.ini. The first exception skips every writer after it, so earlier files may
        /// already be saved when the error is shown.
        /// </summary>
        private void SaveSettingsButton_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                SaveSettingsToGameUserSettings();
                saveSettingsToGameSettings();
                SaveServerProfileSettings();
                SaveSettingsToProfile();

            }
            catch (Exception ex)
            {
                MessageBox.Show("An Error occurred while saving changes: " + ex.Message);
                Console.WriteLine("An Error occurred while saving changes: " + ex.Message);
            }
        }
        /// <summary>
        /// Same sequence and error handling as the button handler, for callers that have no event
        /// arguments to pass.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                SaveSettingsToGameUserSettings();
                saveSettingsToGameSettings();
                SaveServerProfileSettings();
                SaveSettingsToProfile();

            }
            catch (Exception ex)
            {
                MessageBox.Show("An Error occurred while saving changes: " + ex.Message);
                Console.WriteLine("An Error occurred while saving changes: " + ex.Message);
            }
        }

        /// <summary>
        /// Round-trips serverProfile.ini through IniFile: it reads the text, sets two keys in the
        /// CustomCommandArgs section and writes the result back. Exceptions are not caught here and
        /// reach the caller's catch.
        /// </summary>
        private void SaveServerProfileSettings()
        {
            string currentDirectory = txtDownloadDirectory.Text;
            string profileName = profileNameTextBox.Text;
            string serverProfileIniPath = System.IO.Path.Combine(currentDirectory, $"profiles", profileName, "ShooterGame", "serverProfile.ini");

            if (!File.Exists(serverProfileIniPath))
            {
                Console.WriteLine("serverProfile.ini could not be found...");
            }
            string serverProfiles = File.ReadAllText(serverProfileIniPath);
            IniFile serverProfileIni = new IniFile(serverProfiles);
            serverProfileIni.SetValue("CustomCommandArgs", "CommandLineArgs", serverProfileIni.EncodeSpecialCharacters(EventArgsTextBox.Text));
            // IsChecked is a nullable bool, so only true counts as checked. ToLower then stores
            // "true" or "false".
            serverProfileIni.SetValue("CustomCommandArgs", "isCommandLineActive", (UseCustomCommandArgsCheckBox.IsChecked == true).ToString().ToLower());
            File.WriteAllText(serverProfileIniPath, serverProfileIni.ToString());

        }

        /// <summary>
        /// profile.ini is read from the application's base directory, not from the download
        /// directory, so one file serves whichever server profile is selected.
        /// </summary>
        private void SaveSettingsToProfile()
        {
            string profilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini");
            // Like SaveServerProfileSettings, this IniFile is built from the file text and written
            // out with ToString.
            IniFile profile = new IniFile(File.ReadAllText(profilePath));

            // rootDir stores the current download directory text. The version key is written from
            // a fixed string on every save.
            profile.SetValue("ProfileSettings", "rootDir", txtDownloadDirectory.Text);
            profile.SetValue("ProfileSettings", "version", "0.1.2.23");
            profile.SetValue("ClientSettings", "AutoStartServer", (AutoStartServerCheckBox.IsChecked == true).ToString().ToLower());
            profile.SetValue("ClientSettings", "BattlEye", (enableBattleEyeCheckBox.IsChecked == true).ToString().ToLower());
            File.WriteAllText(profilePath, profile.ToString());
            // This is the last writer in the combined save, so seeing its message means none of
            // the earlier writers threw.
            MessageBox.Show("Changes To profile.ini Made Successfully!");
            Console.WriteLine("Changes To profile.ini Made Successfully!");
        }
    }
}
