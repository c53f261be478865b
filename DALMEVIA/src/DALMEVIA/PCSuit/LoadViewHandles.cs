namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// MainForm actions the request router calls to open a view: a plain view, the welcome view
    /// on a given tab, and the app view (true: switch to it, false: scan the app folder).
    /// </summary>
    public delegate void LoadViewHandle();

    public delegate void LoadWelcomeViewHandle(int tab);

    public delegate void LoadAppViewHandle(bool switchTo);
}
