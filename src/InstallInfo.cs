using System.IO;
using System.Security.Cryptography;
using System.Web;
using System.Net.NetworkInformation;

internal struct InstallInfo
{
    public int Id; 
    public string Name; 
    public string Folder; 
    public bool IsEnabled;
    public bool IsRequired;

    public bool FolderExists()
    {
        // Checks a fixed subfolder inside the record's folder under the data folder, not the
        // folder itself.
        return Directory.Exists(Path.Combine(Settings.DataFolder, Folder, StringDecoder.GetCachedString100()));
    }
}

struct DownloadEntry
{
    public string Url { get; private set; }
    public string LocalPath { get; private set; }
    public Priority Server { get; private set; }
    public long Size { get; private set; }

    public DownloadEntry(string url, string localPath, Priority server, long size)
    {
        Url = url;
        LocalPath = localPath;
        Server = server;
        Size = size;
    }
    /// <summary>
    /// Size defaults to zero when the caller does not know it.
    /// </summary>
    public DownloadEntry(string url, string localPath, Priority server) : this(url, localPath, server, 0L)
    { }
}
