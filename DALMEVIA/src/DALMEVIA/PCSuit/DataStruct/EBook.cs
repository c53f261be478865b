/*
 * Plain data record for one e-book entry: names, size, timestamps, path and a NotSet/Recent type.
 */
using System;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.DataStruct
{
    public class EBook : IDAttribute
    {
        public enum Type
        {
            NotSet = 0,
            Recent = 1,
        }

        public string displayName;
        public string title;
        public string extension;
        public string size;
        /// <summary>
        /// Defaults to long.MinValue rather than 0, so zero is a real size.
        /// </summary>
        public long sizeLong = long.MinValue;
        public string date_taken;
        public string date_modified;
        public string path;
        public EBook.Type type = Type.NotSet;
    }
}
