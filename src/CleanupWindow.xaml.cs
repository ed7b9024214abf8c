/*
 * Shows a settings dialog that maps a memory slider and three check boxes to and from saved user
 * settings, and offers shortcut creation and data-folder maintenance. The constructor reads the
 * machine's physical memory, caps the slider, loads the saved values and only then sets
 * initialized, so MarkChanged ignores changes made while loading. Slider and check-box handlers
 * enable Apply, and the slider handler also refreshes a colored memory status. OK and Apply send
 * the values back through the login window's ApplySettings, while Cancel closes without sending
 * them. The shortcut and delete buttons ask for confirmation first, and the shortcut, open and
 * delete actions report any exception in a message box.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media;
using Microsoft.VisualBasic.Devices;
using WinForms = System.Windows.Forms;

public partial class CleanupWindow : MainWindow
{
    private const int BytesPerMegabyte = 1024 * 1024;
    /// <summary>
    /// One setting level is 1024 MB of slider value, so level 2 loads as 2048 MB.
    /// </summary>
    private const int MegabytesPerLevel = 1024;
    private const int MaximumMemory = 16384;
    private const int MinimumMemory = 256;
    private const int RecommendedMinimum = 1024;
    private const int RecommendedMaximum = 4096;
    /// <summary>
    /// Megabytes kept out of reach; a slider value above total memory minus this is flagged in red.
    /// </summary>
    private const int ReservedMemory = 1024;
    private const int CopyrightYear = 2016;

    private LoginWindow loginWindow;
    /// <summary>
    /// Stays false until the constructor finishes, so loading saved values never enables Apply.
    /// </summary>
    private bool initialized;
    private int totalMemory;

    internal CleanupWindow(LoginWindow loginWindow, UserSettings settings)
    {
        InitializeComponent();
        this.loginWindow = loginWindow;
        // Converts bytes to whole megabytes, so 8 GiB of RAM gives 8192.
        totalMemory = (int)(new ComputerInfo().TotalPhysicalMemory / BytesPerMegabyte);
        // The maximum is set before the value so the clamp on the next line uses the real cap.
        MemorySlider.Maximum = GetMaxMemory();
        // A saved level above what this machine allows is clamped, e.g. level 20 on an 8192 MB
        // machine loads as 8192.
        MemorySlider.Value = Math.Min(MemorySlider.Maximum, settings.Level * MegabytesPerLevel);
        VerboseCheckBox.IsChecked = settings.Verbose;
        LockedCheckBox.IsChecked = settings.Locked;
        HiddenCheckBox.IsChecked = settings.Hidden;
        UpdateMemoryStatus();
        ApplyButton.IsEnabled = false;
        VersionLabel.Content = string.Format(StringDecoder.GetCachedString229(), WinForms.Application.ProductVersion, CopyrightYear, Settings.Is64Bit ? StringDecoder.GetCachedString062() : StringDecoder.GetCachedString061());
        if (!PlatformProbe.IsLegacyPlatform())
        {
            VersionLabel.Content = VersionLabel.Content + StringDecoder.GetCachedString230();
        }
        initialized = true;
    }

    private int GetMaxMemory()
    {
        // Caps the slider at 16384 MB or the installed memory, whichever is smaller.
        return Math.Min(MaximumMemory, totalMemory);
    }

    public void SaveSettings()
    {
        // Dividing by 1024 and casting truncates, so a slider at 3000 MB saves as level 2.
        loginWindow.ApplySettings((int)(MemorySlider.Value / MegabytesPerLevel), VerboseCheckBox.IsChecked.Value, LockedCheckBox.IsChecked.Value, HiddenCheckBox.IsChecked.Value);
    }

    private void MarkChanged()
    {
        if (initialized)
        {
            ApplyButton.IsEnabled = true;
        }
    }

    private void UpdateMemoryStatus()
    {
        // Returns early while the label is still null.
        if (StatusLabel == null)
        {
            return;
        }
        int memory = (int)MemorySlider.Value;
        if (memory <= MinimumMemory)
        {
            StatusLabel.Foreground = Brushes.Crimson;
            StatusLabel.Content = StringDecoder.GetCachedString231();
            return;
        }
        // Checked before the recommended range, so on a 4096 MB machine a value of 3500 shows red
        // even though it lies within 1024–4096.
        if (memory > totalMemory - ReservedMemory)
        {
            StatusLabel.Foreground = Brushes.Crimson;
            StatusLabel.Content = StringDecoder.GetCachedString232();
            return;
        }
        if (memory >= RecommendedMinimum && memory <= RecommendedMaximum)
        {
            StatusLabel.Foreground = Brushes.ForestGreen;
            StatusLabel.Content = StringDecoder.GetCachedString233();
            return;
        }
        // 4096 itself is already caught by the range above, so this branch only handles values
        // above 4096.
        if (memory >= RecommendedMaximum)
        {
            StatusLabel.Foreground = Brushes.Gray;
            StatusLabel.Content = StringDecoder.GetCachedString234();
            return;
        }
        // Only values from 257 to 1023 MB fall through to this neutral status.
        StatusLabel.Foreground = Brushes.Black;
        StatusLabel.Content = StringDecoder.GetCachedString004();
    }

    private void OnOptionChanged(object sender, RoutedEventArgs e)
    {
        MarkChanged();
    }

    private void OnMemoryChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        MarkChanged();
        UpdateMemoryStatus();
    }

    private void OnOkClick(object sender, RoutedEventArgs e)
    {
        SaveSettings();
        Close();
    }

    private void OnApplyClick(object sender, RoutedEventArgs e)
    {
        SaveSettings();
        // Apply stays disabled until the next change calls MarkChanged again.
        ApplyButton.IsEnabled = false;
    }

    private void OnCancelClick(object sender, RoutedEventArgs e)
    {
        // Closes without calling SaveSettings, so changes made since the last Apply are not sent.
        Close();
    }

    private void OnShortcutsClick(object sender, RoutedEventArgs e)
    {
        if (WinForms.MessageBox.Show(StringDecoder.GetCachedString235(), StringDecoder.GetCachedString236(), WinForms.MessageBoxButtons.YesNo, WinForms.MessageBoxIcon.Question) != WinForms.DialogResult.Yes)
        {
            return;
        }
        try
        {
            OptionFlags flags = OptionFlags.Desktop;
            // Any exception from here on skips the remaining profiles, but shortcuts created
            // before it stay in place.
            StartupInstaller.InstallShortcut();
            StartupInstaller.CreateShortcuts(flags, StartupInstaller.CreateDefaultInfo());
            StringBuilder summary = new StringBuilder();
            foreach (InstallInfo info in loginWindow.GetAuthenticator().GetProfiles())
            {
                // Profiles whose folder is missing get no shortcut and no summary line.
                if (!info.FolderExists())
                {
                    continue;
                }
                // Required installs only get a shortcut when `VerboseCheckBox` is checked.
                if (info.IsRequired && VerboseCheckBox.IsChecked != true)
                {
                    continue;
                }
                StartupInstaller.CreateShortcuts(flags, StartupInstaller.CreateTargetInfo(info));
                summary.AppendLine(StringDecoder.GetCachedString237() + info.Name);
            }
            // The summary lists only the profiles that got a shortcut; the default shortcut
            // created above has no line.
            WinForms.MessageBox.Show(StringDecoder.GetCachedString238() + summary.ToString(), StringDecoder.GetCachedString236(), WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            WinForms.MessageBox.Show(StringDecoder.GetCachedString239() + ex.Message, StringDecoder.GetCachedString236(), WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Error);
        }
    }

    private void OnOpenFolderClick(object sender, RoutedEventArgs e)
    {
        try
        {
            if (!Directory.Exists(Settings.DataFolder))
            {
                Directory.CreateDirectory(Settings.DataFolder);
            }
            // Creating the folder first means Process.Start always receives an existing directory
            // to open.
            Process.Start(Settings.DataFolder);
        }
        catch (Exception ex)
        {
            WinForms.MessageBox.Show(StringDecoder.GetCachedString240() + ex.Message, StringDecoder.GetCachedString241(), WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Error);
        }
    }

    private void OnDeleteFolderClick(object sender, RoutedEventArgs e)
    {
        // Button2, No, is the default, so pressing Enter does not delete anything.
        if (WinForms.MessageBox.Show(StringDecoder.GetCachedString242(), StringDecoder.GetCachedString243(), WinForms.MessageBoxButtons.YesNo, WinForms.MessageBoxIcon.Warning, WinForms.MessageBoxDefaultButton.Button2) != WinForms.DialogResult.Yes)
        {
            return;
        }
        string[] folders = new string[]
        {
            Settings.DataFolder + StringDecoder.GetCachedString244(),
            Settings.DataFolder + StringDecoder.GetCachedString245()
        };
        try
        {
            foreach (string folder in folders)
            {
                // Subfolders that do not exist are skipped, so deleting twice still reports
                // success.
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }
        catch (Exception ex)
        {
            WinForms.MessageBox.Show(StringDecoder.GetCachedString246() + ex.Message, StringDecoder.GetCachedString243(), WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Error);
            // Returning here means the success message shows only when both subfolders were
            // removed or were already absent; a failure on the first skips the second.
            return;
        }
        WinForms.MessageBox.Show(StringDecoder.GetCachedString247(), StringDecoder.GetCachedString243(), WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Information);
    }
}
