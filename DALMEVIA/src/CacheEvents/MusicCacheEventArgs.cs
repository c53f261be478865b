/*
 * Event data that pairs a music cache operation with the songs it applies to.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.View.Music;

namespace CacheEvents
{
    class MusicCacheEventArgs:EventArgs
    {
        MusicCacheOperation operation;
        List<Song> data;

        internal MusicCacheOperation Operation
        {
            get { return operation; }
            set { operation = value; }
        }
        internal List<Song> Data
        {
            get { return data; }
            // A null list is stored as a new empty list, so handlers can enumerate Data without
            // checking for null.
            set { 
                if(value == null)
                    data = new List<Song>();
                else
                    data = value; 
            }
        }
        internal MusicCacheEventArgs(MusicCacheOperation operation ,List<Song> data)
        {
            this.Operation = operation;
            // Assigned through the property, so a null argument also becomes an empty list.
            this.Data = data;
        }
    }
}
