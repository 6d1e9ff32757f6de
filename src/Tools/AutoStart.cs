/*
 * Reads AutoStartServer from the ClientSettings section of profile.ini in the application
 * directory and, when it is true, starts the server through the main window. All the work runs
 * synchronously before the method returns an already completed task, so awaiting it adds no
 * further delay.
 */
using FentaTro.Resources;
using System;
using System.IO;
using System.Threading.Tasks;

namespace FentaTro.Tools
{
    class AutoStart
    {

        private MainWindow mainWindow;

        public AutoStart(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;
        }

        public Task isStartOnLaunch()
        { 
            string profilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini");

            // Read the contents of the file
            string existingContent = File.ReadAllText(profilePath);

            // Create an IniFile instance to work with the existing content
            IniFile iniFile = new IniFile(existingContent);

            bool autoStart = iniFile.GetValue("ClientSettings", "AutoStartServer").ToBoolean();
            if (autoStart)
            {
                Console.WriteLine("Starting Server...");
                mainWindow.StartServer();
            }
            else
            {
                Console.WriteLine("Auto Start Disabled, Skipping Server Launch"); 
            }
            return Task.CompletedTask;
        } 
    }
}
