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
		// UpdateProgressState runs only after the 100 ms fade from 0 to 1 finishes.
		fadeAnimation.Completed += UpdateProgressState;
	}
	public void ShowPageMessage(string content)
	{
		PageRequest request = new PageRequest();
		request.Owner = this;
		request.Text = content;
		// Each call builds its own request object, so overlapping calls from other threads never
		// share the text they queue.
		InvokeOnUiThread(new WF.MethodInvoker(request.ApplyStatus));
	}
	public void ShowMessage(string content)
	{
		// Passes DebugMode == true rather than DebugMode, so a false or null value both give
		// false.
		ShowMessageWithOptions(content, DebugMode == true, 0);
	}
	public void ShowMessageDelayed(string content, int row)
	{
		ShowMessageWithOptions(content, DebugMode == true, row);
	}
	public void ShowMessageWithOptions(string content, bool SupplyCodeInfo, int row)
	{
		MessageRequest request = new MessageRequest();
		request.Owner = this;
		request.Content = content;
		request.Maximum = row;
		request.IsIndeterminate = SupplyCodeInfo;
		InvokeOnUiThread(new WF.MethodInvoker(request.ApplyState));
	}
	public void WriteHeader(int row, object object1 = null)
	{
		ActionRequest request = new ActionRequest();
		request.Owner = this;
		request.Item = object1;
		request.Progress = row;
		InvokeOnUiThread(new WF.MethodInvoker(request.ApplyProgress));
	}
	public void WriteNowProgress(string content, object object1 = null)
	{
		NamedActionRequest request = new NamedActionRequest();
		request.Owner = this;
		request.Data = object1;
		request.Label = content;
		InvokeOnUiThread(new WF.MethodInvoker(request.ApplyText));
	}
	/// <summary>
	/// Excepiton becomes the dialog message and StackTrace its caption.
	/// </summary>
	public WF.DialogResult ShowConfirmation(string Excepiton, string StackTrace, WF.MessageBoxButtons Button, WF.MessageBoxIcon icon)
	{
		ConfirmRequest request = new ConfirmRequest();
		request.Message = Excepiton;
		request.Caption = StackTrace;
		request.Buttons = Button;
		request.Icon = icon;
		// Dispatcher.Invoke is synchronous, so the calling thread waits here until the user closes
		// the dialog; the empty argument array matches Show2 taking no parameters.
		return (WF.DialogResult)Dispatcher.Invoke(new Func<WF.DialogResult>(request.Show2), new object[0]);
	}
	public void InvokeUiUpdate()
	{
		InvokeOnUiThread(new WF.MethodInvoker(RefreshContent));
	}
}
