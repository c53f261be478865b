/*
 * Declares a single native call in CommonModemInternetDLL.dll that takes an APN string and a phone
 * type.
 */
using System.Runtime.InteropServices;

namespace CoreUtils.Modem
{
    public class ModemInternet
    {
        [DllImport("CommonModemInternetDLL.dll")]
        public extern static int PhoneAsModem(string m_szAPN, string phoneType);
    }
}
