/*
 * Carries an operating system's bit width and version as a pair; the constructor sets both, and
 * the two properties read or replace either one later.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    public class OSEnvironment
    {
        private OSBit bit;
        private OSVersion version;
        public OSBit OSBit
        {
            get { return bit; }
            set { bit = value; }
        }
        public OSVersion OSVersion
        {
            get { return version; }
            set { version = value; }
        }

        public OSEnvironment(OSBit bit,OSVersion version)
        {
            this.bit = bit;
            this.version = version;
        }
    }
}
