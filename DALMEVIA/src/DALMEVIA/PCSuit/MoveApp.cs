/*
 * Pairs one app item with the location it should be moved to.
 */
using DALMEVIA.PCSuit;

namespace DALMEVIA.PCSuit
{
    public class MoveApp
    {
        public AppItemInfo item;
        public AppItemInfo.Type destLocation;
    }
}
