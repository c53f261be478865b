/*
 * Contract with one method that takes an unarchive path and returns whether fetching succeeded.
 */
namespace DALMEVIA.PCSuit.ModuleLoader
{
    public interface IFileFetcher
    {
        bool Fetch(string unarchivePath);
    }
}
