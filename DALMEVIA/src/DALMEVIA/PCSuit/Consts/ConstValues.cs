/*
 * Shared constants; RECENTINT is the day window the e-book cache uses to mark a renamed book as
 * recent.
 */
namespace DALMEVIA.PCSuit.Consts
{
    class ConstValues
    {
        internal const int PERSONSHANDLESLEEPGAP = 1;
        internal const int IMAGEPERQUERY = 2;
        internal const int PHONEIMAGEPERQUERY = 2;
        internal const string API8SDCARDSTARTSTRING = "/mnt";
        internal const string SDCARDSTRING = "/sdcard";
        internal const int RECENTINT = 14;
    }
}
