using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;

internal sealed partial class CacheManager
{
	private const double BytesToMegabytes = 1.0 / (1024 * 1024);

	private IDialogService dialogService;

	// True while the game runs; the tamper guard ends it only then.
	private bool isGameRunning;

	private Process process;

	private InstallInfo[] profiles = new InstallInfo[0];

	public CacheManager(IDialogService dialogService)
	{
		this.dialogService = dialogService;
	}

	private DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
	{
		return dialogService.ShowConfirmation(text, caption, buttons, icon);
	}

	public string GetCacheFilePath()
	{
		return Settings.DataFolder + "profiles";
	}

	public InstallInfo[] GetProfiles()
	{
		return profiles;
	}

	public InstallInfo? FindProfile(string name)
	{
		foreach (InstallInfo info in profiles)
		{
			if (info.Name == name)
			{
				return info;
			}
		}
		return null;
	}

	public InstallInfo FindEntry(string name)
	{
		return FindProfile(name).GetValueOrDefault();
	}

	/// <summary>
	/// Downloads the profile list into the cache file and hands the enabled names to the window.
	/// Runs on a worker thread.
	/// </summary>
	public void LoadProfiles(object state)
	{
		dialogService.ShowMessageWithMaximum(StringDecoder.GetCachedString004(), 100);
		try
		{
			DownloadState download = new DownloadState();
			download.State = download;
			download.Scale = BytesToMegabytes;
			download.Gate = new SemaphoreSlim(0);
			download.Context = new ContextState { Owner = this };
			dialogService.SetProgressSender(download.State);
			Directory.CreateDirectory(Settings.DataFolder);
			DownloadFile(Settings.ServerUrl + "profiles", GetCacheFilePath(), download.Gate, download.OnDownloadProgress, download.OnDownloadCompleted);
			List<InstallInfo> list = new List<InstallInfo>();
			// Each line is Id|Name|Folder|IsEnabled|IsRequired.
			foreach (string line in File.ReadAllLines(GetCacheFilePath()))
			{
				string[] parts = line.Split('|');
				list.Add(new InstallInfo { Id = int.Parse(parts[0]), Name = parts[1], Folder = parts[2] + Path.DirectorySeparatorChar, IsEnabled = bool.Parse(parts[3]), IsRequired = bool.Parse(parts[4]) });
			}
			profiles = list.ToArray();
			dialogService.ShowProfiles(profiles.Where(info => info.IsEnabled).Select(info => info.Name).ToArray(), false);
		}
		catch (Exception exception)
		{
			ReportError(exception);
		}
		finally
		{
			dialogService.ShowMessage(null);
		}
	}

	/// <summary>
	/// Signs in, brings the profile's files up to date, makes the asked shortcuts and runs the
	/// game until it exits. Runs on a worker thread; any failure is reported and the window goes
	/// idle again.
	/// </summary>
	public void SignInAndPlay(string user, string password, InstallInfo info, OptionFlags flags)
	{
		dialogService.ShowMessage(StringDecoder.GetCachedString004());
		try
		{
			LogMessage(info.Name);
			string token = SignIn(user, password);
			string folder = Settings.DataFolder + info.Folder;
			Dictionary<string, DownloadEntry> entries = ReadManifest(info, folder);
			Func<KeyValuePair<string, DownloadEntry>, bool> isStale = entry => AesEncryptor.ComputeFileHash(entry.Value.HashType, entry.Key) != entry.Value.Hash;
			List<KeyValuePair<string, DownloadEntry>> stale = entries.Where(isStale).ToList();
			DownloadEntries(stale);
			// Each downloaded file is checked again once the downloads are done; the others have
			// just matched.
			KeyValuePair<string, DownloadEntry> mismatch = stale.FirstOrDefault(isStale);
			if (mismatch.Key != null)
			{
				throw new HashException(mismatch.Key);
			}
			if (flags != 0)
			{
				StartupInstaller.InstallShortcut();
				StartupInstaller.CreateShortcuts(flags, StartupInstaller.CreateTargetInfo(info));
			}
			RunGame(user, token, folder, entries);
		}
		catch (Exception exception)
		{
			ReportError(exception);
		}
		finally
		{
			dialogService.ShowMessage(null);
		}
	}

	/// <summary>
	/// Posts the user name, the password and a machine key; the answer is the session token.
	/// </summary>
	private string SignIn(string user, string password)
	{
		string key = string.Empty;
		AppendChecksum(ref key, CreateMachineKey());
		NameValueCollection values = new NameValueCollection();
		values["user"] = user;
		values["password"] = password;
		values["key"] = key;
		using (WebClient client = new WebClient())
		{
			return Encoding.UTF8.GetString(client.UploadValues(Settings.ServerUrl + "login", values));
		}
	}

