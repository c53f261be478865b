/*
 * Holds the metadata of one image on the phone, mostly as strings, together with its thumbnail and
 * local paths; Clone gives a shallow copy.
 */
using System;

namespace DALMEVIA.PCSuit.DataStruct
{
    class PhoneImage : IDAttribute
    {
        public String display_name;
        public String mime_type;
        public String size;
        public String title;
        public double timestamp;
        public String description;
        public String path;
        public String latitude;
        public String longitude;
        public String orientation;

        public String thumbnail_Path;
        public String local_Path;

        public String heigth;
        public String width;
        public String date_added;
        public String date_modified;
        /// <summary>
        /// Stays DateTime.MinValue until a taken date is assigned.
        /// </summary>
        public DateTime datetaken = DateTime.MinValue;

        public PhoneImage Clone()
        {
            // Fields are copied one by one, so reassigning a field on the copy leaves the original
            // unchanged.
            PhoneImage ret = (PhoneImage)this.MemberwiseClone();
            return ret;
        }
    }
}
