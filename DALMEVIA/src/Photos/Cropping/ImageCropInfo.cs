/*
 * Plain data holder pairing an id and source string with integer size and start and end
 * coordinates.
 */
using Photos.Export;
using Photos.ImportProgressEvents;
using DALMEVIA.PCSuit;

namespace Photos.Cropping
{
    class ImageCropInfo
    {
        // Fields
        public string id;
        public string src;
        public int width;
        public int height;
        public int StartX;
        public int StartY;
        public int EndX;
        public int EndY;
    }
}
