/*
 * Holds one book's descriptive data as plain properties, plus a map from each format to its
 * content list. The map's keys define the supported formats, so SupportFormats, SupportFormat and
 * Support are all derived from it, and AddFormat, AddContent and RemoveFormat change it.
 * UpdatedTimeString and StateString turn stored values into display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DALMEVIA.PCSuit.Properties;

namespace DALMEVIA.PCSuit.View.EBook.Model
{
	public class Book
	{
		private String mBookId;

		private String mTitle;

		private String mIntroduction;

		private Int64 mSize;

		private Int64 mWordCount;

		private DateTime mUpdatedTime;

		private String mCulture;

		private Uri mCoverImage;

		private String mAuthor;

		private BookState mState;

		private Category mCategory;

		private LicenseType mLicenseType;

		private Int64 mReadCount;

		/// <summary>
		/// A format can be present as a key with an empty list, as after AddFormat, and it still
		/// counts as supported.
		/// </summary>
		private Dictionary<BookFormat, List<BookContent>> mContents = new Dictionary<BookFormat, List<BookContent>>();

		/// <summary>
		/// 图书 id
		/// </summary>
		public String BookId
		{
			get{ return mBookId; }
			set{ mBookId = value; }
		}

		/// <summary>
		/// 名称
		/// </summary>
		public String Title
		{
			get {return mTitle;}
			set {mTitle = value;}
		}

		public String Author
		{
			get { return mAuthor; }
			set { mAuthor = value; }
		}

		/// <summary>
		/// 简介
		/// </summary>
		public String Introduction
		{
			get { return mIntroduction; }
			set { mIntroduction = value; }
		}

		public Int64 Size
		{
			get { return mSize; }
			set { mSize = value; }
		}

		public Int64 WordCount
		{
			get { return mWordCount; }
			set { mWordCount = value; }
		}

		public DateTime UpdatedTime
		{
			get { return mUpdatedTime; }
			set { mUpdatedTime = value; }
		}

		public String UpdatedTimeString
		{
			// DateTime.MinValue stands for an unset time and gives null; any other value is
			// converted to local time and formatted with the default ToString.
			get { return mUpdatedTime == DateTime.MinValue ? null : mUpdatedTime.ToLocalTime().ToString(); }
		}

		public String Culture
		{
			get { return mCulture; }
			set { mCulture = value; }
		}

		public Uri CoverImage
		{
			get { return mCoverImage; }
			set { mCoverImage = value; }
		}

		/// <summary>
		/// 状态
		/// </summary>
		public BookState State
		{
			get { return mState; }
			set { mState = value; }
		}

		public String StateString
		{
			get
			{
				String stateText = null;

				// Each of the four listed states maps to localized resource text; any other value
				// gives null.
				switch (mState)
				{
					case BookState.Completed:
						stateText = ResourcesEBook.BookState_Finished;
						break;

					case BookState.Updating:
						stateText = ResourcesEBook.BookState_Updating;
						break;

					case BookState.Part:
						stateText = ResourcesEBook.BookState_Part;
						break;
					case BookState.Unknown:
						stateText = ResourcesEBook.BookState_Unknown;
						break;
				}

				return stateText;
			}
		}

		/// <summary>
		/// 分类
		/// </summary>
		public Category Category
		{
			get { return mCategory; }
			set { mCategory = value; }
		}

		/// <summary>
		/// 授权类型
		/// </summary>
		public LicenseType LicenseType
		{
			get { return mLicenseType; }
			set { mLicenseType = value; }
		}

		public List<BookFormat> SupportFormats
		{
			// Returns a new list on each call, so changing it leaves the book unchanged.
			get { return new List<BookFormat>(mContents.Keys); }
		}

		public String SupportFormat
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				Boolean isFirst = true;
				// Joins formats with "/" in the dictionary's enumeration order, so formats A and B
				// give "A/B" and no formats give an empty string.
				foreach (BookFormat format in this.SupportFormats)
				{
					if (isFirst)
					{
						isFirst = false;
						sb.Append(format.ToString());
					}
					else
					{
						sb.Append("/" + format.ToString());
					}

				}

				return sb.ToString();
			}
		}

		/// <summary>
		/// 阅读数
		/// </summary>
		public Int64 ReadCount
		{
			get { return mReadCount; }
			set { mReadCount = value; }
		}

		public Dictionary<BookFormat, List<BookContent>> Contents
		{
			get { return mContents; }
			// Replaces the whole map, so the book and the caller share the same dictionary.
			set { mContents = value; }
		}

		/// <summary>
		/// 添加一个图书格式
		/// </summary>
		/// <param name="format"></param>
		public void AddFormat(BookFormat format)
		{
			if (!mContents.ContainsKey(format))
			{
				mContents.Add(format, new List<BookContent>());
			}

			// Replaces a null list that could have been stored through the Contents setter or the
			// dictionary itself.
			if (mContents[format] == null)
			{
				mContents[format] = new List<BookContent>();
			}
		}

		/// <summary>
		/// 移除图书格式
		/// </summary>
		/// <param name="format"></param>
		public void RemoveFormat(BookFormat format)
		{
			if (mContents.ContainsKey(format))
			{
				// Removing a format also drops every content listed under it.
				mContents.Remove(format);
			}
		}

		/// <summary>
		/// 添加一个图书内容
		/// </summary>
		/// <param name="content"></param>
		public void AddContent(BookContent content)
		{
			//添加Content Format Key
			if (!mContents.ContainsKey(content.Format))
			{
				mContents.Add(content.Format, new List<BookContent>());
			}

			if (mContents[content.Format] == null)
			{
				mContents[content.Format] = new List<BookContent>();
			}

			// Contains uses the equality of BookContent, so adding an equal content a second time
			// changes nothing.
			if (!mContents[content.Format].Contains(content))
			{
				mContents[content.Format].Add(content);
			}
		}

		/// <summary>
		/// 是否支持某种格式
		/// </summary>
		/// <param name="format"></param>
		/// <returns></returns>
		public Boolean Support(BookFormat format)
		{
			return mContents.ContainsKey(format);
		}
	}

}
