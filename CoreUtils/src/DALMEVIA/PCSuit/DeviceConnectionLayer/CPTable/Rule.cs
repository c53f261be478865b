/*
 * Rule bundles five search keys (vendor id, product id, name, version and bits) into one plain
 * record with no logic of its own. Each key is a type from the Search namespace, so a rule can be
 * checked piece by piece against a device's keys.
 */
using DALMEVIA.PCSuit.DeviceConnectionLayer.Search;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.CPTable
{
    public class Rule
    {
        #region Properties
        private VID vid;
        public VID VID
        {
            get { return vid; }
            set { vid = value; }
        }

        private PID pid;
        public PID PID
        {
            get { return pid; }
            set { pid = value; }
        }

        private Name name;
        public Name Name
        {
            get { return name; }
            set { name = value; }
        }

        private Version version;
        public Version Version
        {
            get { return version; }
            set { version = value; }
        }

        private Bits bit;
        public Bits Bit
        {
            get { return bit; }
            set { bit = value; }
        }
        #endregion

        /// <summary>
        /// Stores each argument exactly as given, with no null checks, so any key may be left null
        /// here.
        /// </summary>
        public Rule(VID vid, PID pid, Name name, Version version, Bits bit)
        {
            this.vid = vid;
            this.pid = pid;
            this.name = name;
            this.version = version;
            this.bit = bit;
        }

        /// <summary>
        /// Leaves all five keys null; callers are expected to fill them through the property
        /// setters afterwards.
        /// </summary>
        public Rule()
        {
        }
    }
}
