/*
 * Declares a callback that receives a long id and an ImportProgress.
 */
using DALMEVIA.PCSuit;

namespace ImportProgressDelegates
{
    internal delegate void ImportProgressHandler(long id, ImportProgress p);
}
