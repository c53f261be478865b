// Stand-in for the bundled Windows aapt.exe: hands its arguments on to this machine's aapt
// (Debian package aapt) and passes aapt's output and exit code back, with permission lines in the
// bundled aapt's form ("uses-permission: X" where Debian's aapt writes "uses-permission: name='X'").
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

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
        psi.StandardOutputEncoding = Encoding.UTF8;
        using (Process p = Process.Start(psi))
        {
            string output = Regex.Replace(p.StandardOutput.ReadToEnd(), "^(\\s*uses-permission): name='([^']*)'[^\r\n]*", "$1: $2", RegexOptions.Multiline);
            byte[] bytes = new UTF8Encoding(false).GetBytes(output);
            Console.OpenStandardOutput().Write(bytes, 0, bytes.Length);
            p.WaitForExit();
            return p.ExitCode;
        }
    }
}
