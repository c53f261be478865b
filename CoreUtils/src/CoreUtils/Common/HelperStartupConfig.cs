using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CoreUtils.Common
{
    /// <summary>
    /// Start-with-Windows is on exactly when the shortcut exists in the current user's Startup
    /// folder.
    /// </summary>
    public class HelperStartupConfig
    {
        private const string SHORTCUT_LNK = "NorviTecHelper.lnk";

        private string mShortcutPath = null;

        public HelperStartupConfig()
        {
            mShortcutPath = Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\" + SHORTCUT_LNK;
        }

        #region SINGLE_PATTERN

        private static HelperStartupConfig mInstance = null;

        public static HelperStartupConfig GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new HelperStartupConfig();
            }

            return mInstance;
        }

        #endregion

        #region PUBLIC

        /// <summary>
        /// Does nothing if the shortcut exists or NorviTecHelper.exe is not beside the program. The
        /// shortcut is made on a pool thread, so IsAutoStart may still be false right after.
        /// </summary>
        public void HelperAutoStartup()
        {
            if (!System.IO.File.Exists(mShortcutPath) && System.IO.File.Exists(Application.StartupPath + "\\NorviTecHelper.exe"))
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(CreateStartupFile));
            }
        }

        public bool IsAutoStart()
        {
            return System.IO.File.Exists(mShortcutPath);
        }

        public void CancelAutoStartup()
        {
            FileUtil.SafeFileDelete(mShortcutPath);
        }

        #endregion

        #region PRIVATE

        /// <summary>
        /// state only fits WaitCallback. Errors are logged because an unhandled exception on a pool
        /// thread ends the process.
        /// </summary>
        private void CreateStartupFile(Object state)
        {
            try
            {
                Shortcut shotcut = new Shortcut() { Path = Application.StartupPath + "\\NorviTecHelper.exe", WorkingDirectory = Application.StartupPath };
                shotcut.Save(Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\" + SHORTCUT_LNK);
            }
            catch (System.Exception e)
            {
                LogEx.ERROR("[FenviliaStting]", "create shortcut failed " + e.Message);
            }
        }

        #endregion
    }
}
