/*
 * Pairs a LocationType with a path string; ADB keeps one of these to describe where its files are.
 */
using System;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    class Location
    {
        private LocationType type;

        private string path;

        public LocationType Type
        {
            get { return type; }
            set { type = value; }
        }

        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        public Location(LocationType type, string path) 
        {
            this.type = type;
            this.path = path;
        }
    }
}
