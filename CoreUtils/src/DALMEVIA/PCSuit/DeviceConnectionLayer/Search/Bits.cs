/*
 * A search key that matches on operating-system bitness. A Bits whose own value is OSBit.None acts
 * as a wildcard and matches any Bits. Otherwise it matches only a Bits with the same value.
 * Anything that is not a Bits never matches.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Search
{
    public class Bits : Key
    {
        private OSBit bit = OSBit.None;
        public Bits(OSBit bit)
        {
            this.bit = bit;
        }
        private static readonly Bits OTHER = new Bits(OSBit.None);

        public static Key Other { get { return OTHER; } }

        public OSBit Value { get { return bit; } }

        public override bool Match(object value)
        {
            return Equal(value);
        }

        public override bool Equal(object value)
        {
            if (value is Bits)
            {
                Bits t = value as Bits;
                // Only this side is checked for None, so Other.Equal(b) is true for every Bits b.
                // However, b.Equal(Other) is false whenever b holds another value.
                if (bit == OSBit.None)
                {
                    return true;
                }
                else
                {
                    return bit == t.bit;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
