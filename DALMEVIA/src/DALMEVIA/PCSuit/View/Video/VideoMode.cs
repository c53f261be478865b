/*
 * Lists video view modes with explicit values, from ADB 1 through PUREPHONE 4.
 */
namespace DALMEVIA.PCSuit.View.Video
{
    enum VideoMode
    {
        ADB = 1,

        SD = 2,

        NOSD = 3,

        PUREPHONE = 4,
    }
}