	/// <summary>
	/// Reads the lines path|hash|priority[|size] of the profile's manifest, keyed by the full local
	/// path as the folder watcher reports it.
	/// </summary>
	private Dictionary<string, DownloadEntry> ReadManifest(InstallInfo info, string folder)
	{
		string baseUrl = Settings.ServerUrl + info.Folder.TrimEnd(Path.DirectorySeparatorChar) + "/";
		Dictionary<string, DownloadEntry> entries = new Dictionary<string, DownloadEntry>();
		using (WebClient client = new WebClient())
		{
			foreach (string line in client.DownloadString(baseUrl + "manifest").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = line.Split('|');
				entries[folder + parts[0].Replace('/', Path.DirectorySeparatorChar)] = new DownloadEntry(baseUrl + parts[0], parts[1], (Priority)Enum.Parse(typeof(Priority), parts[2]), parts.Length > 3 ? long.Parse(parts[3]) : 0L);
			}
		}
		return entries;
	}

	/// <summary>
	/// Downloads one file after another; progress counts bytes when every size is known, else
	/// files.
	/// </summary>
	private void DownloadEntries(List<KeyValuePair<string, DownloadEntry>> pending)
	{
		BatchDownloadHandler batch = new BatchDownloadHandler();
		batch.Tag = batch;
		batch.Gate = new SemaphoreSlim(0);
		batch.Context = new ContextState { Owner = this, Entries = pending.Select(entry => entry.Value).ToList() };
		batch.TotalBytes = batch.Context.Entries.Sum(entry => entry.Size);
		DownloadProgressChangedEventHandler progress = batch.OnBatchProgress;
		int maximum = pending.Count * 100;
		if (batch.Context.Entries.All(entry => entry.Size > 0))
		{
			ByteProgressHandler bytes = new ByteProgressHandler { Scale = BytesToMegabytes, Parent = batch };
			progress = bytes.OnByteProgress;
			maximum = 100;
		}
		dialogService.SetProgressSender(batch.Tag);
		dialogService.ShowMessageWithMaximum(StringDecoder.GetCachedString004(), maximum);
		for (int index = 0; index < pending.Count; index++)
		{
			batch.FileIndex = index;
			LogMessage(pending[index].Key);
			Directory.CreateDirectory(Path.GetDirectoryName(pending[index].Key));
			DownloadFile(pending[index].Value.Url, pending[index].Key, batch.Gate, progress, batch.OnBatchCompleted);
			batch.BaseOffset += pending[index].Value.Size;
		}
	}

	/// <summary>
	/// Downloads url into path and waits until the completed handler releases the gate; a failed
	/// download throws its error.
	/// </summary>
	private static void DownloadFile(string url, string path, SemaphoreSlim gate, DownloadProgressChangedEventHandler progress, AsyncCompletedEventHandler completed)
	{
		Exception error = null;
		using (WebClient client = new WebClient())
		{
			client.DownloadProgressChanged += progress;
			client.DownloadFileCompleted += (sender, e) => error = e.Error;
			client.DownloadFileCompleted += completed;
			client.DownloadFileAsync(new Uri(url), path);
			gate.Wait();
		}
		if (error != null)
		{
			throw error;
		}
	}

	/// <summary>
	/// Starts the game in the profile folder, ends it when a watched file is tampered with, hides
	/// the window while it runs, then closes or shows the window again.
	/// </summary>
	private void RunGame(string user, string token, string folder, Dictionary<string, DownloadEntry> entries)
	{
		ProcessStartInfo startInfo = new ProcessStartInfo(Settings.JavaPath, string.Format("-Xmx{0}M -jar game.jar {1} {2}", UserSettings.GetInstance().Level * 1024, user, token));
		startInfo.WorkingDirectory = folder;
		startInfo.UseShellExecute = false;
		PageCache cache = new PageCache();
		cache.PageChanged += sender =>
		{
			if (cache.HasFailed() && isGameRunning)
			{
				ThreadPool.QueueUserWorkItem(TerminateProcess);
			}
		};
		lock (this)
		{
			process = Process.Start(startInfo);
			isGameRunning = true;
		}
		cache.Configure(folder, entries);
		dialogService.RequestHide();
		process.WaitForExit();
		isGameRunning = false;
		cache.Stop();
		if (UserSettings.GetInstance().Hidden)
		{
			dialogService.RequestClose();
		}
		else
		{
			dialogService.RequestShow();
		}
	}
}
