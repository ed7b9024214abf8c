using System.Windows.Forms;

/// <summary>
/// What CacheManager asks of its window; LoginWindow implements it.
/// </summary>
internal interface IDialogService
{
	void ShowStatus(string content);

	void ShowMessage(string content);

	void ShowMessageWithMaximum(string content, int maximum);

	/// <summary>
	/// LoginWindow compares sender by reference with its expected sender.
	/// </summary>
	void ShowProgress(int progress, object sender = null);

	void ShowProgressText(string text, object sender = null);

	/// <summary>
	/// The test double always answers OK, so flows that ask never wait for a user.
	/// </summary>
	DialogResult ShowConfirmation(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

	void ShowProfiles(string[] names, bool useDefault);

	/// <summary>
	/// Sets the sender that later ShowProgress calls are matched against.
	/// </summary>
	void SetProgressSender(object sender);

	/// <summary>
	/// LoginWindow queues these requests when called off the UI thread and returns before they run.
	/// </summary>
	void RequestHide();

	void RequestClose();

	void RequestShow();
}
