using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests set static state such as Settings.DataFolder and ArgumentParser.Arguments, so the assembly
/// disables parallel runs.
/// </summary>
public class HelperTests
{
    internal static string NewDataFolder()
    {
        // Ends with a separator because callers append file names by plain concatenation.
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(folder);
        // Every later path that uses Settings.DataFolder points into this fresh, empty folder.
        Settings.DataFolder = folder;
        return folder;
    }

    [Fact]
    public void EncryptThenDecryptGivesTheDataBack()
    {
        KeySchedule keys = new KeySchedule();
        byte[] data = Encoding.UTF8.GetBytes("secret password");
        byte[] cipher = AesEncryptor.Encrypt(data, keys.KeyBytes, keys.IvBytes);
        // Only the first data.Length bytes are compared, because padding makes the cipher longer.
        Assert.NotEqual(data, cipher.Take(data.Length));
        byte[] plain = AesEncryptor.Decrypt(cipher, keys.KeyBytes, keys.IvBytes);
        Assert.Equal(data, plain);
    }

    [Fact]
    public void CompressInflatesBackToTheInput()
    {
        // 50 copies of a 9-character word give 450 repetitive bytes, which deflate must shrink.
        byte[] data = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("launcher ", 50)));
        byte[] packed = AesEncryptor.Compress(data);
        Assert.True(packed.Length < data.Length);
        MemoryStream output = new MemoryStream();
        // Inflated with a raw DeflateStream, so Compress must emit deflate data without a zlib or
        // gzip header.
        new System.IO.Compression.DeflateStream(new MemoryStream(packed), System.IO.Compression.CompressionMode.Decompress).CopyTo(output);
        Assert.Equal(data, output.ToArray());
    }

    [Fact]
    public void ComputeFileHashGivesTheSha1AndRefusesAnUnknownPriority()
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "abc");
        // The standard SHA-1 test vector for "abc".
        Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", AesEncryptor.ComputeFileHash(Priority.Sha1, path));
        // 7 is cast past the named Priority values and must be refused.
        Assert.Throws<HashException>(() => AesEncryptor.ComputeFileHash((Priority)7, path));
    }

    [Fact]
    public void StringHasherGivesFnv1a()
    {
        Assert.Equal(0xe40c292cu, StringHasher.ComputeHash("a"));
        // A null string hashes to 0 rather than throwing.
        Assert.Equal(0u, StringHasher.ComputeHash(null));
    }

    [Fact]
    public void UserSettingsSavedThenLoadedKeepTheirValues()
    {
        NewDataFolder();
        UserSettings settings = new UserSettings { Mode = "demo/", Level = 3, Hidden = true, UserName = "alice", Password = "cGFzcw==" };
        settings.Save();
        UserSettings loaded = UserSettings.Load();
        // Verbose was never set, so it must round-trip as its default, false.
        Assert.Equal(new object[] { "demo/", 3, false, true, "alice", "cGFzcw==" }, new object[] { loaded.Mode, loaded.Level, loaded.Verbose, loaded.Hidden, loaded.UserName, loaded.Password });
    }

    [Fact]
    public void ValidateInstallationNeedsTheArgumentOrTheCacheFile()
    {
        NewDataFolder();
        CacheManager manager = new CacheManager(new FakeDialog());
        ArgumentParser.Arguments = new string[] { "launcher" };
        Assert.False(manager.ValidateInstallation());
        ArgumentParser.Arguments = new string[] { "launcher", "String121=String122" };
        Assert.True(manager.ValidateInstallation());
        ArgumentParser.Arguments = new string[] { "launcher" };
        // The cache file's existence alone is enough; it is written empty.
        File.WriteAllText(manager.GetCacheFilePath(), "");
        Assert.True(manager.ValidateInstallation());
    }

    [Fact]
    public void PageCacheRaisesOnlyWhenATrackedFileChanges()
    {
        string folder = NewDataFolder();
        string tracked = folder + "game.jar";
        File.WriteAllText(tracked, "original");
        PageCache cache = new PageCache();
        ManualResetEvent raised = new ManualResetEvent(false);
        // The event arrives on another thread, hence the wait handle.
        cache.PageChanged += sender => raised.Set();
        cache.Configure(folder, new System.Collections.Generic.Dictionary<string, DownloadEntry>
        {
            { tracked, new DownloadEntry("", AesEncryptor.ComputeFileHash(Priority.Sha1, tracked), Priority.Sha1) }
        });
        File.WriteAllText(folder + "untracked.txt", "anything");
        // A change to a file outside the dictionary must not raise within 1.5 s.
        Assert.False(raised.WaitOne(1500));
        File.WriteAllText(tracked, "tampered");
        Assert.True(raised.WaitOne(5000));
        // A tracked file whose hash no longer matches leaves the cache in the failed state.
        Assert.True(cache.HasFailed());
    }

    [Fact]
    public void BoolCacheKeepsTheAnswerUntilClear()
    {
        NewDataFolder();
        InstallInfo info = new InstallInfo { Folder = "demo" + Path.DirectorySeparatorChar };
        BoolCache cache = new BoolCache();
        Assert.False(cache.GetOrCompute(info));
        Directory.CreateDirectory(Path.Combine(Settings.DataFolder, info.Folder, "String100"));
        // Still false although the folder now exists: the first answer is cached.
        Assert.False(cache.GetOrCompute(info));
        cache.Clear();
        // Clear drops the cached answer, so the folder is now seen.
        Assert.True(cache.GetOrCompute(info));
    }
}
