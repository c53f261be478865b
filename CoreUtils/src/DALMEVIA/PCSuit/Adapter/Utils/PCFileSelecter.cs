/*
 * Callback signatures that report whether a save, folder choice or file choice succeeded, along
 * with the chosen path or paths.
 */
namespace DALMEVIA.PCSuit.Adapter.Utils
{
    internal delegate void SaveFileCallback(bool isSuccess, string[] filenames, string filename, object paraForCallback);

    internal delegate void SelectFolderCallback(bool isSuccess, string path, object argv);

    internal delegate void SelectMultiFileCallback(bool isSuccess, string[] filenames, string filename);

    internal delegate void SelectSingleFileCallback(bool isSuccess, string filename);
}
