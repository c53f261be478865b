/*
 * Holds the string keys for photo actions: whole-list operations, single-photo operations, Weibo
 * screen-show sharing steps and task control. The class adds only these constants to Actions and
 * defines no behaviour of its own.
 */
using DALMEVIA.PCSuit.Model;
using CoreUtils.Common;
using System.Windows.Forms;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.AddressResolver;

namespace DALMEVIA.PCSuit.View.Photo
{
  internal class PhotoActions : Actions
  {
    /// <summary>
    /// Actions on the photo list as a whole: refresh, edit, delete, import, cleanup and export.
    /// </summary>
    public const string PHOTOS_REFRESH = "refreshphotos";
    public const string PHOTOS_EDIT = "editphotos";
    public const string PHOTOS_DELETE = "deletephotos";
    public const string PHOTOS_IMPORT_FILES = "importfiles";
    public const string PHOTOS_IMPORT_FOLDER = "importfolder";
    public const string PHOTOS_IMPORT_CONFIRM = "importconfirm";
    public const string PHOTOS_CLEANUP = "cleanupphotos";
    public const string PHOTOS_EXPORT_FILES = "exportfiles";
    public const string PHOTOS_EXPORT_WAITING = "exportwaiting";

    /// <summary>
    /// Actions on one photo at a time.
    /// </summary>
    public const string PHOTO_SHOW = "showphoto";
    public const string PHOTO_LOAD = "loadphoto";
    public const string PHOTO_COPY = "copyphoto";
    public const string PHOTO_ROTATE = "rotatephoto";
    public const string PHOTO_CROP = "cropphoto";
    public const string PHOTO_SAVE = "savephoto";
    public const string PHOTO_SETWALLPAPER = "setwallpaper";
    public const string PHOTO_EXPORT_FILE = "exportfile";

    /// <summary>
    /// Weibo screen-show login check, login, logout and send, followed by start, cancel and retry
    /// for a task.
    /// </summary>
    public const string WEIBO_SCREENSHOW_CHECK_LOGIN = "weiboscreenshowchecklogin";
    public const string WEIBO_SCREENSHOW_LOGIN = "weiboscreenshowlogin";
    public const string WEIBO_SCREENSHOW_LOGOUT = "weiboscreenshowlogout";
    public const string WEIBO_SCREENSHOW_SEND = "weiboscreenshowsend";
    public const string TASK_START = "starttask";
    public const string TASK_CANCEL = "canceltask";
    public const string TASK_RETRY = "retrytask";
  }
}
