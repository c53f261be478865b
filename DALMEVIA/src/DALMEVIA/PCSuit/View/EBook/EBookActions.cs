/*
 * Collects the action name strings for e-book operations as constants on a subclass of Actions.
 * Several values differ from their constant names: EDITEBOOKS is UpdateEbook and GETALLBOOKSLIST
 * is GetAllBookListAction. Code that compares action text must therefore use the values, not the
 * names.
 */
using System.Web.Script.Serialization;
using DALMEVIA.PCSuit;
using CoreUtils.Common;
namespace DALMEVIA.PCSuit.View.EBook
{
    public class EBookActions : Actions
    {
        public const string GETALLBOOKSLIST = "GetAllBookListAction";
        public const string EDITEBOOKS = "UpdateEbook";
        public const string DELETEEBOOKS = "DeleteEbookList";
        public const string REFRESHBOOKSLIST = "RefreshBooksList";
        public const string IMPORTEXPORTBOOKS = "ImportExportBooks";
        public const string IMPORTMULTIFILES = "ImportMultiFiles";
        public const string IMPORTDIRECTORYFILES = "ImportDirectoryFiles";

        public const string LOCAL_SEARCH = "LocalSearch";
        public const string PREVIEW_EBOOK = "PreviewEBook";
        public const string PREVIEW_EBOOK_PROGRESS = "PreviewEBookProgress";
        public const string BUILD_PORTAL_TREE = "BuildPortalTree";

        /// <summary>
        /// These api_ values, and loaddefault, are lower-case with underscores, unlike the values
        /// above.
        /// </summary>
        public const string API_DOWNLOAD = "api_download";
        public const string API_DOWNLOAD2 = "api_download2";
        public const string API_DOWNLOAD3 = "api_download3";
        public const string API_INSTALL = "api_install";
        public const string API_OPENLINK = "api_openlink";
        public const string API_SETTING = "api_setting";
        public const string API_SWITCHTAB = "api_switchTab";
        public const string LOAD_DEFAULT = "loaddefault";
    }
}
