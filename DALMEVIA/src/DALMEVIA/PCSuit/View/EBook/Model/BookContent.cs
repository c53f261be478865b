/*
 * Plain holder pairing an ebook format and content type with a string of content. Each property
 * reads and writes its backing field with no checks, so null content and default enum values pass
 * through as given.
 */
namespace DALMEVIA.PCSuit.View.EBook.Model
{
    /// <summary>
    /// 用于存储Touch Android固件返回的信息
    /// </summary>
    public class BookContent
    {
        private BookFormat mFormat;
        private ContentType mContentType;
        private string mContent;

        /// <summary>
        /// 电子书格式
        /// </summary>
        public BookFormat Format
        {
            set { mFormat = value; }
            get { return mFormat; }
        }

        /// <summary>
        /// 内容类型
        /// </summary>
        public ContentType ContentType
        {
            set { mContentType = value; }
            get { return mContentType; }
        }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content
        {
            set { mContent = value; }
            get { return mContent; }
        }
    }
}
