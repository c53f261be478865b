/*
 * Action strings that ToolbarView.ProcessRequest switches on, matched exactly.
 */
namespace DALMEVIA.PCSuit.View.Toolbar
{
    public class ToolbarActions : Actions
    {
        public const string ButtonClick = "buttonclick";
        public const string MouseDrag = "mousedrag";
    }
}
