/*
 * Plain data holder for one chapter: id, title, update time, word count, text content and the Book
 * it belongs to. Each is a read-write property with no checks.
 */
using System;

namespace DALMEVIA.PCSuit.View.EBook.Model
{
    public class Chapter
    {
        private string mChapterId;
        public string ChapterId
        {
            get { return mChapterId; }
            set { mChapterId = value; }
        }
        private string mTitle;
        public string Title
        {
            get { return mTitle; }
            set { mTitle = value; }
        }
        private DateTime mUpdatedTime;
        public DateTime UpdatedTime
        {
            get { return mUpdatedTime; }
            set { mUpdatedTime = value; }
        }
        private long mWordCount;
        public long WordCount
        {
            get { return mWordCount; }
            set { mWordCount = value; }
        }
        private string mContent;
        public string Content
        {
            get { return mContent; }
            set { mContent = value; }
        }
        /// <summary>
        /// Assigning this back-reference changes nothing on the Book side.
        /// </summary>
        private Book mBook;
        public Book Book
        {
            get { return mBook; }
            set { mBook = value; }
        }
    }
}
