/*
 * Holds one link as a display title and its URL.
 */
namespace LinkModels
{
    class LinkItem
    {
        public string title;
        public string url;
    }
}
