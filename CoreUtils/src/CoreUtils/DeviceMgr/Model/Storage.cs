using System;

namespace CoreUtils.DeviceMgr.Model
{
    /// <summary>
    /// 存储.
    /// </summary>
    public class Storage
    {
        #region Field

        /// <summary>
        /// 视频路径.
        /// </summary>
        private string video;

        /// <summary>
        /// 音乐路径.
        /// </summary>
        private string music;

        /// <summary>
        /// 电子书路径.
        /// </summary>
        private string book;

        /// <summary>
        /// 图片路径.
        /// </summary>
        private string picture;

        /// <summary>
        /// 视频路径.
        /// </summary>
        /// <value>类型是"System.String".</value>
        public string Video
        {
            get { return this.video; }
            set { this.video = value; }
        }

        /// <summary>
        /// 音乐路径.
        /// </summary>
        /// <value>类型是"System.String".</value>
        public string Music
        {
            get { return this.music; }
            set { this.music = value; }
        }

        /// <summary>
        /// 电子书路径.
        /// </summary>
        /// <value>类型是"System.String".</value>
        public string Book
        {
            get { return this.book; }
            set { this.book = value; }
        }

        /// <summary>
        /// 图片路径.
        /// </summary>
        /// <value>类型是"System.String".</value>
        public string Picture
        {
            get { return this.picture; }
            set { this.picture = value; }
        }

        /// <summary>
        /// 默认存储.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.Storage".</value>
        public static Storage Default
        {
            // Returns a new Storage on every read, filled from the four folder-name constants.
            get { return new Storage(); }
        }

        //视频路径.
        private const String VIDEO = "Video";

        //音乐路径.
        private const String MUSIC = "Music";

        //电子书路径.
        private const String BOOK = "Book";

        //图片路径.
        private const String PICTURE = "Picture";

        #endregion

        #region Constructor

        /// <summary>
        /// 存储.
        /// </summary>
        public Storage()
        {
            // These are relative folder names, not full paths; for example Video defaults to
            // "Video".
            this.video = VIDEO;
            this.music = MUSIC;
            this.book = BOOK;
            this.picture = PICTURE;
        }

        /// <summary>
        /// 存储.
        /// </summary>
        /// <param name="video">视频路径</param>
        /// <param name="music">音乐路径</param>
        /// <param name="book">电子书路径</param>
        /// <param name="picture">图片路径</param>
        public Storage(string video, string music, string book, string picture) 
        {
            // Any value, including null, replaces the default folder name.
            this.video = video;
            this.music = music;
            this.book = book;
            this.picture = picture;
        }

        #endregion
    }
}
