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
    }
}
