/*
 * Pairs an item string with a selected flag, both set at construction and changeable afterward.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    public class UsbConnectionMode
    {
        public string Item{get;set;}
        public bool Selected { get; set; }
        public UsbConnectionMode(string item, bool selected)
        {
            Item = item;
            Selected = selected;
        }
    }
}
