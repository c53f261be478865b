/*
 * Lists merge states, numbered New 0, MERGING 1, MERGED 2, ERROR 3, STOPPED 4.
 */
namespace DALMEVIA.PCSuit.View.Video
{
    enum CombineState
    {
        New = 0,
        MERGING ,
        MERGED ,
        ERROR ,
        STOPPED 
    }
}
