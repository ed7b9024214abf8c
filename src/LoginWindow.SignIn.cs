using System;
using System.Linq;
using System.Threading;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

public partial class LoginWindow : MainWindow, System.Windows.Markup.IComponentConnector
{

    /// <summary>
    /// Returns null when the input passes, otherwise the message to show for the first check that
    /// fails.
    /// </summary>
    string ValidateInput()
    {
        // The trimmed name is written back to the box, so the later checks and the sign-in use the
        // same value the user now sees.
        UserNameBox.Text = UserNameBox.Text.Trim();
        if (UserNameBox.Text.Length == 0)
        {
            return StringDecoder.GetCachedString202();
        }
        if (PasswordInput.Password.Length == 0)
        {
            return StringDecoder.GetCachedString202();
        }
        if (UserNameBox.Text.IndexOf((char)Module.bw<int>(15762626u)) != Module.br<int>(3656683556u))
        {
            return StringDecoder.GetCachedString203();
        }
        if (!System.Text.RegularExpressions.Regex.IsMatch(UserNameBox.Text, StringDecoder.GetCachedString204()))
        {
            return StringDecoder.GetCachedString205();
        }
        return null;
    }

    void DispatchLogin(object state)
    {
        // Throws InvalidCastException if the worker is given any state other than a LoginRequest.
        LoginRequest request = (LoginRequest)state;
        authenticator.SignInAndPlay(request.User, request.Password, request.Profile, request.Flags);
        // Throttling runs after the request on the worker thread, so the wait never blocks the
        // window.
        ThrottleAttempts();
    }

    void ThrottleAttempts()
    {
        if (throttleMilliseconds > Module.bu<int>(3445972705u))
        {
            int timeout;
            if (throttleMilliseconds > Module.br<int>(2801290247u))
            {
                timeout = Module.bx<int>(3111309299u);
            }
            else
            {
                timeout = Module.cb<int>(2633813588u);
            }
            int waited = (int)(DateTime.Now - lastAttemptTime).TotalMilliseconds;
            // The remaining wait is clamped between two bounds; a negative remainder is raised to
            // the lower bound.
            int sleepTime = Math.Min(Module.ca<int>(3268417708u), Math.Max(Module.bs<int>(991015877u), timeout - waited));
            if (sleepTime > Module.bv<int>(2673783850u))
            {
                Thread.Sleep(sleepTime);
            }
        }
        // Stamped after any sleep, so the next gap is measured from the end of this attempt.
        lastAttemptTime = DateTime.Now;
        // The count grows on every attempt, so later attempts pass the thresholds above and wait
        // longer.
        throttleMilliseconds += Module.br<int>(3515885387u);
    }

    OptionFlags GetOptionFlags()
    {
        // While the options are hidden, a fixed value is returned and the boxes are ignored.
        if (OptionsPanel.Visibility != Visibility.Visible)
        {
            return (OptionFlags)Module.bx<int>(3432850668u);
        }
        OptionFlags flags = (OptionFlags)Module.bs<int>(991015877u);
        // IsChecked is a nullable bool, so an undetermined box never equals either value and adds
        // no flag.
        if (DesktopCheck.IsChecked == (Module.bt<int>(590717188u) != 0))
        {
            flags = (OptionFlags)((int)flags | Module.cb<int>(329452183u));
        }
        if (StartMenuCheck.IsChecked == (Module.ca<int>(4281093034u) != 0))
        {
            flags = (OptionFlags)((int)flags | Module.cb<int>(2638089142u));
        }
        return flags;
    }
}
