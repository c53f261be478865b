/*
 * Declares DelayRefreshFunction, a delegate with no arguments and no result.
 */
using System.Windows.Forms;
using DALMEVIA.PCSuit.Network.ConnectionService;
using CoreUtils.Network.TCP;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.View.Video
{
	delegate void DelayRefreshFunction();
}
