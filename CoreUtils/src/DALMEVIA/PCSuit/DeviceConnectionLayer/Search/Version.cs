/*
 * An OS-version search key in which OSVersion.None acts as a wildcard. A Version holding None
 * matches any other Version, and otherwise the two versions must be equal.
 */
using System;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Search
{
    public class Version : Key
    {
        private static readonly Version OTHER = new Version(OSVersion.None);
        private OSVersion version = OSVersion.None;

        public Version(OSVersion version)
        {
            this.version = version;
        }

        public static Key Other
        {
            get { return OTHER; }
        }

        public OSVersion Value
        {
            get { return this.version; }
        }

        public override bool Match(object value)
        {
            return Equal(value);
        }

        /// <summary>
        /// The result is not symmetric: a None key equals a key for any version, but a key for a
        /// specific version does not equal a None key. A null or non-Version argument gives false.
        /// </summary>
        public override bool Equal(object value)
        {
            if (value is Version)
            {
                Version o = value as Version;
                if (this.version == OSVersion.None)
                {
                    return true;
                }
                else
                {
                    return this.version == o.version;
                }
            }
            return false;
        }
    }
}
