/*
 * Plain holder that pairs a content string with a guid and a URL.
 */
namespace DALMEVIA.PCSuit.AddressResolver
{
    public class CloudParamter
    {
        public string content;
        public string guid;
        public string url;
    }
}
