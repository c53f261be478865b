/*
 * Callback signatures for the music code: one takes a title string, one an integer position, one a
 * command and object string pair, two a task id with import progress or an error code, and one a
 * list of music file items with two flags.
 */
using System.Collections.Generic;

using CoreUtils.Network.TCP;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Model;
using CoreUtils.Network;
using DALMEVIA.PCSuit.Network;
using DALMEVIA.PCSuit.Network.ConnectionService;
using System.Drawing.Imaging;

namespace DALMEVIA.PCSuit.Adapter.Music
{
	delegate void LrcPicFetchCallback(string title);
	delegate void PositionChangeCallback(int position);
	delegate void CallJsCallback(string cmd, string obj);
	delegate void TaskProgressCallback(long id, ImportProgress p);
	delegate void TaskFinishedCallback(long id, long errcode);
	delegate void SendFileObjectsCallBack(List<DALMEVIA.PCSuit.Music.MusicFileItemInfo> existItem, bool pre, bool next);
}
