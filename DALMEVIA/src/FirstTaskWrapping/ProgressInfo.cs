/*
 * Holds a name and a progress string, precent, as plain public fields.
 */
using System.Windows.Forms;
using DALMEVIA.PCSuit;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.View;

namespace FirstTaskWrapping
{
    class ProgressInfo
    {
        public string name;
        public string precent;
    }
}
