/*
 * Holds app market update results: a success flag with the update entries, plus a one-entry
 * wrapper.
 */
namespace DALMEVIA.PCSuit
{
    public class AutoUpgradeData
    {
        public bool isSuccess;
        public AdviseAPP.MarketAppsUpdateItem[] items;
    }

    /// <summary>
    /// 自动升级
    /// </summary>
    public class AutoUpgradeItem
    {
        public AdviseAPP.MarketAppsUpdateItem app;
    }
}
