/*
 * Waits a configured number of minutes and then, if the current weekday is enabled, shuts the
 * server down through the main window. CheckAutoRestartAsync reads profile.ini from the
 * application directory, stores the seven day flags in fields, and, when isAutoEnabled is true,
 * awaits a console countdown. CheckDays runs after the countdown and reads those fields, so the
 * flags must be loaded first. The weekday is judged when the countdown ends, not when it starts.
 */
using FentaTro.libs.windows;
using FentaTro.Resources;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;

namespace FentaTro.Tools
{
    class AutoRestart
    {
        #region Scheduled Auto Restart



        private MainWindow mainWindow;

        private ServerMonitor serverMonitor;
        private System.Timers.Timer timer;

        bool sun;
        bool mon;
        bool tue;
        bool wed;
        bool thu;
        bool fri;
        bool sat;


        public AutoRestart(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;
        }

        public async Task CheckAutoRestartAsync()
        {
            // Get values from IniFile
            string profilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini");

            // Read the contents of the file
            string existingContent = File.ReadAllText(profilePath);

            // Create an IniFile instance to work with the existing content
            IniFile iniFile = new IniFile(existingContent);
            // TimeToRestart is a count of minutes from this call, not a clock time; int.Parse
            // throws if the key is missing or not an integer.
            int useTime = int.Parse(iniFile.GetValue("AUTORESTART", "TimeToRestart"));
            sun = iniFile.GetValue("AUTORESTART", "sun").ToBoolean();
            mon = iniFile.GetValue("AUTORESTART", "mon").ToBoolean();
            tue = iniFile.GetValue("AUTORESTART", "tue").ToBoolean();
            wed = iniFile.GetValue("AUTORESTART", "wed").ToBoolean();
            thu = iniFile.GetValue("AUTORESTART", "thu").ToBoolean();
            fri = iniFile.GetValue("AUTORESTART", "fri").ToBoolean();
            sat = iniFile.GetValue("AUTORESTART", "sat").ToBoolean();

            bool autoRestart = iniFile.GetValue("AUTORESTART", "isAutoEnabled").ToBoolean();
            bool autoUpdate = iniFile.GetValue("AUTORESTART", "autoUpdateEnabled").ToBoolean();


            if (autoRestart)
            {
                // Start the countdown timer
                await StartCountdownTimerAsync(useTime);
            }
            else
            {
                Console.WriteLine("Auto-restart is disabled.");
            }
        }
        private async Task StartCountdownTimerAsync(int restartAtTime)
        {
            // For example, 5 minutes gives 300 seconds: the first line shows 00:05:00 and the last
            // 00:00:01; zero or a negative value skips the loop and checks the day at once.
            int totalSeconds = restartAtTime * 60;
            for (int seconds = totalSeconds; seconds > 0; seconds--)
            {
                Console.Write($"\rTime Remaining before restart: {TimeSpan.FromSeconds(seconds)}");
                // Each tick awaits one second after writing, so the whole wait lasts at least
                // totalSeconds seconds.
                await Task.Delay(1000); // Wait for 1 second
            }

            // This message prints even when CheckDays then decides not to restart.
            Console.WriteLine("\nTime's Up! Restarting the server...");
            CheckDays();
        }

        #endregion
        #region Update


        private void CheckDays()
        {
            Console.WriteLine("Checking auto Restart Days"); 
            // Uses local time, so the day follows the machine's time zone.
            DayOfWeek currentDay = DateTime.Now.DayOfWeek;
            // Stays false unless the flag for the current day is set.
            bool performRestart = false;

            switch (currentDay)
            {
                case DayOfWeek.Sunday:
                    performRestart = sun;
                    break;
                case DayOfWeek.Monday:
                    performRestart = mon;
                    break;
                case DayOfWeek.Tuesday:
                    performRestart = tue;
                    break;
                case DayOfWeek.Wednesday:
                    performRestart = wed;
                    break;
                case DayOfWeek.Thursday:
                    performRestart = thu;
                    break;
                case DayOfWeek.Friday:
                    performRestart = fri;
                    break;
                case DayOfWeek.Saturday:
                    performRestart = sat;
                    break;
            }

            Console.WriteLine($"AutoRestart Day Check - Current Day: {currentDay}, Perform Restart: {performRestart}");

            if (performRestart)
            {
                Console.WriteLine("Performing Restart");
                performRestartNow();
            }
        }

        private void performRestartNow()
        {

            // Restart here means the window's shutdown handler; nothing in this class starts the
            // server again.
            mainWindow.ShutdownServerButtonClick();

        }

        // Existing countdown timer event
        private void CountdownTimerElapsed(object sender, ElapsedEventArgs e, int remainingSeconds)
        {
            // remainingSeconds is passed by value, so the decrement below changes only this call's
            // copy, and shutdown happens only when a call passes 1 or less.
            Console.Write($"\rTime Remaining: {TimeSpan.FromSeconds(remainingSeconds)}");
            remainingSeconds--;
            if (remainingSeconds <= 0)
            {
                Console.WriteLine("\nTime's Up! Restarting the server...");
                timer.Stop();
                timer.Dispose();
                mainWindow.ShutdownServerButtonClick();
            }
        }
        #endregion
    }

}
