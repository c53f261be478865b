/*
 * Declares two delegate types: one takes a local path string, the other a Response to process.
 */
using System.Windows.Forms;

using System.Dynamic;
using Microsoft.Win32;
using CoreUtils.Common;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.View.EBook;
using System.Windows.Forms.VisualStyles;
namespace DALMEVIA.PCSuit.View.Video
{
	delegate void SetLocalPathFunction(string path);
	delegate void ProcessResponseCallBack(Response response);
}
