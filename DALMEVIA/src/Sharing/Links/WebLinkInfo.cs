/*
 * Plain holder pairing a title string with a url string, without validation.
 */
using Photos.Export;
using Photos.ImportProgressEvents;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.View.Music;

namespace Sharing.Links
{
    class WebLinkInfo
    {
        // Fields
        public string title;
        public string url;
    }
}
