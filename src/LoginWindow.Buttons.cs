/*
 * Handles closing of the login window and two buttons, each acting on the profile named in
 * ProfileComboBox. Closing can be vetoed by a prompt while work is busy; otherwise CollectForm
 * runs. The shortcut button confirms, then installs and creates a desktop shortcut for the
 * profile's entry, reporting the outcome in message boxes. The folder button builds a path from
 * the entry and opens it only if it exists.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.ComponentModel;

public partial class LoginWindow : MainWindow {
  private void OnWindowClosing(object sender, CancelEventArgs e) {
    // The prompt appears only when bypassConfirm is false and isBusy is true; otherwise closing
    // goes straight to CollectForm.
    if(!bypassConfirm && isBusy) {
      if(System.Windows.Forms.MessageBox.Show(StringDecoder.GetCachedString220(), StringDecoder.GetCachedString221(), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No) {    // 終了ボタンが押されたとき終了を取り消しCancelプロパティをTrueにする。
        e.Cancel = true;
        return;
      }
    }
    // Reached only when closing is not cancelled, because the No branch returns first.
    CollectForm();
  }
  private void OnShortcutClicked(object sender, RoutedEventArgs e) {
    // Any answer other than Yes, including dismissing the dialog, abandons the action.
    if(System.Windows.Forms.MessageBox.Show(StringDecoder.GetCachedString206() + ProfileComboBox.Text + StringDecoder.GetCachedString207(), StringDecoder.GetCachedString208(), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) {
      return;
    }
    try {
      // InstallShortcut and CreateShortcuts share one try, so an exception from either ends in the
      // error box.
      StartupInstaller.InstallShortcut();
      // The boolean from CreateShortcuts picks the information or warning message.
      if(StartupInstaller.CreateShortcuts(OptionFlags.Desktop, StartupInstaller.CreateTargetInfo(authenticator.FindEntry(ProfileComboBox.Text)))) {
        System.Windows.Forms.MessageBox.Show(StringDecoder.GetCachedString209() + ProfileComboBox.Text + StringDecoder.GetCachedString210(), StringDecoder.GetCachedString208(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
      } else {
        System.Windows.Forms.MessageBox.Show(StringDecoder.GetCachedString211() + ProfileComboBox.Text + StringDecoder.GetCachedString212(), StringDecoder.GetCachedString208(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
      }
    } catch (Exception ex) {
      System.Windows.Forms.MessageBox.Show(StringDecoder.GetCachedString213() + ex.Message, StringDecoder.GetCachedString201(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
    }
  }
  private void OnOpenPathClicked(object sender, RoutedEventArgs e) {
    InstallInfo entry = authenticator.FindEntry(ProfileComboBox.Text);
    // Plain concatenation, so DataFolder and Folder must already carry any separators the path
    // needs.
    string folder = Settings.DataFolder + entry.Folder + StringDecoder.GetCachedString214();
    if(System.IO.Directory.Exists(folder)) {
      try {
        System.Diagnostics.Process.Start(folder);
      } catch (Exception ex) {
        System.Windows.Forms.MessageBox.Show(StringDecoder.GetCachedString215() + ex.Message, StringDecoder.GetCachedString216(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    } else {
      // This warning names the entry's Name, not the combo box text.
      System.Windows.Forms.MessageBox.Show(StringDecoder.GetCachedString217() + entry.Name + StringDecoder.GetCachedString218(), StringDecoder.GetCachedString219(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
    }
  }
}
