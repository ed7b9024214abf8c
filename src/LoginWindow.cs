/*
 * A WPF login window that restores the saved user name, profile and remembered password at
 * startup, then queues profile loading on a thread-pool thread. Buttons are enabled according to
 * whether the selected profile resolves through the authenticator, and folder existence is cached
 * per profile. Sign-in validates on the UI thread, then passes the credentials, the resolved
 * profile entry and the option flags to a thread-pool worker. Form values are written back to the
 * shared UserSettings instance.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media.Animation;

public partial class LoginWindow : MainWindow, IDialogService
{
    private StackPanel MainPanel;
    private TextBlock StatusText;
    private TextBox UserNameBox;
    private PasswordBox PasswordInput;
    private Hyperlink ForgotPasswordLink;
    private TextBlock ErrorText;
    private CheckBox RememberMeCheck;
    private ComboBox ProfileComboBox;
    private Grid ProfileButtonsGrid;
    private Button OpenFolderButton;
    private Button ShortcutButton;
    private StackPanel OptionsPanel;
    private CheckBox DesktopCheck;
    private CheckBox StartMenuCheck;
    private Button LoginButton;
    private Button SettingsButton;
    private Hyperlink HelpLink;
    private Grid ProgressGrid;
    private Label ProgressLabel;
    private ProgressBar LoadingBar;
    private TextBlock FooterText;

    private CacheManager authenticator;
    // Whether each profile's folder exists, until work ends.
    private BoolCache folderCache = new BoolCache();
    // Only progress from this sender is shown.
    private object expectedSender;
    private bool isBusy;
    private bool isClosing;
    private bool isConnecting;
    private bool bypassConfirm;
    private bool isComponentLoaded;
    private int throttleMilliseconds;
    private DateTime lastAttemptTime;
    private DoubleAnimation fadeAnimation;
    private bool? DebugMode;

    public LoginWindow()
    {
        InitializeComponent();
        InitializeAnimation();
        Closing += OnWindowClosing;
        UserSettings settings = UserSettings.GetInstance();
        // A shortcut made for a profile starts the launcher with it selected.
        settings.Mode = ArgumentParser.GetArgumentValue(StartupInstaller.ProfileArgument) ?? settings.Mode;
        UserNameBox.Text = settings.UserName;
        if (settings.Password != null)
        {
            KeySchedule keys = new KeySchedule();
            // This reverses the encoding in CollectForm: Base64-decode, AES-decrypt with a fresh
            // KeySchedule's key and IV, then UTF-8-decode. Both sides must use the same schedule.
            // Ticking remember-me reflects that a password was stored.
            PasswordInput.Password = Encoding.UTF8.GetString(AesEncryptor.Decrypt(Convert.FromBase64String(settings.Password), keys.KeyBytes, keys.IvBytes));
            RememberMeCheck.IsChecked = true;
        }
        // The authenticator must exist before RefreshControls, which queries it for the selected
        // profile.
        authenticator = new CacheManager(this);
        RefreshControls();
        ThreadPool.QueueUserWorkItem(authenticator.LoadProfiles);
    }

    void IComponentConnector.Connect(int connectionId, object target)
    {
        // The tree is built in code, so there is nothing to connect.
    }

    private void LoginButton_Click(object sender, RoutedEventArgs e)
    {
        string message = ValidateInput();
        ErrorText.Text = message;
        // ValidateInput returns null when the input is acceptable. Assigning its result first also
        // clears any earlier error once the input is valid.
        if (message != null)
        {
            return;
        }
        // All control values are read here on the UI thread, because the worker thread cannot
        // touch WPF controls.
        ThreadPool.QueueUserWorkItem(DispatchLogin, new LoginRequest(UserNameBox.Text, PasswordInput.Password, authenticator.FindEntry(ProfileComboBox.Text), GetOptionFlags()));
    }

    private void OpenSettingsDialog(object sender, RoutedEventArgs e)
    {
        CleanupWindow dialog = new CleanupWindow(this, UserSettings.GetInstance());
        dialog.Owner = this;
        dialog.ShowDialog();
    }

    internal void ApplySettings(int level, bool verbose, bool locked, bool hidden)
    {
        UserSettings settings = UserSettings.GetInstance();
        settings.Level = level;
        settings.Verbose = verbose;
        settings.Locked = locked;
        settings.Hidden = hidden;
        settings.Save();
    }

    /// <summary>
    /// Stores the form; the password only while it is to be remembered.
    /// </summary>
    private void CollectForm()
    {
        UserSettings settings = UserSettings.GetInstance();
        settings.UserName = UserNameBox.Text;
        InstallInfo? info = authenticator.FindProfile(ProfileComboBox.Text);
        if (info.HasValue)
        {
            settings.Mode = info.Value.Folder;
        }
        // The password is cleared first, so unticking remember-me erases a previously stored
        // password on the next save.
        settings.Password = null;
        if (RememberMeCheck.IsChecked == true)
        {
            KeySchedule keys = new KeySchedule();
            settings.Password = Convert.ToBase64String(AesEncryptor.Encrypt(Encoding.UTF8.GetBytes(PasswordInput.Password), keys.KeyBytes, keys.IvBytes));
        }
        settings.Save();
    }

    private void SelectProfile(string folder)
    {
        // A match needs both the folder and a name that is already listed in the combo box. With
        // no match, FirstOrDefault gives the default value, whose null Name clears the selection.
        InstallInfo info = authenticator.GetProfiles().FirstOrDefault(entry => entry.Folder == folder && ProfileComboBox.Items.Contains(entry.Name));
        ProfileComboBox.SelectedItem = info.Name;
    }

    /// <summary>
    /// Sign-in and shortcuts need a selected profile; opening its folder needs the folder too.
    /// </summary>
    private void RefreshControls()
    {
        InstallInfo? info = authenticator.FindProfile(ProfileComboBox.SelectedItem as string);
        LoginButton.IsEnabled = info.HasValue;
        ShortcutButton.IsEnabled = info.HasValue;
        // The short-circuit means the folder cache is consulted only when a profile resolves.
        OpenFolderButton.IsEnabled = info.HasValue && folderCache.GetOrCompute(info.Value);
    }

    private void OnUserNameChanged(object sender, TextChangedEventArgs e)
    {
        // Any edit to the credentials hides the last validation message.
        ErrorText.Text = null;
    }

    private void OnPasswordChanged(object sender, RoutedEventArgs e)
    {
        ErrorText.Text = null;
    }

    private void OnProfileSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        RefreshControls();
    }
}
