/*
 * Callback signatures for file dialogs: a chosen folder with a caller argument, one file, several
 * files plus a name, and a save variant that passes a caller object back.
 */
using CoreUtils.Common;

using DALMEVIA.PCSuit.Model;

using taglib = TagLib;
using DALMEVIA.PCSuit.Adapter.Music;
using DALMEVIA.PCSuit.Music;

using CoreUtils.Network.TCP;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace DALMEVIA.PCSuit.Adapter.Utils
{
	delegate void SelectFolderCallback(string path, object argv);
	delegate void SelectSingleFileCallback(string filename);
	delegate void SelectMultiFileCallback(string[] filenames, string filename);
	delegate void SaveFileCallback(string[] filenames, string filename, object paraForCallback);
}
