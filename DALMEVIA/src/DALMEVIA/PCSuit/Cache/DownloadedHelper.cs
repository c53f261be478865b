/*
 * Keeps a running count of downloaded bytes: a lifetime total loaded from and written back to user
 * settings, and a total for the current run. Both counters are static and are reached through one
 * lazily created instance. Each Add stores the new lifetime total in the settings, and Exit
 * commits them.
 */
using System;
using System.Windows;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Network.ConnectionService;

namespace DALMEVIA.PCSuit.Cache
{
    class DownloadedHelper
    {
        private static DownloadedHelper mInstance = null;
        private static long mDownloadedSize = 0;
        private static long mRuntimeDownloadedSize = 0;

        /// <summary>
        /// Loads the stored total once; a missing or unparsable setting leaves the total at 0.
        /// </summary>
        private DownloadedHelper()
        {
            string temp = UserSettings.GetKeyValue(UserSettings.Type.Common_DownloadedSize);

            if (temp != null)
            {
                    long sizeTemp = 0;
                    if (long.TryParse(temp, out sizeTemp))
                    {
                        mDownloadedSize = sizeTemp;
                    }
            }
        }
        public static DownloadedHelper GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new DownloadedHelper();
            }
            return mInstance;
        }

        /// <summary>
        /// Adds to both counters and returns the new lifetime total; for example, 500 stored plus
        /// 200 gives 700.
        /// </summary>
        public long Add(long byteSize)
        {
            mDownloadedSize += byteSize;
            mRuntimeDownloadedSize += byteSize;
            UserSettings.SetKeyValue(UserSettings.Type.Common_DownloadedSize, mDownloadedSize.ToString());

            return mDownloadedSize;
        }

        /// <summary>
        /// Converts the size text to bytes with TypeConvert, counting null as 0. Returns the new
        /// lifetime total formatted back as size text.
        /// </summary>
        public string Add(string byteSize)
        {
            long sizeTemp = 0;
            if (byteSize != null)
            {
                sizeTemp = TypeConvert.GetBytesSizefromSizeString(byteSize);
            }
            mDownloadedSize += sizeTemp;
            mRuntimeDownloadedSize += sizeTemp;
            UserSettings.SetKeyValue(UserSettings.Type.Common_DownloadedSize, mDownloadedSize.ToString());

            return TypeConvert.SetBytesSizetoSizeString(mDownloadedSize);
        }

        /// <summary>
        /// At exit: the total set on each change is made durable.
        /// </summary>
        public static void Exit()
        {
            UserSettings.Commit();
        }

        /// <summary>
        /// Bytes downloaded since this start of the program.
        /// </summary>
        public long CurrentRuntimeDownloadSize
        {
            get { return mRuntimeDownloadedSize; }
        }

        /// <summary>
        /// The lifetime total, formatted as size text.
        /// </summary>
        public string DownloadedSize
        {
            get
            {
                return TypeConvert.SetBytesSizetoSizeString(DownloadedHelper.mDownloadedSize);
            }
        }
    }
}
