/*
 * Gives the login window helpers for showing, hiding and closing itself, plus request objects that
 * push status text, busy state and progress values into its controls. MessageRequest.ApplyState
 * switches busy mode on or off. Every call resets the progress bar and footer. Only a change in
 * busy state toggles the overlay, the main panel and the cleanup.
 */
using System;
using System.Windows;
using System.Windows.Markup;

public partial class LoginWindow : MainWindow, IComponentConnector
{
    private void OnFadeCompleted(object sender, EventArgs e)
    {
        // A new busy state may have started while the fade ran, so the bar keeps animating in that
        // case.
        if (!isBusy)
        {
            LoadingBar.IsIndeterminate = false;
        }
    }

    private void ShowWindow()
    {
        Show();
    }

    private void CloseWithoutConfirm()
    {
        bypassConfirm = true;
        Close();
    }

    private void HideWindow()
    {
        Hide();
    }

    private class LoginRequest
    {
        public string User;
        public string Password;
        public InstallInfo Profile;
        public OptionFlags Flags;
        public LoginRequest(string user, string password, InstallInfo profile, OptionFlags flags)
        {
            User = user;
            Password = password;
            Profile = profile;
            Flags = flags;
        }
    }

    private sealed class PageRequest
    {
        public LoginWindow Owner;
        public string Text;

        internal void ApplyStatus()
        {
            // Any applied status clears isClosing, and null or empty Text hides the label
            // entirely.
            Owner.isClosing = false;
            if (string.IsNullOrEmpty(Text))
            {
                Owner.StatusText.Text = StringDecoder.GetCachedString004();
                Owner.StatusText.Visibility = Visibility.Collapsed;
            }
            else
            {
                Owner.StatusText.Text = Text;
                Owner.StatusText.Visibility = Visibility.Visible;
            }
        }
    }

    private sealed class MessageRequest
    {
        public LoginWindow Owner;
        public string Content;
        public int Maximum;
        public bool IsIndeterminate;

        internal void ApplyState()
        {
            bool wasBusy = Owner.isBusy;
            // Busy mode is driven by Content alone, so a null Content ends it.
            Owner.isBusy = Content != null;
            Owner.ProgressLabel.Content = Content;
            Owner.LoadingBar.Maximum = Maximum;
            Owner.LoadingBar.IsIndeterminate = IsIndeterminate;
            Owner.LoadingBar.Value = 0;
            Owner.FooterText.Text = null;
            // When the busy state is unchanged, for example a second busy message, only the label
            // and bar are replaced, with Value reset to 0.
            if (Owner.isBusy == wasBusy)
            {
                return;
            }
            Owner.ProgressGrid.Visibility = Visibility.Visible;
            Owner.ProgressGrid.IsHitTestVisible = Owner.isBusy;
            // Passing null removes any running opacity animation when entering busy mode, while
            // leaving it starts fadeAnimation.
            Owner.ProgressGrid.BeginAnimation(UIElement.OpacityProperty, Owner.isBusy ? null : Owner.fadeAnimation);
            Owner.MainPanel.IsEnabled = !Owner.isBusy;
            if (!Owner.isBusy)
            {
                Owner.expectedSender = null;
                if (!Owner.isConnecting)
                {
                    Owner.folderCache.Clear();
                }
                if (!Owner.isClosing)
                {
                    // A null status is applied only when no close is under way.
                    Owner.ShowStatus(null);
                }
            }
            Owner.RefreshControls();
        }
    }

    private sealed class ActionRequest
    {
        public LoginWindow Owner;
        public object Sender;
        public int Progress;

        internal void ApplyProgress()
        {
            // Progress reported by any sender other than the expected one is dropped, so an
            // earlier operation cannot move the bar.
            if (Owner.IsSenderExpected(Sender))
            {
                Owner.LoadingBar.Value = Progress;
            }
        }
    }

    private sealed partial class NamedActionRequest
    {
        public LoginWindow Owner;
        public object Sender;
        public string Text;
    }
}
