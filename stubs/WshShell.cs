using System.IO;
using System.Runtime.InteropServices;

// Stand-in for the Windows shell object WScript.Shell, which has no COM here: a shortcut is a
// small text file holding its target and arguments.
[ProgId("WScript.Shell")]
public class WshShell
{
    public WshShortcut CreateShortcut(string path)
    {
        return new WshShortcut { FullName = path };
    }
}

public class WshShortcut
{
    public string FullName;
    public string TargetPath;
    public string Arguments;

    public void Save()
    {
        File.WriteAllLines(FullName, new string[] { TargetPath, Arguments });
    }
}
