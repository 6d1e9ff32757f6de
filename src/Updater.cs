/*
 * Shows the installed client version beside the version published by a remote server, and hands
 * off to a separate updater program on request. The constructor reads profile.ini from the
 * application folder through the nested IniFile parser and shows its ProfileSettings version. It
 * then downloads a version string over HTTP and shows it, parsed, in the second box. Clicking
 * update launches UpdaterApp.exe and shuts this application down. Failures are reported in message
 * boxes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;

namespace FentaTro
{
    /// <summary>
    /// Interaction logic for updater.xaml
    /// </summary>
    public partial class updater : Window
    {
        /// <summary>
        /// The profile loads before the update check, so the local version is shown even if the
        /// download fails; the download is synchronous, so the window waits for the server.
        /// </summary>
        public updater()
        {
            InitializeComponent();
            CheckForProfile();
            LoadProfileFile();
            CheckForUpdates();
        }

        private void CheckForProfile()
        {
            string profileFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini");

            if (File.Exists(profileFilePath))
            {
                LoadProfileFile();
            }
        }

        private void LoadProfileFile()
        {
            try
            {
                string profileFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini");

                if (File.Exists(profileFilePath))
                {
                    IniFile ini = new IniFile(File.ReadAllText(profileFilePath));

                    // GetValue returns null when the section or key is absent, so a profile
                    // without ProfileSettings/version does not throw here.
                    currentClientVersionTextBox.Text = ini.GetValue("ProfileSettings", "version");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error loading profile.ini: {ex.Message}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void CheckForUpdates()
        {
            string versionUrl = "http://203.0.113.10/version.txt";

            using (WebClient webClient = new WebClient())
            {
                try
                {
                    byte[] responseContent = webClient.DownloadData(versionUrl);
                    string responseString = System.Text.Encoding.UTF8.GetString(responseContent);

                    // Log the downloaded string for debugging
                    Console.WriteLine("Remote Version String: " + responseString);

                    // Version needs two to four dot-separated numbers: "1.4.2" displays as 1.4.2,
                    // while a single number such as "7" throws ArgumentException, caught below,
                    // and non-numeric parts fall to the general handler.
                    System.Version remoteVersion = new System.Version(responseString);
                    Console.WriteLine($"Parsed Remote Version: {remoteVersion}");

                    newClientVersionTextBox.Text = remoteVersion.ToString();
                }
                catch (WebException ex)
                {
                    MessageBox.Show($"Error downloading version information: {ex.Message}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                catch (ArgumentException ex)
                {
                    MessageBox.Show($"Error parsing remote version information: {ex.Message}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"Error checking for updates: {ex.Message}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private void updateNowButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // If Process.Start throws, for example because UpdaterApp.exe is missing, Shutdown
                // is never reached and the error is shown with this window still open.
                string updaterExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdaterApp.exe");

                // Start the updater
                Process.Start(updaterExePath);

                // Close the current application
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error: {ex.Message}");
            }
        }

        /// <summary>
        /// Minimal INI reader and writer holding a map of section name to key/value pairs, with
        /// case-sensitive names.
        /// </summary>
        public class IniFile
        {
            private readonly Dictionary<string, Dictionary<string, string>> _sections;

            public IniFile(string content)
            {
                _sections = new Dictionary<string, Dictionary<string, string>>();
                Load(content);
            }

            private void Load(string content)
            {
                _sections.Clear();
                string currentSection = "";

                // Splitting on '\n' and then trimming strips any '\r', so CRLF files parse too;
                // lines before the first header are dropped, as no section exists yet.
                foreach (var line in content.Split('\n'))
                {
                    var trimmedLine = line.Trim();
                    if (trimmedLine.StartsWith("[") && trimmedLine.EndsWith("]"))
                    {
                        // New section found
                        currentSection = trimmedLine.Substring(1, trimmedLine.Length - 2);
                        // A repeated header replaces the section's dictionary, discarding keys
                        // read under its earlier occurrence.
                        _sections[currentSection] = new Dictionary<string, string>();
                    }
                    else
                    {
                        // Key-value pair in the current section
                        var keyValue = trimmedLine.Split('=');
                        // Lines without exactly one '=', such as "a=b=c", blanks or comments, are
                        // ignored; a repeated key keeps its last value.
                        if (keyValue.Length == 2 && _sections.ContainsKey(currentSection))
                        {
                            _sections[currentSection][keyValue[0].Trim()] = keyValue[1].Trim();
                        }
                    }
                }
            }

            /// <summary>
            /// Creates the section when missing, then adds or overwrites the key.
            /// </summary>
            public void SetValue(string section, string key, string value)
            {
                if (!_sections.ContainsKey(section))
                {
                    _sections[section] = new Dictionary<string, string>();
                }

                _sections[section][key] = value;
            }

            public string GetValue(string section, string key)
            {
                if (_sections.TryGetValue(section, out var sectionValues) && sectionValues.TryGetValue(key, out var value))
                {
                    return value;
                }

                return null;
            }

            /// <summary>
            /// Writes sections in dictionary order; ProfileSettings holding version=1.0 yields
            /// "[ProfileSettings]", "version=1.0" and an empty line, joined by Environment.NewLine.
            /// </summary>
            public override string ToString()
            {
                List<string> contentList = new List<string>();

                foreach (var section in _sections)
                {
                    contentList.Add($"[{section.Key}]");

                    contentList.AddRange(section.Value.Select(pair => $"{pair.Key}={pair.Value}"));

                    // Add a blank line after each section to separate them
                    contentList.Add("");
                }

                return string.Join(Environment.NewLine, contentList);
            }
        }
    }
}
