/*
 * Adds only an empty public constructor to CacheWatcher.
 */
namespace DALMEVIA.PCSuit.Cache
{
    class CacheVideoSyn : CacheWatcher
    {
        
        public CacheVideoSyn()
        {

        }
    }
}
