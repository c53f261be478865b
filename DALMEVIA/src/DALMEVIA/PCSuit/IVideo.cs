/*
 * Interface with three void operations on video lists: query, edit and delete.
 */
using System.Collections.Generic;

using DALMEVIA.PCSuit.Network.ConnectionService;
using CoreUtils.Common;
using CoreUtils.Network.TCP;

namespace DALMEVIA.PCSuit
{
	interface IVideo
	{
		void QueryVideoList();
		void EditVideoList(List<Video> videoList);
		void DeleteVideoList(List<Video> idList);
    }
}
