namespace DALMEVIA.PCSuit.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), DebuggerNonUserCode]
    internal class ResourcesEBook
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal ResourcesEBook()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string BookState_Finished
        {
            get
            {
                return ResourceManager.GetString("BookState_Finished", resourceCulture);
            }
        }

        internal static string BookState_Part
        {
            get
            {
                return ResourceManager.GetString("BookState_Part", resourceCulture);
            }
        }

        internal static string BookState_Unknown
        {
            get
            {
                return ResourceManager.GetString("BookState_Unknown", resourceCulture);
            }
        }

        internal static string BookState_Updating
        {
            get
            {
                return ResourceManager.GetString("BookState_Updating", resourceCulture);
            }
        }

        internal static string DefaultEBookReader
        {
            get
            {
                return ResourceManager.GetString("DefaultEBookReader", resourceCulture);
            }
        }

        internal static string Delete_Failed
        {
            get
            {
                return ResourceManager.GetString("Delete_Failed", resourceCulture);
            }
        }

        internal static string EBook_DownloadFailed
        {
            get
            {
                return ResourceManager.GetString("EBook_DownloadFailed", resourceCulture);
            }
        }

        internal static string EBook_Downloading
        {
            get
            {
                return ResourceManager.GetString("EBook_Downloading", resourceCulture);
            }
        }

        internal static string EBook_Edit_Failed
        {
            get
            {
                return ResourceManager.GetString("EBook_Edit_Failed", resourceCulture);
            }
        }

        internal static string EBook_Importing
        {
            get
            {
                return ResourceManager.GetString("EBook_Importing", resourceCulture);
            }
        }

        internal static string EBook_Waiting_Text
        {
            get
            {
                return ResourceManager.GetString("EBook_Waiting_Text", resourceCulture);
            }
        }

        internal static string Edit_Failed
        {
            get
            {
                return ResourceManager.GetString("Edit_Failed", resourceCulture);
            }
        }

        internal static string FetchError_BookformatNotSupport
        {
            get
            {
                return ResourceManager.GetString("FetchError_BookformatNotSupport", resourceCulture);
            }
        }

        internal static string FetchError_BookNotExist
        {
            get
            {
                return ResourceManager.GetString("FetchError_BookNotExist", resourceCulture);
            }
        }

        internal static string FetchError_CreateDirectoryFailed
        {
            get
            {
                return ResourceManager.GetString("FetchError_CreateDirectoryFailed", resourceCulture);
            }
        }

        internal static string FetchError_FileAlreadyExist
        {
            get
            {
                return ResourceManager.GetString("FetchError_FileAlreadyExist", resourceCulture);
            }
        }

        internal static string FetchError_GetContentFailed
        {
            get
            {
                return ResourceManager.GetString("FetchError_GetContentFailed", resourceCulture);
            }
        }

        internal static string FetchError_OK
        {
            get
            {
                return ResourceManager.GetString("FetchError_OK", resourceCulture);
            }
        }

        internal static string FetchError_ProviderNotExist
        {
            get
            {
                return ResourceManager.GetString("FetchError_ProviderNotExist", resourceCulture);
            }
        }

        internal static string Language_en_us
        {
            get
            {
                return ResourceManager.GetString("Language_en_us", resourceCulture);
            }
        }

        internal static string Language_zh_cn
        {
            get
            {
                return ResourceManager.GetString("Language_zh_cn", resourceCulture);
            }
        }

        internal static string Language_zh_tw
        {
            get
            {
                return ResourceManager.GetString("Language_zh_tw", resourceCulture);
            }
        }

        internal static string NoEBookReader
        {
            get
            {
                return ResourceManager.GetString("NoEBookReader", resourceCulture);
            }
        }

        internal static string Query_Failed
        {
            get
            {
                return ResourceManager.GetString("Query_Failed", resourceCulture);
            }
        }

        internal static string QueryError_CategoizeFailed
        {
            get
            {
                return ResourceManager.GetString("QueryError_CategoizeFailed", resourceCulture);
            }
        }

        internal static string QueryError_CategoizeNotSupport
        {
            get
            {
                return ResourceManager.GetString("QueryError_CategoizeNotSupport", resourceCulture);
            }
        }

        internal static string QueryError_CategoryNotExist
        {
            get
            {
                return ResourceManager.GetString("QueryError_CategoryNotExist", resourceCulture);
            }
        }

        internal static string QueryError_GetMetadataFailed
        {
            get
            {
                return ResourceManager.GetString("QueryError_GetMetadataFailed", resourceCulture);
            }
        }

        internal static string QueryError_GetMetadataNotSupport
        {
            get
            {
                return ResourceManager.GetString("QueryError_GetMetadataNotSupport", resourceCulture);
            }
        }

        internal static string QueryError_OK
        {
            get
            {
                return ResourceManager.GetString("QueryError_OK", resourceCulture);
            }
        }

        internal static string QueryError_ProviderNotExist
        {
            get
            {
                return ResourceManager.GetString("QueryError_ProviderNotExist", resourceCulture);
            }
        }

        internal static string QueryError_RankFailed
        {
            get
            {
                return ResourceManager.GetString("QueryError_RankFailed", resourceCulture);
            }
        }

        internal static string QueryError_RankNotSupport
        {
            get
            {
                return ResourceManager.GetString("QueryError_RankNotSupport", resourceCulture);
            }
        }

        internal static string QueryError_RecommendFailed
        {
            get
            {
                return ResourceManager.GetString("QueryError_RecommendFailed", resourceCulture);
            }
        }

        internal static string QueryError_RecommendNotSupport
        {
            get
            {
                return ResourceManager.GetString("QueryError_RecommendNotSupport", resourceCulture);
            }
        }

        internal static string QueryError_SearchFailed
        {
            get
            {
                return ResourceManager.GetString("QueryError_SearchFailed", resourceCulture);
            }
        }

        internal static string QueryError_SearchNotSupport
        {
            get
            {
                return ResourceManager.GetString("QueryError_SearchNotSupport", resourceCulture);
            }
        }

        internal static string SinaBookState_Finished
        {
            get
            {
                return ResourceManager.GetString("SinaBookState_Finished", resourceCulture);
            }
        }

        internal static string SinaBookState_Part
        {
            get
            {
                return ResourceManager.GetString("SinaBookState_Part", resourceCulture);
            }
        }

        internal static string SinaBookState_Updating
        {
            get
            {
                return ResourceManager.GetString("SinaBookState_Updating", resourceCulture);
            }
        }

        internal static string SinaProviderId
        {
            get
            {
                return ResourceManager.GetString("SinaProviderId", resourceCulture);
            }
        }

        internal static string SinaProviderName
        {
            get
            {
                return ResourceManager.GetString("SinaProviderName", resourceCulture);
            }
        }

        internal static string SndaBookState_Finished
        {
            get
            {
                return ResourceManager.GetString("SndaBookState_Finished", resourceCulture);
            }
        }

        internal static string SndaBookState_Updating
        {
            get
            {
                return ResourceManager.GetString("SndaBookState_Updating", resourceCulture);
            }
        }

        internal static string SndaProviderId
        {
            get
            {
                return ResourceManager.GetString("SndaProviderId", resourceCulture);
            }
        }

        internal static string SndaProviderName
        {
            get
            {
                return ResourceManager.GetString("SndaProviderName", resourceCulture);
            }
        }

        internal static string TaskExisted
        {
            get
            {
                return ResourceManager.GetString("TaskExisted", resourceCulture);
            }
        }

        internal static string TransferFailed
        {
            get
            {
                return ResourceManager.GetString("TransferFailed", resourceCulture);
            }
        }

        internal static string UnknownError
        {
            get
            {
                return ResourceManager.GetString("UnknownError", resourceCulture);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    ResourceManager manager = new ResourceManager("DALMEVIA.PCSuit.Properties.ResourcesEBook", typeof(DALMEVIA.PCSuit.Properties.ResourcesEBook).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        internal static string BaiYue
        {
            get
            {
                return ResourceManager.GetString("BaiYue", resourceCulture);
            }
        }

        internal static string IReader
        {
            get
            {
                return ResourceManager.GetString("IReader", resourceCulture);
            }
        }

        internal static string XiongMao
        {
            get
            {
                return ResourceManager.GetString("XiongMao", resourceCulture);
            }
        }

        internal static string ZhangShang
        {
            get
            {
                return ResourceManager.GetString("ZhangShang", resourceCulture);
            }
        }
    }
}
