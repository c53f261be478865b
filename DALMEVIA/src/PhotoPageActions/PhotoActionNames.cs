/*
 * Defines the action names the photo page uses, as string constants on a class derived from
 * Actions. They cover refreshing, editing, deleting, importing and exporting photos, working on a
 * single photo, setting wallpaper, screenshot sharing and API calls. Being const, each value is
 * copied into calling code at compile time, so changing one needs every caller rebuilt.
 */
using DALMEVIA.PCSuit.View;

namespace PhotoPageActions
{
    class PhotoActionNames : Actions
    {
        //最新照片列表
        public const string PHOTOS_REFRESH = "refreshphotos";

        //编辑
        public const string PHOTOS_EDIT = "editphotos";

        //删除
        public const string PHOTOS_DELETE = "deletephotos";

        //导入照片
        public const string PHOTOS_IMPORT_FILES = "importfiles";
        /// <summary>
        /// Folder import and the confirm step belong to the same import group as file import.
        /// </summary>
        public const string PHOTOS_IMPORT_FOLDER = "importfolder";
        public const string PHOTOS_IMPORT_CONFIRM = "importconfirm";

        //清理垃圾图片
        public const string PHOTOS_CLEANUP = "cleanupphotos";

        //导出图片
        public const string PHOTOS_EXPORT_FILES = "exportfiles";

        //退出导出
        public const string PHOTOS_CANCEL_EXPORT = "cancelexportfiles";

        //等待导出
        public const string PHOTOS_EXPORT_WAITING = "exportwaiting";

        //显示照片
        public const string PHOTO_SHOW = "showphoto";

        //加载照片
        public const string PHOTO_LOAD = "loadphoto";

        //复制照片
        public const string PHOTO_COPY = "copyphoto";
        //旋转照片
        public const string PHOTO_ROTATE = "rotatephoto";

        //裁剪照片
        public const string PHOTO_CROP = "cropphoto";

        //保存照片
        public const string PHOTO_SAVE = "savephoto";

        //保存已剪裁照片
        public const string PHOTO_CROP_SAVE = "savecropphoto";
     

        //设置为手机背景
        public const string PHOTO_SETWALLPAPER = "setwallpaper";

        //导出图片
        public const string PHOTO_EXPORT_FILE = "exportfile";

        // 微博截屏
        public const string WEIBO_SCREENSHOW_CHECK_LOGIN = "weiboscreenshowchecklogin";
        /// <summary>
        /// Login, logout and send complete the screenshot sharing group begun by the check-login
        /// action.
        /// </summary>
        public const string WEIBO_SCREENSHOW_LOGIN = "weiboscreenshowlogin";
        public const string WEIBO_SCREENSHOW_LOGOUT = "weiboscreenshowlogout";
        public const string WEIBO_SCREENSHOW_SEND = "weiboscreenshowsend";


        //外链
        public const string API_OPENLINK = "api_openlink";      //打开外链,json:{linkKey,query}
        /// <summary>
        /// The API actions share the api_ prefix in their values; API_Download has a mixed-case
        /// name but a lower-case value.
        /// </summary>
        public const string API_SETTING = "api_setting";        //设置
        public const string API_SWITCHTAB = "api_switchTab";    //切换一级Tab,json:{actionKey,query: {actionKey:"newtask", packageName:"xxx"}}
        public const string API_Download = "api_download";           //下载

    }
}
