/*
 * A video record whose equality depends only on _id, which List.Contains and Remove in the cache
 * rely on. The hash is _id parsed as an integer, so "42" hashes to 42, while a non-numeric or null
 * id falls back to 0; equal items always share a hash.
 */
using System.Collections.Generic;
using DALMEVIA.PCSuit;

namespace VideoModels
{
    internal class VideoItem : DALMEVIA.PCSuit.Video
    {
        public bool starred;
        public string format;
        public string durationString;
        public string sizeString;
        public List<string> tags;

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            return obj is VideoItem && this._id == (obj as VideoItem)._id;
        }

        public override int GetHashCode()
        {
            int hash = 0;
            try
            {
                hash = int.Parse(this._id);
            }
            catch
            {
                hash = 0;
            }
            return hash;
        }
    }
}
