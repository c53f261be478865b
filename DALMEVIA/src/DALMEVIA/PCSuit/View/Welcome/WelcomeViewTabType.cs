namespace DALMEVIA.PCSuit.View.Welcome
{
    /// <summary>
    /// Tabs of the welcome page the router can open. (Only GridView is named by the callers.)
    /// </summary>
    enum WelcomeViewTabType
    {
        GridView
    }
}
