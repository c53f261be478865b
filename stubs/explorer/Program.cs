// Stand-in for Windows Explorer (explorer.exe), which the program asks to open a file or folder (the
// video view plays a video with it, the welcome view opens the phone's storage). It opens nothing: it
// appends what it is asked to open, one a line, to $EXPLORER_STUB_LOG (default ~/explorer-stub.log).
using System;
using System.IO;

static class ExplorerStandIn
{
    static int Main(string[] args)
    {
        string log = Environment.GetEnvironmentVariable("EXPLORER_STUB_LOG");
        if (string.IsNullOrEmpty(log))
        {
            log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "explorer-stub.log");
        }
        File.AppendAllText(log, string.Join(" ", args) + Environment.NewLine);
        return 0;
    }
}
