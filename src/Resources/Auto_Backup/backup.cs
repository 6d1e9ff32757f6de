/*
 * Runs a repeating backup cycle for the server profiles listed in profile.ini. CheckAutoBackup
 * parses profile.ini into the shared iniFile field, loads the seven weekday flags and the
 * countdown length, and, when enabled, starts a one-second countdown timer. When the count reaches
 * zero the timer's handler calls CheckDays, which picks today's flag and, if set, calls
 * PerformBackup. PerformBackup zips the save files of each profile whose recorded server process
 * is still running into the backups folder, then calls CheckAutoBackup again, which rereads the
 * settings and starts the next countdown. The weekday flags and iniFile are the state these steps
 * share.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Timers;
using FentaTro.libs.windows;

namespace FentaTro.Resources.Auto_Backup
{
    class backup
    {
        private MainWindow mainWindow;
        private ServerMonitor serverMonitor;
        /// <summary>
        /// One-second countdown timer; a new instance is created for each countdown, and its own
        /// Elapsed handler stops and disposes it when the count reaches zero.
        /// </summary>
        private System.Timers.Timer backupTimerCount;

        /// <summary>
        /// Weekday flags, set from the BACKUP section by CheckAutoBackup and read by CheckDays to
        /// decide whether the countdown that just ended leads to a backup.
        /// </summary>
        private bool sun;
        private bool mon ;
        private bool tue ;
        private bool wed ;
        private bool thu ;
        private bool fri ;
        private bool sat ;

        /// <summary>
        /// Parsed profile.ini, assigned only in CheckAutoBackup; PerformBackup reads its Profiles
        /// section, so CheckAutoBackup must have run before any backup run.
        /// </summary>
        private IniFile iniFile;

        public backup(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;
        }

        /// <summary>
        /// Rereads profile.ini on every call, so edits to the BACKUP section take effect at the
        /// start of the next cycle.
        /// </summary>
        public async Task CheckAutoBackup()
        {
            string iniFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini");
            string iniFileContents = File.ReadAllText(iniFilePath);

            iniFile = new IniFile(iniFileContents);

             sun = iniFile.GetValue("BACKUP", "sun").ToBoolean();
             mon = iniFile.GetValue("BACKUP", "mon").ToBoolean();
             tue = iniFile.GetValue("BACKUP", "tue").ToBoolean();
             wed = iniFile.GetValue("BACKUP", "wed").ToBoolean();
             thu = iniFile.GetValue("BACKUP", "thu").ToBoolean();
             fri = iniFile.GetValue("BACKUP", "fri").ToBoolean();
             sat = iniFile.GetValue("BACKUP", "sat").ToBoolean();
            bool isAutoEnabled = iniFile.GetValue("BACKUP", "isAutoEnabled").ToBoolean();

            // TimeToRestart is used as minutes, because StartCountdownTimerAsync multiplies it by
            // 60; int.Parse throws on empty or non-numeric text, and that exception leaves this
            // method.
            int backupTimer = int.Parse(iniFile.GetValue("BACKUP", "TimeToRestart")); 

            Console.WriteLine($"Auto Backup Settings - Enabled: {isAutoEnabled}, Timer: {backupTimer} seconds");

            // When auto backup is off, no timer starts and nothing reaches PerformBackup, so the
            // cycle stays stopped until this method is called again.
            if (isAutoEnabled)
            {

                // Start the countdown timer
                await StartCountdownTimerAsync(backupTimer);

            }
            else
            {
                Console.WriteLine("Auto Backups Disabled. Skipping.");
            }
        }

        private async Task StartCountdownTimerAsync(int backupTimer)
        {
            try
            {
                Console.WriteLine($"Starting Countdown Timer for {backupTimer} seconds...");
                // Turns the minutes value into a count of one-second ticks; for example, 30
                // becomes 1800 ticks, about half an hour.
                int seconds = backupTimer * 60;

                // Create a timer with a 1-second interval
                backupTimerCount = new System.Timers.Timer(1000);

                // Attach the Elapsed event handler
                backupTimerCount.Elapsed += (sender, e) =>
                {
                    // System.Timers.Timer raises Elapsed on a thread-pool thread. The \r moves the
                    // cursor back to the start of the line, so each tick overwrites the previous
                    // countdown text on the console.
                    Console.Write($"\rTime Before next backup: {TimeSpan.FromSeconds(seconds)}");

                    // Decrement the seconds
                    seconds--;

                    // A starting value of zero or less ends the countdown on the first tick.
                    if (seconds <= 0)
                    {
                        Console.WriteLine("\nTime's Up! Checking the server...");
                        // Stopping and disposing the timer here ends the countdown after one pass;
                        // CheckDays then runs on the timer's thread, not the caller's.
                        backupTimerCount?.Stop();
                        backupTimerCount?.Dispose();
                        // Perform the actions when the timer reaches 0
                        CheckDays(); // Execute CheckDays method
                    }
                };

                // Start the timer
                backupTimerCount.Start();

                // Evaluated right after Start, while seconds normally still holds the full count,
                // so the returned task finishes at about the time the countdown ends; the timer,
                // not this delay, triggers the backup.
                await Task.Delay(seconds * 1000);
            }
            catch (Exception ex)
            {
                // Only errors raised while setting up the timer reach this catch; the Elapsed
                // handler runs later, outside this try.
                Console.WriteLine($"Exception in StartCountdownTimerAsync: {ex.Message}");
            }
        }

        private void CheckDays()
        {
            Console.WriteLine($"Checking Backup Day...");

            // DateTime.Now is local time, so the weekday follows the machine's time zone.
            DayOfWeek todayBackup = DateTime.Now.DayOfWeek;

            bool performBackup = false;

            // Every DayOfWeek value has its own case; for example, on a Wednesday with wed set to
            // false, performBackup stays false and PerformBackup is not called.
            switch (todayBackup)
            {
                case DayOfWeek.Sunday:
                    performBackup = sun;
                    break;
                case DayOfWeek.Monday:
                    performBackup = mon;
                    break;
                case DayOfWeek.Tuesday:
                    performBackup = tue;
                    break;
                case DayOfWeek.Wednesday:
                    performBackup = wed;
                    break;
                case DayOfWeek.Thursday:
                    performBackup = thu;
                    break;
                case DayOfWeek.Friday:
                    performBackup = fri;
                    break;
                case DayOfWeek.Saturday:
                    performBackup = sat;
                    break;
            }

            Console.WriteLine($"Backup Day Check - Current Day: {todayBackup}, Perform Backup: {performBackup}");

            if (performBackup)
            {
                // Call the PerformBackup method
                PerformBackup();
            }
            else
            {
                Console.WriteLine("Backup not scheduled for today.");
            }
        }


        /// <summary>
        /// Each value in the Profiles section names a folder under profiles. A profile is zipped
        /// only when its save folder exists and its serverProfile.ini holds the PID of a running
        /// process; otherwise it is logged and skipped.
        /// </summary>
        public void PerformBackup()
        {
            Console.WriteLine("Starting Backup Process...");

            // Check if the 'profiles' section exists in the parsed data
            if (iniFile._sections.TryGetValue("Profiles", out var profilesSection))
            {
                Console.WriteLine("Iterating through profiles...");
                // Iterate through each profile in the section
                foreach (var profile in profilesSection)
                {
                    string folderToBackup = profile.Value;

                    // Get the corresponding folder path based on the profile name
                    string folderPath = GetFolderPathForServer(folderToBackup);

                    Console.WriteLine($"Checking folder for {folderToBackup} - Path: {folderPath}");

                    // Check if the folder exists
                    if (Directory.Exists(folderPath))
                    {
                        // Check if the server profile file exists
                        string serverProfileFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profiles", folderToBackup, "ShooterGame", "serverProfile.ini");

                        if(File.Exists(serverProfileFile))
                        {
                            // Read the serverProfile.ini file
                            IniFile serverProfile = new IniFile(File.ReadAllText(serverProfileFile));

                            // Get the processID value
                            string processIDStr = serverProfile.GetValue("ApplicationPID", "processID");

                            // TryParse rejects non-numeric text, so a malformed PID skips this
                            // profile instead of throwing.
                            if (!string.IsNullOrEmpty(processIDStr) && int.TryParse(processIDStr, out int processID))
                            {
                                // GetProcessById throws ArgumentException when no process has that
                                // id, and the catch below turns that into a skip.
                                try
                                {
                                    // Get the process by PID
                                    Process process = Process.GetProcessById(processID);

                                    // Check if the process is involved with the server
                                    if (process != null && !process.HasExited)
                                    {
                                        Console.WriteLine($"Process with PID: {processID} is running. Proceeding with backup...");
                                    }

                                    else
                                    {
                                        Console.WriteLine($"Process with PID: {processID} is not running or has exited. Skipping with backup for {folderToBackup}");
                                        // continue skips the zip steps below for this profile
                                        // only; the loop goes on to check the remaining profiles.
                                        continue; // Skip the backup if the process has exited
                                    }
                                }
                                catch (ArgumentException)
                                {
                                    // Process with the given PID not found or not involved in the server
                                    Console.WriteLine($"Process with PID: {processID} is not found. Skipping with backup for {folderToBackup}");
                                    continue; // Skip the backup if the process is not found
                                }
                            }
                            else
                            {
                                Console.WriteLine($"Invalid PID value or PID not found in serverProfile. Skipping backup for {folderToBackup}");
                                continue;
                            }
                            
                        }

                        else
                        {
                            Console.WriteLine($"serverProfile not found for {folderToBackup}. Skipping backup....");
                            continue;
                        }


                        // Set up the backup folder path
                        string backupFolderPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "backups", $"{folderToBackup}");

                        // Create backup folder if it doesn't exist
                        Directory.CreateDirectory(backupFolderPath);

                        // Create a timestamp
                        string timestamp = DateTime.Now.ToString("HHmmss");
                        // The zip name joins the profile name, the yyyyMMdd day and the HHmmss
                        // time; for example, profile Alpha backed up at 14:05:09 gets a name
                        // ending in _time_140509.zip inside backups/Alpha.
                        string day = DateTime.Now.ToString("yyyyMMdd");

                        // Create the backup zip file name
                        string backupZipFileName = $"{folderToBackup}_day_{day}_time_{timestamp}.zip";

                        // Create the backup zip file path
                        string backupZipFilePath = Path.Combine(backupFolderPath, backupZipFileName);

                        Console.WriteLine($"Creating Backup for {folderToBackup} - Backup Zip Path: {backupZipFilePath}");

                        // Create backup of the server directory
                        ZipFolder(folderPath, backupZipFilePath);

                        // ZipFolder catches and logs its own errors, so this line runs whether or
                        // not the archive was written.
                        Console.WriteLine($"Backup created for {folderToBackup}. Backup zip file: {backupZipFilePath}");
                    }
                    else
                    {
                        Console.WriteLine($"Folder not found for {folderToBackup}. Skipping backup....");
                    }
                }
                 }
            else
            {
                Console.WriteLine("No profiles found for backup.");
            }

            // CheckAutoBackup is then called without await: its task runs the next countdown while
            // this method returns, and its exceptions are not observed here.
            Console.WriteLine("Backup Process Completed.");

            // Call CheckAutoBackup again to check and start the timer if autobackup is enabled
            CheckAutoBackup();
        }



        //Zip folder
        private void ZipFolder(string sourceFolder, string zipFilePath)
        {
            // Adds only files ending in .ark, .arkprofile, .bak or .profilebak, with the extension
            // lowercased before the check, plus an entry for each subdirectory, all stored under
            // paths relative to sourceFolder.
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(zipFilePath));

                // ZipFile.Open in Create mode fails if the file already exists, and the outer
                // catch logs that; since names carry the time to the second, this can only happen
                // when two runs for one profile fall in the same second.
                using (ZipArchive archive = ZipFile.Open(zipFilePath, ZipArchiveMode.Create))
                {
                    // AllDirectories walks the whole tree, so files inside nested folders are
                    // included.
                    foreach (string entryPath in Directory.EnumerateFileSystemEntries(sourceFolder, "*", SearchOption.AllDirectories))
                    {
                        string relativePath = GetRelativePath(sourceFolder, entryPath);

                        try
                        {
                            if (File.Exists(entryPath))
                            {
                                string extension = Path.GetExtension(entryPath).ToLower();

                                if (extension == ".ark" || extension == ".arkprofile" || extension == ".bak" || extension == ".profilebak")
                                {

                                    // Each matching file is first copied to a fresh temp file, and
                                    // the entry is created from that copy; the finally deletes the
                                    // copy even when copying or adding fails.
                                    string tempFilePath = Path.GetTempFileName();
                                    try
                                    {
                                        File.Copy(entryPath, tempFilePath, true);
                                        archive.CreateEntryFromFile(tempFilePath, relativePath, CompressionLevel.Optimal);
                                    }
                                    finally
                                    {
                                        File.Delete(tempFilePath);
                                    }

                                }


                            }
                            else if (Directory.Exists(entryPath))
                            {
                                // A name ending in / makes a directory entry, so folders with no
                                // matching files still appear in the archive.
                                archive.CreateEntry(relativePath + "/", CompressionLevel.NoCompression);
                            }



                        }
                        catch (Exception ex)
                        {
                            // A failure on one entry is logged and the loop moves on, so one
                            // unreadable file does not stop the rest of the archive.
                            Console.WriteLine($"Error processing {entryPath}: {ex.Message}");
                            // Continue processing other files/folders
                        }

                    }
                }
                Console.WriteLine($"Backup created for {sourceFolder}. Backup zip file: {zipFilePath}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error creating zip file: {ex.Message}");
            }
        }

        private string GetRelativePath(string rootPath, string fullPath)
        {
            // Cuts the full root path and one separator off the entry's full path, then switches
            // to forward slashes; for example, root C:\s\TheIsland and entry
            // C:\s\TheIsland\sub\a.ark give sub/a.ark. fullPath must lie under rootPath.
            return Path.GetFullPath(fullPath).Substring(Path.GetFullPath(rootPath).Length + 1).Replace('\\', '/');
        }

        //Get the folder path based on the Instance.
        private string GetFolderPathForServer(string serverName)
        {
            string mapName = null;

            string gusPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profiles", serverName, "ShooterGame", "Saved", "Config", "WindowsServer", "GameUserSettings.ini");

            if (File.Exists(gusPath))
            {
                IniFile gusIniFile = new IniFile(File.ReadAllText(gusPath));

                mapName = gusIniFile.GetValue("ServerSettings", "MapName");
            }

            // When GameUserSettings.ini is missing, mapName stays null and the path ends at
            // SavedArks itself; for example, server Alpha with MapName TheIsland resolves to
            // profiles/Alpha/ShooterGame/Saved/SavedArks/TheIsland under the base directory.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profiles", serverName, "ShooterGame", "Saved", "SavedArks", mapName ?? "");
        }

    }
}
