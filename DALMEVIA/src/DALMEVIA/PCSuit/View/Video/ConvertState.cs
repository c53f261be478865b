/*
 * Lists video conversion states, numbered from NEW 1 through MERGED 10.
 */
namespace DALMEVIA.PCSuit.View.Video
{
    enum ConvertState
    {
        NEW = 1,
        CONVERTING,
        CONVERTED,
        ERROR,
        STOPPING,
        STOPPED,
        REMOVING ,
        REMOVED,
        MERGING,
        MERGED,
    }
}
