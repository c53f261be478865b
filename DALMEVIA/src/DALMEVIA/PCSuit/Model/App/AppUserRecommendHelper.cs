using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CoreUtils.Cloud;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.Model.App
{
    /// <summary>
    /// Fetches the apps recommended to this user (started on a pool thread at launch).
    /// </summary>
    public class AppUserRecommendHelper
    {
        /// <summary>
        /// The market's recommended apps by category; null until a fetch succeeded.
        /// </summary>
        public static List<AppCategory> UserRecommendApps { get; private set; }

        /// <summary>
        /// Asks the market (market.PCMarket, type "recommend"). Never throws: it runs on a pool
        /// thread, and a failure only leaves the last list in place.
        /// </summary>
        public static void RetrieveUserRecommend()
        {
            try
            {
                CloudReturnData data = CloudApi.CallCloudAPI(CloudApi.API_MARKET_PCMARKET, false, "{\"type\":\"recommend\"}");
                if (CloudApi.ApiSuccess(data) && data.data != null)
                {
                    JToken apps = JToken.FromObject(data.data)["apps"];
                    if (apps != null)
                    {
                        UserRecommendApps = apps.ToObject<List<AppCategory>>();
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.WARN("[APP]", "RetrieveUserRecommend " + ex.Message);
            }
        }
    }
}
