/*
 * Content-type strings carried in reply headers; BrServiceClient.OnDataReceived switches on these
 * same values to choose how to parse a body and which listener receives it.
 */
namespace BrService
{
    internal class ContentTypes
    {
        public const string CONTENT_APP_INFO = "vnd.pmp.dir/appinfo";
        public const string CONTENT_DIR_STRING = "vnd.pmp.dir/string";
        public const string CONTENT_TYPE_EXCEPTION = "vnd.pmp.item/exception";
        public const string CONTENT_TYPE_PROGRESS = "vnd.pmp.item/brprogress";
        public const string CONTENT_TYPE_SPEC = "vnd.pmp.item/brspec";
        public const string CONTENT_TYPE_STRING = "vnd.pmp.item/string";
    }
}
