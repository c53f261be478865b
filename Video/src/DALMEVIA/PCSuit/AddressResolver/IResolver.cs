/*
 * Contract for URL resolvers: they test a URL, return addresses and a title, and take a guid.
 */
namespace DALMEVIA.PCSuit.AddressResolver
{
    interface IResolver
    {
        string[] GetAddress(string origURL);
        string GetTitle();
        void SetGuid(string guid);
        bool IsMatch(string url);
    }
}
