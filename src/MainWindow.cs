using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

/// <summary>
/// Base of the launcher's windows.
/// </summary>
public class MainWindow : Window
{
	/// <summary>
	/// Opens the link in the shell.
	/// </summary>
	protected void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
	{
		Process.Start(e.Uri.AbsoluteUri);
		e.Handled = true;
	}
}
