/*
 * Reads an audio file's tags through TagLib when a path is assigned to Filename, and caches the
 * title, first performer, album and duration for the getters. The getters return those cached
 * values, or "<unknown>" or the file name when a tag is empty. Each setter writes one tag into the
 * open TagLib file and saves it to disk at once, but leaves the cached field as it was. No setter
 * does anything until Filename has opened a file that has a tag.
 */
using System;
using System.IO;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.Adapter.Music
{
    class MusicInfo
    {
        /// <summary>
        /// Returned by the Artist and Album getters in place of an empty value, and by Title when
        /// there is no file name either.
        /// </summary>
        private const string UNKNOW_FIELD = "<unknown>";
        private string mAlbum;
        private string mArtist;
        private long mDuration;
        /// <summary>
        /// Null when no file has been opened or opening failed; every setter checks it before
        /// writing.
        /// </summary>
        private TagLib.File mFile;
        private string mFilename;
        private string mTitle;

        internal string Filename
        {
            set
            {
                try
                {
                    mFilename = value;
                    // TagLib picks the reader from the file's type. An unreadable or unsupported
                    // file throws, and the catch below resets every cached value.
                    mFile = TagLib.File.Create(mFilename);
                    if (mFile != null && mFile.Tag != null)
                    {
                        // The cast drops the fraction, so a track of 215.9 seconds reports 215.
                        mDuration = (long)mFile.Properties.Duration.TotalSeconds;
                        mArtist = mFile.Tag.FirstPerformer;
                        mAlbum = mFile.Tag.Album;
                        mTitle = mFile.Tag.Title;
                        // Double quotes are removed, so a tag of He said "hi" is cached as He said
                        // hi. A missing title becomes an empty string, which the getter treats as
                        // absent.
                        mTitle = mTitle != null ? mTitle.Replace("\"", "") : string.Empty;
                    }
                }
                catch (Exception e)
                {
                    mFile = null;
                    mTitle = null;
                    mArtist = null;
                    mAlbum = null;
                    mDuration = 0;
                    LogEx.TRACE("[Music]", "MusicInfo Filename Exception:" + e.Message);
                }
            }
        }

        internal string Title
        {
            get
            {
                if (!string.IsNullOrEmpty(mTitle))
                {
                    return mTitle;
                }
                if (string.IsNullOrEmpty(mFilename))
                {
                    return UNKNOW_FIELD;
                }
                // Falls back to the file name without its folder or extension, so
                // C:\Music\song.mp3 gives song.
                return Path.GetFileNameWithoutExtension(mFilename);
            }
            set
            {
                try
                {
                    if (mFile != null && mFile.Tag != null)
                    {
                        mFile.Tag.Title = value;
                        mFile.Save();
                    }
                }
                catch (Exception e)
                {
                    LogEx.TRACE("[Music]", "Title Exception " + e.Message);
                }
            }
        }

        internal string Artist
        {
            get
            {
                if (string.IsNullOrEmpty(mArtist))
                {
                    return UNKNOW_FIELD;
                }
                else
                {
                    return mArtist;
                }
            }
            set
            {
                try
                {
                    if (mFile != null && mFile.Tag != null)
                    {
                        // The album-artist list and the performer list are each replaced by a
                        // one-element array holding the new name, so any earlier names are
                        // dropped.
                        mFile.Tag.AlbumArtists = null;
                        mFile.Tag.AlbumArtists = new string[] { value };
                        mFile.Tag.Performers = null;
                        mFile.Tag.Performers = new string[] { value };
                        // Save writes straight to disk; a locked or read-only file throws, and the
                        // error is only logged.
                        mFile.Save();
                    }
                }
                catch (Exception e)
                {
                    LogEx.TRACE("[Music]", "Artist Exception " + e.Message);
                }
            }
        }

        internal string Album
        {
            get
            {
                if (string.IsNullOrEmpty(mAlbum))
                {
                    return UNKNOW_FIELD;
                }
                else
                {
                    return mAlbum;
                }
            }
            set
            {
                try
                {
                    if (mFile != null && mFile.Tag != null)
                    {
                        mFile.Tag.Album = value;
                        mFile.Save();
                    }
                }
                catch (Exception e)
                {
                    LogEx.TRACE("[Music]", "Album Exception " + e.Message);
                }
            }
        }

        internal long Duration
        {
            get
            {
                // Whole seconds, or zero when opening failed.
                return mDuration;
            }
        }
    }
}
