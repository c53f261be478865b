/*
 * Lists music task kinds; INVALID is 0, so an unset value reads as INVALID.
 */
namespace DALMEVIA.PCSuit.Adapter.Music
{
    enum TaskType
    {
        INVALID, LOCAL, INTERNET
    }
}
