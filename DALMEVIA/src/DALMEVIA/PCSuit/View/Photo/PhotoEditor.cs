/*
 * Holds fields for a photo editing request: an id, a source, width and height, and two coordinate
 * pairs.
 */
namespace DALMEVIA.PCSuit.View.Photo
{
    /// <summary>
    /// 向照片编辑界面传递参数的数据结构
    /// </summary>
    internal class PhotoEditor
    {
        public string id;
        public string src;
        public int width;
        public int height;
        public int x1;
        public int y1;
        public int x2;
        public int y2;
    }
}
