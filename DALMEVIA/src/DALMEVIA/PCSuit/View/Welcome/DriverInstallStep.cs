using System.Windows.Forms;
using CoreUtils;

namespace DALMEVIA.PCSuit.View.Welcome
{
    /// <summary>
    /// Members are numbered from 0 in declaration order: Search 0, Download 1, Install 2, RequestUAC 3.
    /// </summary>
    enum DriverInstallStep
    {
        Search,
        Download,
        Install,
        RequestUAC
    }

}
