using System.Windows.Forms;
using ExceptionEx = System.Windows.Forms.ExceptionEx;

using System.Dynamic;
using Microsoft.Win32;
using DALMEVIA.PCSuit.Common;
using CoreUtils.Common;
using CoreUtils.DAL.SQLite;
using CoreUtils.DAL.Base;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.Common.Config;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Video;
using DALMEVIA.PCSuit.View.EBook;
using DALMEVIA.PCSuit.View.Adapter;
using System.Windows.Forms.VisualStyles;
namespace DALMEVIA.PCSuit.View.Video
{
	/// <summary>
	/// Receives the chosen local path.
	/// </summary>
	delegate void SetLocalPathFunction(string path);
	/// <summary>
	/// Handles a server response.
	/// </summary>
	delegate void ProcessResponseCallBack(Response response);
}
