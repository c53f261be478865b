/*
 * Abstract base declaring Match and Equal over arbitrary objects; its static Other always returns
 * null and discards anything assigned to it.
 */
using System;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Search
{
    public abstract class Key
    {
        public static Key Other
        {
            get { return null; }
            set { }
        }

        public abstract Boolean Match(Object value);

        public abstract Boolean Equal(Object value);
    }
}
