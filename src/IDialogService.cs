using System.Windows.Forms;

/// <summary>
/// What CacheManager asks of its window; LoginWindow implements it.
/// </summary>
internal interface IDialogService
{
	void ShowPageMessage(string content);

	void ShowMessage(string content);

	void ShowMessageDelayed(string content, int row);

	void WriteHeader(int row, object object1 = null);

	void WriteNowProgress(string content, object object1 = null);

	DialogResult ShowConfirmation(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

	void RunWithArguments(string[] args, bool useDefault);

	void RunWithSender(object sender);

	void ResetForm();

	void RefreshStatus();

	void InvokeUiUpdate();
}
