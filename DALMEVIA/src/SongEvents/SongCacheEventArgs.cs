/*
 * Carries a music cache operation and the list of songs it affects as event data, with a list that
 * is never null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.View.Music;

namespace SongEvents
{
    class SongCacheEventArgs : EventArgs
    {
        private MusicCacheOperation operation;
        private List<Song> data;

        /// <summary>
        /// Assigns through the properties rather than the fields, so a null list passed here is
        /// also replaced by an empty one.
        /// </summary>
        internal SongCacheEventArgs(MusicCacheOperation operation, List<Song> data) {
            Operation = operation;
            Data = data;
        }

        internal MusicCacheOperation Operation
        {
            get { return operation; }
            set { operation = value; }
        }

        internal List<Song> Data
        {
            get { return data; }
            // A null list is stored as an empty one, so handlers can always iterate Data.
            set
            {
                if (value == null) {
                    data = new List<Song>();
                } else {
                    // The caller's list is kept by reference, so later changes to it show through
                    // Data.
                    data = value;
                }
            }
        }
    }
}
