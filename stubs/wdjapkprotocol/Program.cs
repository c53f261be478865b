// Stand-in for the wdjapkprotocol.exe helper the APK installer extracts and runs on a bare start:
// registers HKCR\WDJAPK as a URL protocol opened by CalviMex.exe in the folder given as argument.
using System.IO;
using Microsoft.Win32;

static class WdjApkProtocol
{
    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            return 1;
        }
        string exe = Path.Combine(args[0], "CalviMex.exe");
        using (RegistryKey key = Registry.ClassesRoot.CreateSubKey("WDJAPK"))
        {
            key.SetValue("", "URL:WDJAPK Protocol");
            key.SetValue("URL Protocol", "");
            using (RegistryKey cmd = key.CreateSubKey(@"shell\open\command"))
            {
                cmd.SetValue("", "\"" + exe + "\" \"%1\"");
            }
        }
        return 0;
    }
}
