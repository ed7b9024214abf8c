/*
 * Routes window requests onto the WPF dispatcher thread and builds the login window's controls in
 * code; each public request wraps its work in a MethodInvoker passed to InvokeOnUiThread.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MethodInvoker = System.Windows.Forms.MethodInvoker;

public partial class LoginWindow : MainWindow
{
    public void ShowProfiles(string[] names, bool useDefault)
    {
        // Arguments are stored on a helper object so its parameterless Populate method can run
        // later on the UI thread.
        ItemsLoader loader = new ItemsLoader();
        loader.Owner = this;
        loader.Names = names;
        loader.UseDefault = useDefault;
        InvokeOnUiThread(new MethodInvoker(loader.Populate));
    }

    public void RequestClose()
    {
        InvokeOnUiThread(new MethodInvoker(CloseWithoutConfirm));
    }

    public void RequestHide()
    {
        InvokeOnUiThread(new MethodInvoker(HideWindow));
    }

    public void SetProgressSender(object sender)
    {
        DispatchContext context = new DispatchContext();
        context.Owner = this;
        context.Sender = sender;
        InvokeOnUiThread(new MethodInvoker(context.Assign));
    }

    private bool IsSenderExpected(object sender)
    {
        return sender == expectedSender;
    }

    public void InvokeOnUiThread(MethodInvoker action)
    {
        if (!Dispatcher.CheckAccess())
        {
            // BeginInvoke only queues the action, so off-thread callers return before it runs.
            Dispatcher.BeginInvoke(action, new object[0]);
            return;
        }
        action.Invoke();
    }

    internal CacheManager GetAuthenticator()
    {
        return authenticator;
    }

    /// <summary>
    /// The isComponentLoaded flag makes repeated calls do nothing.
    /// </summary>
    public void InitializeComponent()
    {
        if (isComponentLoaded)
            return;
        isComponentLoaded = true;

        Grid root = new Grid();

        MainPanel = new StackPanel();

        StatusText = new TextBlock();
        MainPanel.Children.Add(StatusText);

        UserNameBox = new TextBox();
        UserNameBox.TextChanged += OnUserNameChanged;
        MainPanel.Children.Add(UserNameBox);

        PasswordInput = new PasswordBox();
        PasswordInput.PasswordChanged += OnPasswordChanged;
        MainPanel.Children.Add(PasswordInput);

        ForgotPasswordLink = new Hyperlink();
        ForgotPasswordLink.RequestNavigate += OnRequestNavigate;
        TextBlock forgotPasswordText = new TextBlock();
        forgotPasswordText.Inlines.Add(ForgotPasswordLink);
        MainPanel.Children.Add(forgotPasswordText);

        ErrorText = new TextBlock();
        MainPanel.Children.Add(ErrorText);

        RememberMeCheck = new CheckBox();
        MainPanel.Children.Add(RememberMeCheck);

        ProfileComboBox = new ComboBox();
        ProfileComboBox.SelectionChanged += OnProfileSelectionChanged;
        MainPanel.Children.Add(ProfileComboBox);

        ProfileButtonsGrid = new Grid();
        ProfileButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition());
        ProfileButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition());

        OpenFolderButton = new Button();
        OpenFolderButton.Click += OnOpenPathClicked;
        Grid.SetColumn(OpenFolderButton, 0);
        ProfileButtonsGrid.Children.Add(OpenFolderButton);

        ShortcutButton = new Button();
        ShortcutButton.Click += OnShortcutClicked;
        Grid.SetColumn(ShortcutButton, 1);
        ProfileButtonsGrid.Children.Add(ShortcutButton);

        MainPanel.Children.Add(ProfileButtonsGrid);

        OptionsPanel = new StackPanel();

        DesktopCheck = new CheckBox();
        OptionsPanel.Children.Add(DesktopCheck);

        StartMenuCheck = new CheckBox();
        OptionsPanel.Children.Add(StartMenuCheck);

        LoginButton = new Button();
        LoginButton.Click += LoginButton_Click;
        OptionsPanel.Children.Add(LoginButton);

        SettingsButton = new Button();
        SettingsButton.Click += OpenSettingsDialog;
        OptionsPanel.Children.Add(SettingsButton);

        HelpLink = new Hyperlink();
        HelpLink.RequestNavigate += OnRequestNavigate;
        TextBlock helpText = new TextBlock();
        helpText.Inlines.Add(HelpLink);
        OptionsPanel.Children.Add(helpText);

        MainPanel.Children.Add(OptionsPanel);

        root.Children.Add(MainPanel);

        ProgressGrid = new Grid();

        ProgressLabel = new Label();
        ProgressGrid.Children.Add(ProgressLabel);

        LoadingBar = new ProgressBar();
        ProgressGrid.Children.Add(LoadingBar);

        FooterText = new TextBlock();
        ProgressGrid.Children.Add(FooterText);

        root.Children.Add(ProgressGrid);

        Content = root;
    }
}
