/*
 * Main window of a WPF server manager. The constructor first runs InitializeMainWindow, which
 * creates files, loads game, GUS and profile content, binds the server list and reads profile.ini
 * into an IniFile. It then builds the Discord bot, shows a development notice, and starts
 * automatic backups without waiting for them. The connect button switches profiles by copying the
 * combo box selection into profileNameTextBox and rerunning the loaders. Leaving that text box
 * rebuilds the profile list and the server count from profile.ini.
 */
using FentaTro.libs.windows;
using FentaTro.Resources;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.IO;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;
using Point = System.Windows.Point;
using ComboBox = System.Windows.Controls.ComboBox;
using Rectangle = System.Windows.Shapes.Rectangle;
using TextBox = System.Windows.Controls.TextBox;
using static System.Net.WebRequestMethods;
using Application = System.Windows.Application;
using File = System.IO.File;
using System.Xaml;
using Newtonsoft.Json.Linq;
using FentaTro.Resources.Auto_Backup;
using FentaTro.bot;


namespace FentaTro
{
public partial class MainWindow : Window
{
    /// <summary>
    /// Platform call into user32 that sets a window's title from its native handle.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SetWindowText")]
    private static extern int SetWindowText(IntPtr hWnd, string text);
    /// <summary>
    /// Bound as the ItemsSource of ServerComboBox, so items added to this collection appear in the
    /// list without rebinding.
    /// </summary>
    public ObservableCollection<string> ArkServers { get; set; }


    /// <summary>
    /// Download address of the SteamCMD installer archive.
    /// </summary>
    private readonly string DownloadUrl = "https://steamcdn-a.akamaihd.net/client/installer/steamcmd.zip";
    private Process serverProcess;
    /// <summary>
    /// Download address of a zipped Windows build of an RCON command line client.
    /// </summary>
    private readonly string mcRconDL = "https://github.com/Tiiffi/mcrcon/releases/download/v0.7.2/mcrcon-0.7.2-windows-x86-64.zip"; // Direct download URL
    private IniFile iniFile;
    private ServerMonitor serverMonitor;
    private string latestVersionWeb; // Declare latestVersionWeb variable
    private readonly DiscordBot DiscordBotInstance;
    private bool isCancellationRequested = false;
    private bool isShutdownRunning = false;
    private JsonFile jsonFile;

    private int currentOccurrenceIndex = -1;
    private int GamecurrentOccurrenceIndex = -1;
    public MainWindow()
    {
        InitializeComponent();
        InitializeMainWindow();
        DiscordBotInstance = new DiscordBot();
        System.Windows.MessageBox.Show("ASA Manager is still in development.\nPlease report any bugs or non-functional buttons to Discord.\n Please Make sure you have .net versions: \n .net 4.7.2 \n .net 6.0");
        System.Console.WriteLine("ASA Manager is still in development.\nPlease report any bugs or non-functional buttons to Discord.\n Please Make sure you have .net versions: \n .net 4.7.2 \n .net 6.0");
        // The returned Task is not awaited, so the constructor carries on once CheckAutoBackup
        // first yields, and an exception inside it stays in the discarded task.
        StartAutoBackups();
    }
    private async Task StartAutoBackups()
    {
        // The backup helper gets this window so it can reach the window's members.
        backup AutoBackup = new backup(this);
        await AutoBackup.CheckAutoBackup();
    }
    #region ui calls

    private void Drag_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // DragMove throws InvalidOperationException unless the left button is down, so the drag
        // starts only after this check.
        if (e.LeftButton == MouseButtonState.Pressed)
        {
            if (sender is Rectangle rectangle)
            {
                Window window = Window.GetWindow(rectangle);
                Console.WriteLine("Rectangle MouseLeftButtonDown - Window: " + (window?.ToString() ?? "null")); // Add log message
                if (window != null)
                {
                    window.DragMove();
                }
                else
                {
                    Console.WriteLine("Window is null"); // Add log message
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
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        this.ResizeMode = ResizeMode.NoResize;
        // Only the second assignment lasts: the window can be minimized but not resized.
        this.ResizeMode = ResizeMode.CanMinimize;
    }

    #endregion ui calls

    /// <summary>
    /// Steps run in a fixed order. ServerComboBox is bound and iniFile is set only after every
    /// loader call above has finished.
    /// </summary>
    public void InitializeMainWindow()
    {
        CreateFilesIfNotExist();
        SaveVersionAndDirectory();
        BrowseButtonClick();
        FetchPublicIP();
        LoadGameContent();
        LoadAllGUSContent();
        LoadProfileFile();
        autoStartServer();
        IsUpdateAvailable();

        ArkServers = new ObservableCollection<string>();
        ServerComboBox.ItemsSource = ArkServers;

        string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini");
        // IniFile gets the file's text, not its path. If profile.ini does not exist beside the
        // program, File.ReadAllText throws and the constructor fails.
        iniFile = new IniFile(File.ReadAllText(filePath));
        RetrieveProfileInformation();

        loadItems();
    }

    private void RemoveProfileCreatorLogic_Click(object sender, RoutedEventArgs e)
    {
        var deleteProfile = new RemoveProfile(this);
        deleteProfile.Show();
    }
    private void AddProfileCreatorLogic_Click(object sender, RoutedEventArgs e)
    {
        var addProfile = new AddProfile(this);
        addProfile.ShowDialog();
    }

    private void ConnectButton_Click(object sender, RoutedEventArgs e)
    {
        // With YesNo buttons the result is Yes or No. The two branches below differ only in the
        // SaveSettings call made on Yes.
        MessageBoxResult profileSaveReminder = System.Windows.MessageBox.Show("Would you like to save you changes before changing profiles?", "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question);

        if (profileSaveReminder == MessageBoxResult.Yes)
        {
            // Settings are saved before the profile name changes, so they go to the profile that
            // was active until now.
            SaveSettings();
            // Get the selected server from the ComboBox
            var selectedServer = ServerComboBox.SelectedItem as string;
            if (selectedServer != null)
            {
                // The new name is in the text box before CreateFilesIfNotExist and the loaders run
                // again.
                profileNameTextBox.Text = selectedServer;

                CreateFilesIfNotExist();
                LoadGameContent();
                LoadAllGUSContent();
                LoadProfileFile();
            }
            else
            {
                // With no selection, nothing is reloaded, but on Yes the settings were already
                // saved.
                System.Windows.MessageBox.Show("Please select a server.");
                Console.WriteLine("Please Select a Server");
            }
        }

        if (profileSaveReminder == MessageBoxResult.No)
        {
            // Get the selected server from the ComboBox
            var selectedServer = ServerComboBox.SelectedItem as string;
            if (selectedServer != null)
            {
                profileNameTextBox.Text = selectedServer;

                CreateFilesIfNotExist();
                LoadGameContent();
                LoadAllGUSContent();
                LoadProfileFile();
            }
            else
            {
                System.Windows.MessageBox.Show("Please select a server.");
                Console.WriteLine("Please Select a Server");
            }
        }
    }
    /// <summary>
    /// The profile list and the server count label are rebuilt from profile.ini beside the
    /// program when the text box loses focus.
    /// </summary>
    private void ProfileNameTextBox_LostFocus(object sender, RoutedEventArgs e)
    {
        // profile.ini is read once, and the same text goes to both the list parser and the count
        // label.
        string profileIni = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.ini"));
        ParseProfiles(profileIni);
        UpdateServerCountLabel(profileIni);

    }
}
}
