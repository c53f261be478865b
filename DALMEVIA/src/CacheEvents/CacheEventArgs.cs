/*
 * Carries the list of video items affected by a cache change to event handlers. The Data setter,
 * also used by the constructor, turns null into an empty list so handlers never see null; a
 * non-null list is stored by reference.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit;

namespace CacheEvents
{
    internal class CacheEventArgs : EventArgs
    {
        private List<VideoModels.VideoItem> data;

        internal List<VideoModels.VideoItem> Data
        {
            get
            {
                return this.data;
            }
            set
            {
                if (value == null)
                {
                    this.data = new List<VideoModels.VideoItem>();
                }
                else
                {
                    this.data = value;
                }
            }
        }

        internal CacheEventArgs(List<VideoModels.VideoItem> data)
        {
            this.Data = data;
        }
    }
}
