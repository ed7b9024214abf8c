using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic;

/// <summary>
/// Makes shell shortcuts to a copy of the launcher kept in the data folder.
/// </summary>
internal static class StartupInstaller
{
	private static string InstalledPath
	{
		get { return Settings.DataFolder + Path.GetFileName(typeof(StartupInstaller).Assembly.Location); }
	}

	/// <summary>
	/// Copies the running launcher, with its settings, into the data folder once, so shortcuts
	/// point at a path that stays.
	/// </summary>
	internal static void InstallShortcut()
	{
		string source = typeof(StartupInstaller).Assembly.Location;
		if (File.Exists(InstalledPath))
		{
			return;
		}
		Directory.CreateDirectory(Settings.DataFolder);
		File.Copy(source, InstalledPath);
		if (File.Exists(source + ".config"))
		{
			File.Copy(source + ".config", InstalledPath + ".config");
		}
	}

	internal const string ProfileArgument = "profile";

	internal static StringPair CreateDefaultInfo()
	{
		return new StringPair(Application.ProductName, string.Empty);
	}

	/// <summary>
	/// The shortcut's arguments select the profile when the launcher starts.
	/// </summary>
	internal static StringPair CreateTargetInfo(InstallInfo info)
	{
		return new StringPair(info.Name, ProfileArgument + "=" + info.Folder);
	}

	/// <summary>
	/// Writes a shortcut in each place the flags name; false when none was written.
	/// </summary>
	internal static bool CreateShortcuts(OptionFlags flags, StringPair info)
	{
		bool written = false;
		foreach (OptionFlags place in new OptionFlags[] { OptionFlags.Desktop, OptionFlags.StartMenu })
		{
			if ((flags & place) == 0)
			{
				continue;
			}
			string folder = Environment.GetFolderPath(place == OptionFlags.Desktop ? Environment.SpecialFolder.Desktop : Environment.SpecialFolder.Programs);
			dynamic shell = Interaction.CreateObject("WScript.Shell");
			dynamic shortcut = shell.CreateShortcut(Path.Combine(folder, info.Key + ".lnk"));
			shortcut.TargetPath = InstalledPath;
			shortcut.Arguments = info.Value;
			shortcut.Save();
			written = true;
		}
		return written;
	}
}
