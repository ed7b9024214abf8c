/*
 * Caches each folder's existence check, keyed by the exact folder string, so later lookups skip
 * FolderExists.
 */
using System.Collections.Generic;

internal class BoolCache
{
	private Dictionary<string, bool> cache = new Dictionary<string, bool>();

	public bool GetOrCompute(InstallInfo info)
	{
		if (cache.ContainsKey(info.Folder))
		{
			return cache[info.Folder];
		}
		// A stored result is never refreshed, even if the folder is later created or deleted;
		// Clear forces fresh checks.
		bool exists = info.FolderExists();
		cache.Add(info.Folder, exists);
		return exists;
	}

	public void Clear()
	{
		cache.Clear();
	}
}
