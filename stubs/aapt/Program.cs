// Stand-in for the bundled Windows aapt.exe: hands its arguments on to this machine's aapt
// (Debian package aapt) and passes aapt's output and exit code back unchanged.
using System;
using System.Diagnostics;

static class ApkHelperTool
{
    static int Main(string[] args)
    {
        string[] quoted = new string[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            quoted[i] = "\"" + args[i].Replace("\"", "\\\"") + "\"";
        }
        ProcessStartInfo psi = new ProcessStartInfo("aapt", string.Join(" ", quoted));
        psi.UseShellExecute = false;
        psi.RedirectStandardOutput = true;
        using (Process p = Process.Start(psi))
        {
            p.StandardOutput.BaseStream.CopyTo(Console.OpenStandardOutput());
            p.WaitForExit();
            return p.ExitCode;
        }
    }
}
