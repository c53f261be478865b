/*
 * Lists video sources, numbered 1 to 4 in declaration order.
 */
namespace DALMEVIA.PCSuit.View.Video
{
    enum VideoProvidor
    {
        Youku=1,
        Tudou,
        Ku6,
        Sina,
    }
}
