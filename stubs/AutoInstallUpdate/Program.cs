// Stand-in for AutoInstallUpdate.exe, this product's installer launcher (a separate program): takes the
// three arguments its callers pass (the installer package, the program's path, 0 from the upgrade
// dialog or 1 from the forced upgrade at start), records them with its process id in
// AutoInstallUpdate.log beside itself, waits for the program that started it to exit and starts the
// program again. The package itself is a Windows setup program and is not run.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

static class AutoInstallUpdate
{
    static int Main(string[] args)
    {
        if (args.Length < 3)
        {
            return 1;
        }
        string here = AppDomain.CurrentDomain.BaseDirectory;
        File.AppendAllText(Path.Combine(here, "AutoInstallUpdate.log"),
            Process.GetCurrentProcess().Id + "\t" + string.Join("\t", args) + Environment.NewLine);

        // The program that started this one is its parent process (field 4 of /proc/self/stat).
        string ppid = File.ReadAllText("/proc/self/stat").Split(')')[1].Trim().Split(' ')[1];
        while (Directory.Exists("/proc/" + ppid))
        {
            Thread.Sleep(500);
        }

        ProcessStartInfo psi = new ProcessStartInfo(args[1]);
        psi.UseShellExecute = false;
        psi.WorkingDirectory = Path.GetDirectoryName(args[1]);
        Process.Start(psi);
        return 0;
    }
}
