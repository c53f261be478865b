namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Video Search Resource
    /// </summary>
    public class VideoResourceItem
    {
    }
}
