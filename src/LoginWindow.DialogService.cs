/*
 * Routes status, message, progress and confirmation updates for the login window to the UI thread.
 * Each update method fills a small request object with the window as Owner plus its data, then
 * passes that object's parameterless method as a MethodInvoker to InvokeOnUiThread. Only
 * ShowConfirmation waits for a result, reading the chosen DialogResult back through the
 * Dispatcher.
 */
using System;
using System.Windows.Media.Animation;
using WF = System.Windows.Forms;

public partial class LoginWindow : MainWindow, System.Windows.Markup.IComponentConnector
{
	void InitializeAnimation()
	{
		fadeAnimation = new DoubleAnimation();
		fadeAnimation.From = 0.0;
		fadeAnimation.To = 1.0;
		fadeAnimation.Duration = TimeSpan.FromMilliseconds(100.0);
		// OnFadeCompleted runs only after the 100 ms fade from 0 to 1 finishes.
		fadeAnimation.Completed += OnFadeCompleted;
	}
	/// <summary>
	/// MethodInvoker takes no arguments, so the text travels inside the request object whose
	/// ApplyStatus is later invoked.
	/// </summary>
	public void ShowStatus(string content)
	{
		PageRequest request = new PageRequest();
		request.Owner = this;
		request.Text = content;
		InvokeOnUiThread(new WF.MethodInvoker(request.ApplyStatus));
	}
	public void ShowMessage(string content)
	{
		// Passes a maximum of 0; the indeterminate flag is set only when DebugMode equals true.
		ShowMessageWithOptions(content, DebugMode == true, 0);
	}
	public void ShowMessageWithMaximum(string content, int maximum)
	{
		ShowMessageWithOptions(content, DebugMode == true, maximum);
	}
	public void ShowMessageWithOptions(string content, bool isIndeterminate, int maximum)
	{
		MessageRequest request = new MessageRequest();
		request.Owner = this;
		request.Content = content;
		request.Maximum = maximum;
		request.IsIndeterminate = isIndeterminate;
		InvokeOnUiThread(new WF.MethodInvoker(request.ApplyState));
	}
	/// <summary>
	/// Sender defaults to null and is stored unchanged alongside the progress value.
	/// </summary>
	public void ShowProgress(int progress, object sender = null)
	{
		ActionRequest request = new ActionRequest();
		request.Owner = this;
		request.Sender = sender;
		request.Progress = progress;
		InvokeOnUiThread(new WF.MethodInvoker(request.ApplyProgress));
	}
	public void ShowProgressText(string text, object sender = null)
	{
		NamedActionRequest request = new NamedActionRequest();
		request.Owner = this;
		request.Sender = sender;
		request.Text = text;
		InvokeOnUiThread(new WF.MethodInvoker(request.ApplyText));
	}
	public WF.DialogResult ShowConfirmation(string message, string caption, WF.MessageBoxButtons buttons, WF.MessageBoxIcon icon)
	{
		ConfirmRequest request = new ConfirmRequest();
		request.Message = message;
		request.Caption = caption;
		request.Buttons = buttons;
		request.Icon = icon;
		// Dispatcher.Invoke is synchronous, so the calling thread waits here until the user closes
		// the dialog; the empty argument array matches Show taking no parameters.
		return (WF.DialogResult)Dispatcher.Invoke(new Func<WF.DialogResult>(request.Show), new object[0]);
	}
	/// <summary>
	/// ShowWindow is handed to InvokeOnUiThread the same way as the request methods.
	/// </summary>
	public void RequestShow()
	{
		InvokeOnUiThread(new WF.MethodInvoker(ShowWindow));
	}
}
