/*
 * Lists toolbar buttons in declaration order, numbered from Welcome 0 to Restor 13.
 */
namespace DALMEVIA.PCSuit.View.Toolbar
{
    public enum ToolbarButtons
    {
        Welcome = 0,
        Contacts,
        Sms,
        Apps,
        Music,
        Video,
        Ebook,
        Photo,
        SwitchDevices,
        ManageSD,
        Feedback,
        Min,
        Max,
        Restor
    }
}
