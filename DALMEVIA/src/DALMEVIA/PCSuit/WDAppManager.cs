/*
 * Data holders pairing an app item with market recommendations, and an install location with its
 * available size as a string.
 */
using System.Collections.Generic;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Model.App;

namespace DALMEVIA.PCSuit
{

	public class RecommendItemData
	{
		public AppItemInfo item;

		public List<AppMarketHelper.MarketRecommandItem> recommendItems;
	}

	public class StorageInfo
	{
		public AppItemInfo.Type installLocation;

		public string aviableSize;
	}
}
