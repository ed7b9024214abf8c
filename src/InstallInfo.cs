/*
 * Plain data for an installable item and for a file to download, plus a check for whether the
 * item's folder holds an expected subfolder.
 */
using System.IO;

internal struct InstallInfo
{
    public int Id; 
    public string Name; 
    public string Folder; 
    public bool IsEnabled;
    public bool IsRequired;

    public bool FolderExists()
    {
        // Looks for a fixed subdirectory under Settings.DataFolder and Folder.
        return Directory.Exists(Path.Combine(Settings.DataFolder, Folder, StringDecoder.GetCachedString100()));
    }
}

struct DownloadEntry
{
    public string Url { get; private set; }
    public string Hash { get; private set; }
    public Priority HashType { get; private set; }
    public long Size { get; private set; }

    public DownloadEntry(string url, string hash, Priority hashType, long size)
    {
        Url = url;
        Hash = hash;
        HashType = hashType;
        Size = size;
    }
    /// <summary>
    /// Leaves Size at 0 when no size is given.
    /// </summary>
    public DownloadEntry(string url, string hash, Priority hashType) : this(url, hash, hashType, 0L)
    { }
}
