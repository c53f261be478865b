/*
 * Holds a guid string together with a version string.
 */
namespace DALMEVIA.PCSuit.View.Video
{
    public class GuidObject
    {
        public string guid;
        public string version;
    }
}
