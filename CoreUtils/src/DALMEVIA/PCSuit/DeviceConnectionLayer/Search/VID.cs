/*
 * Wraps a vid string as a search key, and Match delegates to Equal, so both give the same result.
 */
using System;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Search
{
    public class VID : Key
    {
        private static readonly VID OTHER = new VID(String.Empty);

        private String vid;

        /// <summary>
        /// Hides Key.Other, so VID.Other yields one shared empty-string instance instead of null.
        /// </summary>
        public new static Key Other
        {
            get { return OTHER; }
        }

        public String Value
        {
            get{ return vid; }
        }

        public VID(String vid)
        {
            this.vid = vid;
        }

        public override bool Match(Object value)
        {
            return Equal(value);
        }

        public override bool Equal(Object value)
        {
            if (value is VID)
            {
                VID id = value as VID;
                // A null vid accepts any VID, e.g. new VID(null).Equal(new VID("x")) is true.
                if (this.vid == null)
                {
                    return true;
                }
                // Case is ignored, so "AbC" matches "abc"; a non-VID argument returns false.
                return String.Compare(id.vid, this.vid,true) == 0;
            }
            return false;
        }
    }
}
