/*
 * Reads and writes a music file's title, artist, album and duration through TagLib. Setting
 * Filename opens the file and caches its tags. The getters return those cached values with
 * fallbacks, while the setters write to the open TagLib file and save it at once. Setters do not
 * update the cached fields, so a getter keeps returning the old value until Filename is set again.
 */
using System;
using System.IO;
using TagLib;
using CoreUtils.Common;


namespace App.Music.Tags
{
    class MusicInfo
    {
        /// <summary>
        /// Returned by the Artist and Album getters, and by Title when there is neither a tag title
        /// nor a file name.
        /// </summary>
        private const string UNKNOW_FIELD = "<unknown>";
        private string mAlbum;
        private string mArtist;
        private long mDuration;
        private TagLib.File mFile;
        private string mFilename;
        private string mTitle;

        /// <summary>
        /// Setting this reads all the tags at once. On a read failure the cached fields are
        /// cleared, and mFile is cleared as well.
        /// </summary>
        internal string Filename
        {
            set
            {
                try
                {
                    mFilename = value;
                    mFile = TagLib.File.Create(mFilename);
                    if (mFile != null && mFile.Tag != null)
                    {
                        // Truncated to whole seconds, so 215.9 s becomes 215.
                        mDuration = (long)mFile.Properties.Duration.TotalSeconds;
                        mArtist = mFile.Tag.FirstPerformer;
                        mAlbum = mFile.Tag.Album;
                        mTitle = mFile.Tag.Title;
                        // Double quotes are stripped and a missing title becomes empty, which the
                        // Title getter then replaces with a file-name fallback.
                        if (mTitle != null)
                        {
                            mTitle = mTitle.Replace("\"", "");
                        }
                        else
                        {
                            mTitle = string.Empty;
                        }
                    }
                }
                catch (Exception ex)
                {
                    mFile = null;
                    mTitle = null;
                    mArtist = null;
                    mAlbum = null;
                    mDuration = 0;

                    LogEx.TRACE("[Music]", "MusicInfo Filename Exception:" + ex.Message);
                }
            }
        }


        internal string Title
        {
            get
            {
                // Prefers the tag title, then the file name without folder or extension, and only
                // then the unknown marker. Example: with no tag title, C:\Music\track01.mp3 gives
                // track01.
                if (!string.IsNullOrEmpty(mTitle))
                {
                    return mTitle;
                }
                if (string.IsNullOrEmpty(mFilename))
                {
                    return UNKNOW_FIELD;
                }
                return Path.GetFileNameWithoutExtension(mFilename);
            }
            set
            {
                try
                {
                    // Does nothing when no file is open, for example after Filename failed. Errors
                    // while saving are logged and swallowed.
                    if (mFile != null && mFile.Tag != null)
                    {
                        mFile.Tag.Title = value;
                        mFile.Save();
                    }
                }
                catch (Exception ex)
                {
                    LogEx.TRACE("[Music]", "Title Exception " + ex.Message);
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
              
                return mArtist;
            }
            set
            {
                try
                {
                    if (mFile != null && mFile.Tag != null)
                    {
                        // Writes the one value as both album artist and performer, replacing any
                        // earlier lists. The getter reads only the first performer.
                        mFile.Tag.AlbumArtists = null;
                        mFile.Tag.AlbumArtists = new String[] { value };
                        mFile.Tag.Performers = null;
                        mFile.Tag.Performers = new String[] { value };
                        mFile.Save();
                    }
                }
                catch (Exception ex)
                {
                    LogEx.TRACE("[Music]", "Artist Exception " + ex.Message);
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
                return mAlbum;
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
                catch (Exception ex)
                {
                    LogEx.TRACE("[Music]", "Album Exception " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Zero when no file was read or the read failed.
        /// </summary>
        internal long Duration
        {
            get
            {
                return mDuration;
            }
        }
    }
}
