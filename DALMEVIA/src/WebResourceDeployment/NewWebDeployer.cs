/*
 * Unpacks the web pages embedded in this assembly as manifest resources into the folder given by
 * CoreUtils.Common.Config.GetNewWebPath(), turning each dotted resource name into a folder path
 * and file name. ExtractResources is the public entry point: it checks a stored version value to
 * decide whether unpacking is needed, deletes the old folder, and sorts all resource names into
 * groups by name prefix using the Is... predicates. It then hands each group to
 * DeployResourceFiles, which writes every file through DeployResourceFile. The instance comes from
 * GetInstance, and the group lists are rebuilt on each ExtractResources call that does not return
 * early.
 */
namespace WebResourceDeployment
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// The constructor is private, so callers obtain the one shared instance through GetInstance.
    /// </summary>
    internal class NewWebDeployer
    {
        /// <summary>
        /// Created by GetInstance on its first call and returned on every later call.
        /// </summary>
        private static NewWebDeployer mInstance;
        /// <summary>
        /// Resource names for each page group. ExtractResources fills them, so they stay null until
        /// a call gets past its version check. The common group gathers base.css plus every name
        /// under the css, js, images and Search prefixes.
        /// </summary>
        private List<string> mCommonResourceFiles;
        private List<string> mToolbarResourceFiles;
        private List<string> mAppManResourceFiles;
        private List<string> mBackupRestoreResourceFiles;
        private List<string> mContactResourceFiles;
        private List<string> mMusicResourceFiles;
        private List<string> mSmsResourceFiles;
        private List<string> mWelcomeResourceFiles;
        private List<string> mVideoResourceFiles;
        private List<string> mCloudResourceFiles;
        private List<string> mTaskResourceFiles;
        private List<string> mEBookResourceFiles;
        private List<string> mPhotoResourceFiles;
        /// <summary>
        /// Filled and deployed only when the info tab is shown, so it can remain null even after
        /// ExtractResources has run.
        /// </summary>
        private List<string> mInfoResourceFiles;
        /// <summary>
        /// Prefixes of the embedded resource names for each group; the predicates below test the
        /// same prefixes, written out as literals.
        /// </summary>
        private const string ROOT_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb";
        private const string CSS_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb.css";
        private const string JS_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb.js";
        private const string IMG_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb.images";
        private const string SEARCH_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb.Search";
        private const string TOOLBAR_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb.Toolbar";
        private const string APPMAN_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb.Application";
        private const string BACKUPRESTORE_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb.BackupRestore";
        private const string CONTACT_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb.Contacts";
        private const string MUSIC_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb.Music";
        private const string SMS_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb.Sms";
        private const string WELCOME_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb.Welcome";
        private const string VIDEO_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb.Video";
        private const string CLOUD_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb.Cloud";
        private const string TASK_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb.Task";
        private const string EBOOK_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb.EBook";
        private const string PHOTO_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb.Photo";
        private const string INFO_FOLDER_NAME = "DALMEVIA.PCSuit.newWeb.Info";
        private const string ALLCSS_FILE_NAME = "DALMEVIA.PCSuit.newWeb.base.css";

        private NewWebDeployer()
        {
        }

        /// <summary>
        /// Writes every resource named in the list below the web root, in list order, and reads
        /// GetNewWebPath again for each file. An exception from any file ends the loop and
        /// propagates to ExtractResources, so later files of this and the following groups are not
        /// written.
        /// </summary>
        private void DeployResourceFiles(ref List<string> resourceNames)
        {
            foreach (string resourceName in resourceNames)
            {
                this.DeployResourceFile(CoreUtils.Common.Config.GetNewWebPath(), resourceName);
            }
        }

        /// <summary>
        /// Maps one manifest resource name to a file below rootPath, creates any missing folders,
        /// then copies the resource's bytes into that file.
        /// </summary>
        private void DeployResourceFile(string rootPath, string resourceName)
        {
            // Dropping the root prefix leaves a leading dot, as in ".Sms.images.bg.png", and
            // RemoveEmptyEntries in the split below discards the empty first piece.
            string relativeName = resourceName.Substring("DALMEVIA.PCSuit.newWeb".Length);
            // The last two dot-separated segments always form the file name, and every earlier
            // segment becomes a folder. For example, "DALMEVIA.PCSuit.newWeb.Sms.images.bg.png"
            // gives the segments [Sms, images, bg, png], which become the folder "Sms/images" and
            // the file "bg.png".
            List<string> segments = new List<string>(relativeName.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries));
            string path = null;
            string fileName = null;
            // Exactly two segments means the file sits directly under the root. For example,
            // "DALMEVIA.PCSuit.newWeb.base.css" deploys as "base.css". With fewer than two
            // segments, GetRange gets a negative index and throws, and ExtractResources catches
            // that.
            if (segments.Count == 2)
            {
                path = null;
                fileName = string.Join(".", segments.ToArray());
            }
            else
            {
                // The last two segments are always taken as name and extension, so a name with an
                // extra dot adds a folder level. For example, segments [js, jquery, min, js] give
                // the folder "js/jquery" and the file "min.js".
                path = string.Join("/", segments.GetRange(0, segments.Count - 2).ToArray());
                fileName = string.Join(".", segments.GetRange(segments.Count - 2, 2).ToArray());
            }
            // A null path means the file goes straight into rootPath.
            if (string.IsNullOrEmpty(path))
            {
                path = rootPath;
            }
            else
            {
                // Path.Combine accepts the "/" separators joined above and appends them to the
                // root.
                path = Path.Combine(rootPath, path);
            }
            // CreateDirectory also creates every missing parent, so a nested path such as
            // "Sms/images" needs only this one call.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            string destinationPath = Path.Combine(path, fileName);
            // The resource is read into a buffer sized to its full length and then written to the
            // destination; the using blocks close both streams.
            using (Stream input = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                using (Stream output = File.OpenWrite(destinationPath))
                {
                    byte[] buffer = new byte[input.Length];
                    input.Read(buffer, 0, (int) input.Length);
                    output.Write(buffer, 0, buffer.Length);
                }
            }
        }

        /// <summary>
        /// Returns the shared instance, creating it on the first call.
        /// </summary>
        public static NewWebDeployer GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new NewWebDeployer();
            }
            return mInstance;
        }

        /// <summary>
        /// Each Is...Resource predicate selects names with a case-sensitive, culture-sensitive
        /// StartsWith, and a name that matches no predicate is never deployed.
        /// </summary>
        private bool IsCloudResource(string resourceName)
        {
            return resourceName.StartsWith("DALMEVIA.PCSuit.newWeb.Cloud");
        }

        private bool IsJsResource(string resourceName)
        {
            return resourceName.StartsWith("DALMEVIA.PCSuit.newWeb.js");
        }

        private bool IsInfoResource(string resourceName)
        {
            return resourceName.StartsWith("DALMEVIA.PCSuit.newWeb.Info");
        }

        private bool IsBackupRestoreResource(string resourceName)
        {
            return resourceName.StartsWith("DALMEVIA.PCSuit.newWeb.BackupRestore");
        }

        /// <summary>
        /// Unpacks the embedded web resources when needed. Every exception is logged and swallowed,
        /// so the caller cannot tell success from failure. A null infoTab skips the Info group.
        /// </summary>
        public void ExtractResources(CoreUtils.Common.BranchConfig.InfoTabInfo infoTab)
        {
            try
            {
                bool oldFolderDeleted = false;
                string path = CoreUtils.Common.Config.GetNewWebPath();
                // Returns early only when all three hold: the folder exists, the stored
                // NewWebVersion equals Application.ProductVersion, and this is not the first run
                // after setup. A stored older version or a missing folder forces a full redeploy.
                if ((Directory.Exists(path) && (CoreUtils.Common.Config.GetConfigValue("NewWebVersion") == Application.ProductVersion.ToString())) && !CoreUtils.Common.Config.IsFirstRunAfterSetup())
                {
                    return;
                }
                if (Directory.Exists(path))
                {
                    try
                    {
                        // The recursive delete removes stale files from an earlier deploy. On
                        // failure the error is logged and unpacking still goes ahead over whatever
                        // is left.
                        Directory.Delete(path, true);
                        oldFolderDeleted = true;
                    }
                    catch (Exception exception)
                    {
                        CoreUtils.Common.LogEx.ERROR("[General]", exception.Message + exception.StackTrace);
                        oldFolderDeleted = false;
                    }
                }
                // The list of names is read once, and each group is selected from it with FindAll.
                List<string> resourceNames = new List<string>(Assembly.GetExecutingAssembly().GetManifestResourceNames());
                this.mCommonResourceFiles = new List<string>(resourceNames.FindAll(new Predicate<string>(this.IsAllCssFile)));
                this.mCommonResourceFiles.AddRange(resourceNames.FindAll(new Predicate<string>(this.IsCssResource)));
                this.mCommonResourceFiles.AddRange(resourceNames.FindAll(new Predicate<string>(this.IsJsResource)));
                this.mCommonResourceFiles.AddRange(resourceNames.FindAll(new Predicate<string>(this.IsImageResource)));
                this.mCommonResourceFiles.AddRange(resourceNames.FindAll(new Predicate<string>(this.IsSearchResource)));
                this.mWelcomeResourceFiles = new List<string>(resourceNames.FindAll(new Predicate<string>(this.IsWelcomeResource)));
                this.mTaskResourceFiles = new List<string>(resourceNames.FindAll(new Predicate<string>(this.IsTaskResource)));
                this.mToolbarResourceFiles = new List<string>(resourceNames.FindAll(new Predicate<string>(this.IsToolbarResource)));
                this.mAppManResourceFiles = new List<string>(resourceNames.FindAll(new Predicate<string>(this.IsAppManResource)));
                this.mBackupRestoreResourceFiles = new List<string>(resourceNames.FindAll(new Predicate<string>(this.IsBackupRestoreResource)));
                this.mContactResourceFiles = new List<string>(resourceNames.FindAll(new Predicate<string>(this.IsContactResource)));
                this.mMusicResourceFiles = new List<string>(resourceNames.FindAll(new Predicate<string>(this.IsMusicResource)));
                this.mSmsResourceFiles = new List<string>(resourceNames.FindAll(new Predicate<string>(this.IsSmsResource)));
                this.mVideoResourceFiles = new List<string>(resourceNames.FindAll(new Predicate<string>(this.IsVideoResource)));
                this.mCloudResourceFiles = new List<string>(resourceNames.FindAll(new Predicate<string>(this.IsCloudResource)));
                this.mEBookResourceFiles = new List<string>(resourceNames.FindAll(new Predicate<string>(this.IsEBookResource)));
                this.mPhotoResourceFiles = new List<string>(resourceNames.FindAll(new Predicate<string>(this.IsPhotoResource)));
                // Groups are written in this order. An exception in one group reaches the outer
                // catch, and every group after it is skipped.
                this.DeployResourceFiles(ref this.mCommonResourceFiles);
                this.DeployResourceFiles(ref this.mToolbarResourceFiles);
                this.DeployResourceFiles(ref this.mWelcomeResourceFiles);
                this.DeployResourceFiles(ref this.mContactResourceFiles);
                this.DeployResourceFiles(ref this.mSmsResourceFiles);
                this.DeployResourceFiles(ref this.mBackupRestoreResourceFiles);
                this.DeployResourceFiles(ref this.mAppManResourceFiles);
                this.DeployResourceFiles(ref this.mMusicResourceFiles);
                this.DeployResourceFiles(ref this.mVideoResourceFiles);
                this.DeployResourceFiles(ref this.mCloudResourceFiles);
                this.DeployResourceFiles(ref this.mTaskResourceFiles);
                this.DeployResourceFiles(ref this.mEBookResourceFiles);
                this.DeployResourceFiles(ref this.mPhotoResourceFiles);
                // The Info group is selected and written only on request, after all other groups.
                if ((infoTab != null) && infoTab.isShowInfoTab)
                {
                    this.mInfoResourceFiles = new List<string>(resourceNames.FindAll(new Predicate<string>(this.IsInfoResource)));
                    this.DeployResourceFiles(ref this.mInfoResourceFiles);
                }
                // The version is stored only after an existing folder was deleted and every file
                // was unpacked. When the folder was absent, deletion failed or a file could not be
                // written, nothing is recorded, so the next start finds a mismatch and deletes and
                // unpacks again.
                if (oldFolderDeleted)
                {
                    CoreUtils.Common.Config.SetConfigValue("NewWebVersion", Application.ProductVersion.ToString());
                }
            }
            catch (Exception exception)
            {
                // Logs and returns, so a partial deploy leaves its written files in place with no
                // version recorded.
                CoreUtils.Common.LogEx.ERROR("[General]", exception.Message + exception.StackTrace);
            }
        }

        private bool IsPhotoResource(string resourceName)
        {
            return resourceName.StartsWith("DALMEVIA.PCSuit.newWeb.Photo");
        }

        private bool IsWelcomeResource(string resourceName)
        {
            return resourceName.StartsWith("DALMEVIA.PCSuit.newWeb.Welcome");
        }

        private bool IsAppManResource(string resourceName)
        {
            return resourceName.StartsWith("DALMEVIA.PCSuit.newWeb.Application");
        }

        private bool IsToolbarResource(string resourceName)
        {
            return resourceName.StartsWith("DALMEVIA.PCSuit.newWeb.Toolbar");
        }

        private bool IsSearchResource(string resourceName)
        {
            return resourceName.StartsWith("DALMEVIA.PCSuit.newWeb.Search");
        }

        private bool IsImageResource(string resourceName)
        {
            return resourceName.StartsWith("DALMEVIA.PCSuit.newWeb.images");
        }

        /// <summary>
        /// This is the only exact-name check, and unlike the prefix tests it ignores case.
        /// </summary>
        private bool IsAllCssFile(string resourceName)
        {
            return (string.Compare(resourceName, "DALMEVIA.PCSuit.newWeb.base.css", true) == 0);
        }

        private bool IsSmsResource(string resourceName)
        {
            return resourceName.StartsWith("DALMEVIA.PCSuit.newWeb.Sms");
        }

        private bool IsContactResource(string resourceName)
        {
            return resourceName.StartsWith("DALMEVIA.PCSuit.newWeb.Contacts");
        }

        private bool IsMusicResource(string resourceName)
        {
            return resourceName.StartsWith("DALMEVIA.PCSuit.newWeb.Music");
        }

        private bool IsCssResource(string resourceName)
        {
            return resourceName.StartsWith("DALMEVIA.PCSuit.newWeb.css");
        }

        private bool IsTaskResource(string resourceName)
        {
            return resourceName.StartsWith("DALMEVIA.PCSuit.newWeb.Task");
        }

        private bool IsVideoResource(string resourceName)
        {
            return resourceName.StartsWith("DALMEVIA.PCSuit.newWeb.Video");
        }

        private bool IsEBookResource(string resourceName)
        {
            return resourceName.StartsWith("DALMEVIA.PCSuit.newWeb.EBook");
        }
    }
}
