/*
 * Defines e-book reader targets, each tying an id to a device folder and text encoding, and one
 * shared collection that tracks which reader is current. When first created, the collection fills
 * readers with ids 0 to 4, then restores the current one from the stored config value. Setting
 * CurrentReader stores the id back and points the e-book save and scan folders at that reader's
 * location.
 */
using System.Collections.Generic;
using System.Text;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.Consts;

namespace DALMEVIA.PCSuit.View.EBook
{
    using EBook = DALMEVIA.PCSuit.DataStruct.EBook;
	public class EBookReader
	{
		public int id;
		public EBookReaderType type;
		public string name;
		public string location;
		public Encoding encoding;

		public EBookReader(int id, EBookReaderType type, string name, string location, Encoding encoding)
		{
			this.id = id;
			this.type = type;
			this.name = name;
			this.location = location;
			this.encoding = encoding;
		}
	}

	public class EBookReaderCollection
	{
		private static EBookReaderCollection mInstance = new EBookReaderCollection();
		private Dictionary<int, EBookReader> mReaders;

        private EBookReader mCurrentReader;

		private EBookReaderCollection()
		{
			mReaders = new Dictionary<int, EBookReader>();
			mReaders.Add(0, new EBookReader(0, EBookReaderType.Path, ResourcesEBook.DefaultEBookReader, "/sdcard/book/", Encoding.UTF8));
			mReaders.Add(1, new EBookReader(1, EBookReaderType.Reader, ResourcesEBook.IReader, "/sdcard/iReader/", Encoding.UTF8));
			mReaders.Add(2, new EBookReader(2, EBookReaderType.Reader, ResourcesEBook.BaiYue, "/sdcard/byread/", Encoding.UTF8));
			mReaders.Add(3, new EBookReader(3, EBookReaderType.Reader, ResourcesEBook.XiongMao, "/sdcard/91PandaReader/", Encoding.UTF8));
			mReaders.Add(4, new EBookReader(4, EBookReaderType.Reader, ResourcesEBook.ZhangShang, "/sdcard/mbook/", Encoding.UTF8));
			LoadCurrentEBookReader();
		}

        /// <summary>
        /// Falls back to reader 0 when the stored value is missing, not a number or an unknown id;
        /// "7" selects reader 0. Going through the setter rewrites the config value, here to "0".
        /// </summary>
        private void LoadCurrentEBookReader()
        {
            string value = CoreUtils.Common.Config.GetConfigValue("EBookReader");
            int id = 0;
            if (!string.IsNullOrEmpty(value) && int.TryParse(value, out id) && Contains(id))
                CurrentReader = mReaders[id];
            else
                CurrentReader = mReaders[0];
        }

		public static EBookReaderCollection GetInstance()
		{
			if (mInstance == null)
			{
				mInstance = new EBookReaderCollection();
			}
			return mInstance;
		}

		public EBookReader this[int id]
		{
			get
			{
				// Unknown ids give null instead of throwing.
				if (mReaders.ContainsKey(id))
				{
					return mReaders[id];
				}
				return null;
			}
		}

		public EBookReader CurrentReader
		{
			get
			{
                return mCurrentReader;
			}
			set
			{
                mCurrentReader = value;
				// A null value is stored but leaves the config and folders untouched.
				if (value != null)
				{
                    CoreUtils.Common.Config.SetConfigValue("EBookReader", value.id.ToString());
					CoreUtils.Consts.MediaFormats.EBook.saveDir = value.location;
					CoreUtils.Consts.MediaFormats.EBook.currentScanDir = (new string[] { value.location }) ;
				}
			}
		}

		public bool Contains(int ebookReader)
		{
			return mReaders.ContainsKey(ebookReader);
		}

		public List<EBookReader> GetEBookReaders()
		{
			// A new list, so callers can change it without touching the collection.
			return new List<EBookReader>(mReaders.Values);
		}
	}
}
