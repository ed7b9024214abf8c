public partial class LoginWindow : MainWindow {
    private sealed partial class NamedActionRequest
    {
        /// <summary>
        /// Sets the footer to Text only when Owner.IsSenderExpected accepts this request's Sender,
        /// and otherwise leaves the footer unchanged.
        /// </summary>
        internal void ApplyText()
        {
            if (Owner.IsSenderExpected(Sender))
            {
                Owner.FooterText.Text = Text;
            }
        }
    }

    private sealed class ConfirmRequest
    {
        public string Message;
        public string Caption;
        public System.Windows.Forms.MessageBoxButtons Buttons;
        public System.Windows.Forms.MessageBoxIcon Icon;

        internal System.Windows.Forms.DialogResult Show()
        {
            // Blocks until the user closes the modal box, then returns the button they chose.
            return System.Windows.Forms.MessageBox.Show(Message, Caption, Buttons, Icon);
        }
    }

    private sealed class ItemsLoader
    {
        public LoginWindow Owner;
        public string[] Names;
        public bool UseDefault;

        internal void Populate()
        {
            // Looks up the profile from the combo box text before Items.Clear runs, so the lookup
            // uses the entry in place before the list is rebuilt.
            InstallInfo? info = Owner.authenticator.FindProfile(Owner.ProfileComboBox.Text);
            string folder = info.HasValue ? info.GetValueOrDefault().Folder : null;
            Owner.ProfileComboBox.Items.Clear();
            foreach (string name in Names)
            {
                Owner.ProfileComboBox.Items.Add(name);
            }
            // With UseDefault, reselects the found profile's folder, which is null when none
            // matched; otherwise selects the mode from user settings.
            Owner.SelectProfile(UseDefault ? folder : UserSettings.GetInstance().Mode);
            Owner.RefreshControls();
        }
    }

    private sealed class DispatchContext
    {
        public LoginWindow Owner;
        public object Sender;

        internal void Assign()
        {
            // Records Sender on the owner for the later IsSenderExpected checks.
            Owner.expectedSender = Sender;
        }
    }
}
