/*
 * Serves as the search key for the OS bits level of the tree, where OSBit.None acts as a wildcard.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Search
{
    class Bits : Key
    {
        /// <summary>
        /// This instance is what Other returns and what ConnectionPairTable compares against to
        /// detect a rule with no specific bits.
        /// </summary>
        private static readonly Bits OTHER = new Bits(OSBit.None);
        
        private OSBit bit;

        /// <summary>
        /// 构造函数.
        /// </summary>
        /// <param name="bit"></param>
        public Bits(OSBit bit) 
        {
            this.bit = bit;
        }

        /// <summary>
        /// 返回跟OSBit.None相同的Key.
        /// </summary>
        public new static Key Other { get { return OTHER; } }

        public OSBit Value { get { return bit; } }

        public override bool Match(object value)
        {
            return this.Equal(value);
        }

        /// <summary>
        /// This test is one-sided: Bits(None).Equal(Bits(x)) is true for any x, while
        /// Bits(x).Equal(Bits(None)) is false unless x is None; a non-Bits argument is always
        /// false.
        /// </summary>
        public override bool Equal(object value)
        {
            if (value is Bits)
            {
                Bits that = value as Bits;
                if (bit == OSBit.None)
                {
                    return true;
                }
                else
                {
                    return this.bit == that.bit;
                }
            }
            return false;
        }
    }
}
