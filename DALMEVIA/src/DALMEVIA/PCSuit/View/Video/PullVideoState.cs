/*
 * Lists video pull states, numbered from NOTSTART 0 through USERSTOP 4.
 */
namespace DALMEVIA.PCSuit.View.Video
{
    enum PullVideoState
    {
        NOTSTART = 0,
        PULL,
        COMPLETE,
        ERROR,
        USERSTOP
    }
}
