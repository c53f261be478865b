using System.Windows.Forms;

namespace DALMEVIA.PCSuit.Components
{
    /// <summary>
    /// The text box of the suite's dialogs (the reply box of the message window).
    /// </summary>
    public class GTextBox : TextBox
    {
    }
}
