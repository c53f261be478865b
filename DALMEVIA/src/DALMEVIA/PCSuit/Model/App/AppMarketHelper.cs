using System.Collections.Generic;

namespace DALMEVIA.PCSuit.Model.App
{
    /// <summary>
    /// App-market data the welcome and app pages show (recommended apps, user comments).
    /// </summary>
    public class AppMarketHelper
    {
        /// <summary>
        /// One recommended app of the market.
        /// </summary>
        public class MarketRecommandItem
        {
        }

        /// <summary>
        /// The signed-in user's comments on market apps, by package; kept until the user signs out.
        /// </summary>
        private static readonly Dictionary<string, SavedCommentData> mUserComments = new Dictionary<string, SavedCommentData>();

        internal static void SaveUserComment(SavedCommentData comment)
        {
            lock (mUserComments)
            {
                mUserComments[comment.packageName] = comment;
            }
        }

        internal static SavedCommentData GetUserComment(string packageName)
        {
            SavedCommentData comment;
            lock (mUserComments)
            {
                mUserComments.TryGetValue(packageName, out comment);
            }
            return comment;
        }

        public static void ClearUeserCommentCache()
        {
            lock (mUserComments)
            {
                mUserComments.Clear();
            }
        }
    }
}
