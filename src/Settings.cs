using System;
using System.Configuration;
using System.IO;

/// <summary>
/// Where the launcher keeps its files and which server and game it uses; ServerUrl and JavaPath
/// come from App.config.
/// </summary>
internal static class Settings
{
	// Ends with a separator, as the callers concatenate it.
	internal static string DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), typeof(Settings).Assembly.GetName().Name) + Path.DirectorySeparatorChar;

	internal static bool Is64Bit = Environment.Is64BitOperatingSystem;

	internal static string ServerUrl = ConfigurationManager.AppSettings["ServerUrl"] ?? "http://localhost:8080/";

	internal static string JavaPath = ConfigurationManager.AppSettings["JavaPath"] ?? "javaw";
}

internal static class PlatformProbe
{
	/// <summary>
	/// True on Windows before Vista.
	/// </summary>
	internal static bool IsLegacyPlatform()
	{
		return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major < 6;
	}
}

/// <summary>
/// The places a shortcut is made in.
/// </summary>
[Flags]
internal enum OptionFlags
{
	Desktop = 1,
	StartMenu = 2
}

/// <summary>
/// The hash that a download entry carries.
/// </summary>
internal enum Priority
{
	Md5,
	Sha1,
	Sha256
}

internal static class ArgumentParser
{
	internal static string[] Arguments = Environment.GetCommandLineArgs();

	/// <summary>
	/// The value of the argument name=value, or null when it is absent.
	/// </summary>
	internal static string GetArgumentValue(string name)
	{
		foreach (string argument in Arguments)
		{
			if (argument.StartsWith(name + "=", StringComparison.Ordinal))
			{
				return argument.Substring(name.Length + 1);
			}
		}
		return null;
	}
}
