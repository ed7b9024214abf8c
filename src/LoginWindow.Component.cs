using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MethodInvoker = System.Windows.Forms.MethodInvoker;

public partial class LoginWindow : MainWindow
{
    public void RunWithArguments(string[] args, bool useDefault)
    {
        // State travels on a fresh object because MethodInvoker takes no arguments; each call gets
        // its own.
        ItemsLoader loader = new ItemsLoader();
        loader.Owner = this;
        loader.Values = args;
        loader.UseDefault = useDefault;
        InvokeOnUiThread(new MethodInvoker(loader.Populate));
    }

    public void RefreshStatus()
    {
        InvokeOnUiThread(new MethodInvoker(ResetState));
    }

    public void ResetForm()
    {
        InvokeOnUiThread(new MethodInvoker(HideWindow));
    }

    public void RunWithSender(object sender)
    {
        DispatchContext context = new DispatchContext();
        context.Owner = this;
        context.Value = sender;
        InvokeOnUiThread(new MethodInvoker(context.Assign));
    }

    private bool IsSenderExpected(object sender)
    {
        return sender == expectedSender;
    }

    /// <summary>
    /// Runs the action at once when already on the window's dispatcher thread; otherwise queues it
    /// asynchronously and returns before it runs.
    /// </summary>
    public void InvokeOnUiThread(MethodInvoker action)
    {
        if (!Dispatcher.CheckAccess())
        {
            Dispatcher.BeginInvoke(action, new object[0]);
            return;
        }
        action.Invoke();
    }

    internal CacheManager GetViewModel()
    {
        return authenticator;
    }

    /// <summary>
    /// Builds the visual tree in code; the flag makes repeat calls no-ops, so handlers are never
    /// attached twice.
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

        AccountsComboBox = new ComboBox();
        AccountsComboBox.SelectionChanged += OnProfileSelectionChanged;
        MainPanel.Children.Add(AccountsComboBox);

        LoginGrid = new Grid();
        LoginGrid.ColumnDefinitions.Add(new ColumnDefinition());
        LoginGrid.ColumnDefinitions.Add(new ColumnDefinition());

        ConnectButton = new Button();
        ConnectButton.Click += OnOpenPathClicked;
        Grid.SetColumn(ConnectButton, 0);
        LoginGrid.Children.Add(ConnectButton);

        CancelButton = new Button();
        CancelButton.Click += OnSubmitClicked;
        Grid.SetColumn(CancelButton, 1);
        LoginGrid.Children.Add(CancelButton);

        MainPanel.Children.Add(LoginGrid);

        OptionsPanel = new StackPanel();

        ShowPasswordCheck = new CheckBox();
        OptionsPanel.Children.Add(ShowPasswordCheck);

        AutoLoginCheck = new CheckBox();
        OptionsPanel.Children.Add(AutoLoginCheck);

        ConnectButton2 = new Button();
        ConnectButton2.Click += LoginButton_Click;
        OptionsPanel.Children.Add(ConnectButton2);

        HelpButton = new Button();
        HelpButton.Click += OpenSettingsDialog;
        OptionsPanel.Children.Add(HelpButton);

        HelpLink = new Hyperlink();
        HelpLink.RequestNavigate += OnRequestNavigate;
        TextBlock helpText = new TextBlock();
        helpText.Inlines.Add(HelpLink);
        OptionsPanel.Children.Add(helpText);

        MainPanel.Children.Add(OptionsPanel);

        root.Children.Add(MainPanel);

        ProgressGrid = new Grid();

        ErrorLabel = new Label();
        ProgressGrid.Children.Add(ErrorLabel);

        LoadingBar = new ProgressBar();
        ProgressGrid.Children.Add(LoadingBar);

        FooterText = new TextBlock();
        ProgressGrid.Children.Add(FooterText);

        root.Children.Add(ProgressGrid);

        Content = root;
    }
}
