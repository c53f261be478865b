using System.Collections.Generic;

using DALMEVIA.PCSuit.Video;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Common;
using CoreUtils.Common;
using CoreUtils.Network.TCP;
using CoreUtils.DAL.SQLite;

namespace DALMEVIA.PCSuit
{
	/// <summary>
	/// Video list operations on the phone.
	/// </summary>
	interface IVideo
	{
		void QueryVideoList();
		void EditVideoList(List<Video.Video> videoList);
		void DeleteVideoList(List<Video.Video> idList);
    }
}
