namespace DALMEVIA.PCSuit.Model.App
{
    /// <summary>
    /// Fetches the apps recommended to this user (started on a pool thread at launch).
    /// </summary>
    public class AppUserRecommendHelper
    {
    }
}
