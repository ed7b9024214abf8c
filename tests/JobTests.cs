using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// Stands in for LoginWindow, which can't run here: records what CacheManager asks of it.
/// </summary>
internal class FakeDialog : IDialogService
{
    public List<string> Calls = new List<string>();

    private void Record(string call)
    {
        // Locked because CacheManager reports from worker threads while tests read the list.
        lock (Calls) Calls.Add(call);
    }

    public void ShowStatus(string content) { Record("ShowStatus"); }
    /// <summary>
    /// Tests read a null message as the window going idle.
    /// </summary>
    public void ShowMessage(string content) { Record(content == null ? "Idle" : "Busy"); }
    public void ShowMessageWithMaximum(string content, int maximum) { Record("Busy " + maximum); }
    public void ShowProgress(int progress, object sender = null) { Record("ShowProgress " + progress); }
    public void ShowProgressText(string text, object sender = null) { Record("ShowProgressText"); }
    public void ShowProfiles(string[] names, bool useDefault) { Record("ShowProfiles " + string.Join(",", names)); }
    public void SetProgressSender(object sender) { Record("SetProgressSender"); }
    public void RequestHide() { Record("RequestHide"); }
    public void RequestClose() { Record("RequestClose"); }
    public void RequestShow() { Record("RequestShow"); }

    public DialogResult ShowConfirmation(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
        Record("ShowConfirmation " + icon + " " + message);
        // Always OK, so every confirmation proceeds without a user.
        return DialogResult.OK;
    }
}

/// <summary>
/// Runs the jobs against stubs/server.py on a free loopback port, with stubs/game.py as the game.
/// </summary>
public class JobTests : IDisposable
{
    private static readonly string Stubs = FindStubs();
    private readonly Process server;
    private readonly List<string> tokens = new List<string>();
    private readonly FakeDialog dialog = new FakeDialog();
    private readonly CacheManager manager;

    private static string FindStubs()
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(folder, "stubs", "server.py")))
        {
            folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
        }
        return Path.Combine(folder, "stubs");
    }

    public JobTests()
    {
        // Port 0 lets the OS pick a free port. The listener is stopped so the server can bind it.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        ProcessStartInfo start = new ProcessStartInfo("python3", Path.Combine(Stubs, "server.py") + " " + port) { UseShellExecute = false, RedirectStandardOutput = true };
        server = Process.Start(start);
        // Each stdout line from the server is kept as a token. The sign-in test expects exactly
        // one.
        server.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (tokens) tokens.Add(e.Data); };
        server.BeginOutputReadLine();
        for (int attempt = 0; ; attempt++)
        {
            try
            {
                // Retries every 100 ms for up to 51 attempts, about 5 s. After that the filter
                // lets the SocketException escape and the test fails.
                new TcpClient("127.0.0.1", port).Close();
                break;
            }
            catch (SocketException) when (attempt < 50)
            {
                System.Threading.Thread.Sleep(100);
            }
        }
        Settings.ServerUrl = "http://127.0.0.1:" + port + "/";
        // The launched "Java" is the game stub, which records its arguments in game-args.txt.
        Settings.JavaPath = Path.Combine(Stubs, "game.py");
        HelperTests.NewDataFolder();
        manager = new CacheManager(dialog);
        // xUnit builds a new instance per test, so each test starts with its own server, data
        // folder and loaded profiles.
        manager.LoadProfiles(null);
    }

    public void Dispose()
    {
        // The server is killed so no stray process keeps the port after the test.
        server.Kill();
    }

    [Fact]
    public void StartLoadsTheProfilesAndHandsTheirNamesToTheWindow()
    {
        Assert.Contains("ShowProfiles Demo", dialog.Calls);
        Assert.Equal("demo" + Path.DirectorySeparatorChar, manager.FindEntry("Demo").Folder);
        Assert.Equal("Idle", dialog.Calls.Last());
    }

    [Fact]
    public void SignInDownloadsTheFilesAndPlaysTheGame()
    {
        string folder = Settings.DataFolder + "demo" + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(folder);
        // A stale file the sign-in must overwrite with the server's copy.
        File.WriteAllText(folder + "game.jar", "stale");
        manager.SignInAndPlay("alice", "secret", manager.FindEntry("Demo"), 0);
        Assert.Equal(File.ReadAllText(Path.Combine(Stubs, "data", "demo", "game.jar")), File.ReadAllText(folder + "game.jar"));
        Assert.True(File.Exists(Path.Combine(folder, "String100", "options.txt")));
        Assert.Contains("ShowProgress 100", dialog.Calls);
        // The heap flag is Level * 1024 megabytes, e.g. Level 3 gives -Xmx3072M.
        Assert.Equal(new string[] { "-Xmx" + UserSettings.GetInstance().Level * 1024 + "M", "-jar", "game.jar", "alice", tokens.Single() }, File.ReadAllLines(folder + "game-args.txt"));
        List<string> after = dialog.Calls.SkipWhile(call => call != "RequestHide").ToList();
        // After hiding, the window is closed or shown again depending on Hidden, then goes idle.
        Assert.Equal(new string[] { "RequestHide", UserSettings.GetInstance().Hidden ? "RequestClose" : "RequestShow", "Idle" }, after);
    }

    [Fact]
    public void ARefusedSignInIsReportedAndNoGameStarts()
    {
        // The stub refuses an empty password with 403.
        manager.SignInAndPlay("alice", "", manager.FindEntry("Demo"), 0);
        Assert.Contains(dialog.Calls, call => call.StartsWith("ShowConfirmation Error") && call.Contains("403"));
        // A refused sign-in must not create the profile folder.
        Assert.False(Directory.Exists(Settings.DataFolder + "demo"));
        Assert.Equal("Idle", dialog.Calls.Last());
    }

    [Fact]
    public void ShortcutsAreWrittenForTheFlaggedPlacesOnly()
    {
        InstallInfo info = manager.FindEntry("Demo");
        string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        Directory.CreateDirectory(desktop);
        string shortcut = Path.Combine(desktop, "Demo.lnk");
        Assert.True(StartupInstaller.CreateShortcuts(OptionFlags.Desktop, StartupInstaller.CreateTargetInfo(info)));
        // The test reads the shortcut back as text and expects a line naming the profile folder.
        Assert.Contains("profile=" + info.Folder, File.ReadAllLines(shortcut));
        File.Delete(shortcut);
        // With no flags set nothing is written and the call reports false.
        Assert.False(StartupInstaller.CreateShortcuts(0, StartupInstaller.CreateTargetInfo(info)));
    }
}
