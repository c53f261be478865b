/*
 * Keeps a fixed table of five e-book readers keyed by id and tracks which one is current. The
 * single instance is created when the type initializes, and its constructor restores the current
 * reader from user settings. Callers look readers up by id, test ids with Contains, or take a list
 * of all of them.
 */
using System;
using System.Collections.Generic;

using CoreUtils.Properties;


namespace CoreUtils.Common
{
    public class EBookReaderCollection
    {
        /// <summary>
        /// String form of key 0, the reader that the constructor falls back to.
        /// </summary>
        public const string DEFAULT_READER = "0";

        private Dictionary<int, EBookReader> mReaders;
        private EBookReader mCurrentReader = null;

        private static EBookReaderCollection mInstance = new EBookReaderCollection();

        private EBookReaderCollection()
        {
            mReaders = new Dictionary<int, EBookReader>();
            // The id passed to each EBookReader equals its dictionary key, so reader.id can be
            // used with the indexer and Contains.
            mReaders.Add(0, new EBookReader(0, ResourcesCoreUtils.IReader, @"/sdcard/iReader/", System.Text.Encoding.UTF8));
            mReaders.Add(1, new EBookReader(1, ResourcesCoreUtils.BaiYue, @"/sdcard/byread/", System.Text.Encoding.UTF8));
            mReaders.Add(2, new EBookReader(2, ResourcesCoreUtils.XiongMao, @"/sdcard/91PandaReader/", System.Text.Encoding.UTF8));
            mReaders.Add(3, new EBookReader(3, ResourcesCoreUtils.ZhangShang, @"/sdcard/mbook/", System.Text.Encoding.UTF8));
            mReaders.Add(4, new EBookReader(4, ResourcesCoreUtils.KaiJuan, @"/sdcard/kingreader/bookshelf/", System.Text.Encoding.UTF8));

            // Any saved value that is empty, not an integer or not a known id falls back to id 0.
            // For example, "3" selects the reader under key 3, while "7" or "abc" selects key 0.
            string readerId = UserSettings.GetKeyValue(UserSettings.Type.EBook_CurrentReader);
            int mReaderId = 0;
            if (!String.IsNullOrEmpty(readerId) && int.TryParse(readerId, out mReaderId) && this.Contains(mReaderId))
            {
                CurrentReader = mReaders[mReaderId];
            }
            else
            {
                CurrentReader = mReaders[0];
            }
        }

        /// <summary>
        /// The static field is already set when the type initializes, so this normally returns that
        /// same object without constructing another.
        /// </summary>
        public static EBookReaderCollection GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new EBookReaderCollection();
            }
            return mInstance;
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing.
        /// </summary>
        public EBookReader this[int id]
        {
            get
            {
                if (mReaders.ContainsKey(id))
                {
                    return mReaders[id];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The setter only replaces the field; nothing here writes the choice back to user
        /// settings.
        /// </summary>
        public EBookReader CurrentReader
        {
            get
            {
                return mCurrentReader;
            }
            set
            {
                mCurrentReader = value;
            }
        }

        public Boolean Contains(int ebookReader)
        {
            return mReaders.ContainsKey(ebookReader);
        }

        /// <summary>
        /// Returns a new list, so changing it leaves the table untouched. Items follow the
        /// dictionary's enumeration order.
        /// </summary>
        public List<EBookReader> GetEBookReaders()
        {
            return new List<EBookReader>(mReaders.Values);
        }


    }
}
