/*
 * Watches a directory tree and sets a sticky failure flag, raising PageChanged, when a tracked
 * file still exists but its hash no longer matches its entry. Configure sets the path and entries
 * before enabling events, Stop disables them, and HasFailed reads the flag, which is never
 * cleared.
 */
using System.Collections.Generic;
using System.IO;
internal class PageCache
{
	public delegate void PageChangedHandler(object sender);

	private string rootPath;

	private Dictionary<string, DownloadEntry> entries;

	private FileSystemWatcher watcher;

	private bool failed;

	public event PageChangedHandler PageChanged;

	public PageCache()
	{
		watcher = new FileSystemWatcher();
		watcher.Changed += OnChanged;
		watcher.Created += OnChanged;
		watcher.Renamed += OnRenamed;
		watcher.Deleted += OnChanged;
		watcher.Error += OnError;
		watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.Attributes | NotifyFilters.Size | NotifyFilters.LastWrite;
		watcher.IncludeSubdirectories = true;
	}

	public bool HasFailed()
	{
		return failed;
	}

	public void Configure(string path, Dictionary<string, DownloadEntry> files)
	{
		rootPath = path;
		if (!Directory.Exists(rootPath))
		{
			Directory.CreateDirectory(rootPath);
		}
		watcher.Path = rootPath;
		entries = files;
		// Enabled last so no handler reaches CheckFile before entries is assigned.
		watcher.EnableRaisingEvents = true;
	}

	public void Stop()
	{
		watcher.EnableRaisingEvents = false;
	}

	private void OnChanged(object sender, FileSystemEventArgs e)
	{
		CheckFile(e.FullPath);
	}

	private void OnRenamed(object sender, RenamedEventArgs e)
	{
		CheckFile(e.FullPath);
		// Both names are checked, since either may be a tracked key.
		CheckFile(e.OldFullPath);
	}

	private void OnError(object sender, ErrorEventArgs e)
	{
		// A watcher error also counts as a failure.
		failed = true;
		PageChanged?.Invoke(this);
	}

	private void CheckFile(string path)
	{
		if (entries.ContainsKey(path))
		{
			DownloadEntry entry = entries[path];
			// Keys must be full paths to match the event's path, and a deleted tracked file is not
			// flagged here.
			if (File.Exists(path) && entry.Hash != AesEncryptor.ComputeFileHash(entry.HashType, path))
			{
				failed = true;
				PageChanged?.Invoke(this);
			}
		}
	}
}
