/*
 * Plain mutable holder of string id, full and thumbnail paths, title and extension, plus size.
 */
using Photos.Export;
using Photos.ImportProgressEvents;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.View.Photo;
using DALMEVIA.PCSuit.View.Photo.Import;

namespace Photos.Files
{
    class PhotoFile
    {
        // Fields
        public string id;
        public string fullPath;
        public string thumbnailPath;
        public string title;
        /// <summary>
        /// Being a long, size can exceed the int range.
        /// </summary>
        public long size;
        public string extension;
    }
}
