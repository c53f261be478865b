/*
 * Offers small network checks: whether any network interface is up, decoding of a prefixed hex
 * string into a dotted IPv4 address, and a one-shot reachability test that shells out to ping.
 */
namespace DALMEVIA.PCSuit.Network
{
    using System;
    using System.Net.NetworkInformation;
    using System.Diagnostics;

    public static class InternetUtils
    {
        public static bool IsNetworkAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// Decode the ip address from the encoded string to the normal ip address. the old version only has last part of ip address 
        /// encoded. the new one contains all 4 parts encoded.
        /// </summary>
        /// <param name="eip">encoded ip address</param>
        /// <returns></returns>
        public static string DecodeIpAddress(string eip)
        {
            if (string.IsNullOrEmpty(eip))
                return null;

            // The first character picks the format. 'X' carries only the last two octets under a
            // fixed 192.168 prefix. 'Y' carries all four. Any other prefix yields null.
            char prefix = eip[0];
            if (prefix == 'X' || prefix == 'x')
            {
                string hexString = eip.Substring(1);
                // The rest must be hex digits. Otherwise uint.Parse throws rather than this method
                // returning null.
                uint lastPart = uint.Parse(hexString, System.Globalization.NumberStyles.HexNumber);

                // The high part becomes the third octet and the low byte the fourth; for example
                // "X1A05" gives 0x1A05 = 6661, which becomes 192.168.26.5.
                return "192.168." + (lastPart >> 8) + "." + (lastPart & 0xff);
            }
            else if (prefix == 'Y' || prefix == 'y')
            {
                string hexString = eip.Substring(1);
                uint ip = uint.Parse(hexString, System.Globalization.NumberStyles.HexNumber);

                // The value is split into big-endian bytes; for example "YC0A80105" gives
                // 192.168.1.5.
                return ((ip >> 24) & 0xff) + "." + ((ip >> 16) & 0xff) + "." + ((ip >> 8) & 0xff) + "." + (ip & 0xff);
            }
            else
                return null;
        }

        public static bool PingHost(string server)
        {
            // Names that Uri.CheckHostName cannot classify are rejected before any process is
            // started.
            if (Uri.CheckHostName(server) == UriHostNameType.Unknown)
                return false;

            Process p = new Process();
            p.StartInfo.FileName = "cmd.exe";
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;

            p.Start();

            // The trailing "exit" ends cmd.exe, so ReadToEnd below returns once the ping output is
            // complete.
            p.StandardInput.WriteLine("ping -n 1 " + server);
            p.StandardInput.WriteLine("exit");

            string result = p.StandardOutput.ReadToEnd();

            // The ping counts as reachable only if the output reports no loss and contains none of
            // the listed failure phrases.
            return (result.IndexOf("(0% loss)") != -1 &&
                result.IndexOf("Destination host unreachable.") == -1 &&
                result.IndexOf("Request timed out.") == -1 &&
                result.IndexOf("Unknown host") == -1);
        }
    }
}
