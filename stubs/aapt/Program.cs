// Stand-in for the bundled Windows aapt.exe: hands its arguments on to this machine's aapt
// (Debian package aapt) and passes aapt's output and exit code back unchanged.
using System;
using System.Diagnostics;
using System.IO;

static class ApkHelperTool
{
    static int Main(string[] args)
    {
        string[] quoted = new string[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            // A Windows path as the program builds it (backslashes, read through MONO_IOMAP) names the file with slashes here.
            string arg = args[i].Contains("\\") && File.Exists(args[i].Replace('\\', '/')) ? args[i].Replace('\\', '/') : args[i];
            quoted[i] = "\"" + arg.Replace("\"", "\\\"") + "\"";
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
