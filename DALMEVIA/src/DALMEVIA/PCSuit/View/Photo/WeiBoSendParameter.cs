/*
 * Holds two string fields, weibostatus and filename, with no behaviour.
 */
namespace DALMEVIA.PCSuit.View.Photo
{
    internal class WeiBoSendParameter
    {
        public string weibostatus;
        public string filename;
    }
}
