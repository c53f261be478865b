/*
 * Lists video analysis states, numbered from NEW 1 through ERROR 6.
 */
namespace DALMEVIA.PCSuit.View.Video
{
    enum AnalyzeState
    {
        NEW = 1,
        RESOLVING,
        RESOLVED,
        RESOLVE_ERROR,
        FINISHED,
        ERROR
    }
}
