using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace FentaTro
{
    public partial class App : Application
    {
        [DllImport("kernel32.dll")]
        static extern bool AllocConsole();
        
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Check if "/console" argument is provided
            bool consoleArgumentProvided = false;
            // The switch is matched case-insensitively and anywhere in the argument list; the
            // first match is enough.
            foreach (var arg in e.Args)
            {
                if (arg.Equals("/console", StringComparison.OrdinalIgnoreCase))
                {
                    consoleArgumentProvided = true;
                    break;
                }
            }

            // If "/console" argument is provided, initialize console
            if (consoleArgumentProvided)
            {
                // The console only exists with the switch; without it the Console.WriteLine calls
                // elsewhere have no window to show in.
                AllocConsole();
            }

            // The main window builds itself in code, so it is created here rather than from a
            // StartupUri.
            new MainWindow().Show();
        }
    }

    // Extension method to parse strings to booleans
    public static class StringExtensions
    {
        /// <summary>
        /// Any input bool.TryParse rejects, including null, maps to false instead of throwing.
        /// </summary>
        public static bool ToBoolean(this string value)
        {
            return bool.TryParse(value, out bool result) && result;
        }
    }
}
