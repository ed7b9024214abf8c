using System;
using System.Windows;

internal static class App
{
	/// <summary>
	/// WPF's Application needs an STA thread, and Run throws without it.
	/// </summary>
	[STAThread]
	private static void Main()
	{
		new Application().Run(new LoginWindow());
	}

	internal static void ExitApplication(int exitCode)
	{
		// Ends the process at once, even while foreground threads are still running.
		Environment.Exit(exitCode);
	}
}
