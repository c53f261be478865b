using System.Windows.Forms;
using DALMEVIA.PCSuit.Network.ConnectionService;
using CoreUtils.Network.HTTP;
using CoreUtils.Network.HTTP.v2;
using DALMEVIA.PCSuit.Common;
using CoreUtils.Network.TCP;
using CoreUtils.DAL.SQLite;
using CoreUtils.Common;
using DALMEVIA.PCSuit.View.Adapter;

namespace DALMEVIA.PCSuit.View.Video
{
	/// <summary>
	/// Callback queued to refresh the view later.
	/// </summary>
	delegate void DelayRefreshFunction();
}
