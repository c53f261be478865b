/*
 * Category tree node. Setting Parent or Children only assigns that field, so links in the other
 * direction are not updated.
 */
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.View.EBook.Model
{
    public class Category
    {
        private string mCategoryId;
        private string mTitle;
        private Category mParent;
        private List<Category> mChildren;
        private List<Book> mBooks;
        private int mBookCount;

        public string CategoryId
        {
            get { return mCategoryId; }
            set { mCategoryId = value; }
        }

        public Category Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        public List<Category> Children
        {
            get { return mChildren; }
            set { mChildren = value; }
        }

        public string Title
        {
            get { return mTitle; }
            set { mTitle = value; }
        }
        /// <summary>
        /// A stored number, not counted from any list; it keeps whatever value was last set.
        /// </summary>
        public int BookCount
        {
            get { return mBookCount; }
            set { mBookCount = value; }
        }
    }
}
