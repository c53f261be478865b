namespace DALMEVIA.PCSuit.ImageUtils.Gif
{
    /// <summary>
    /// Writes an animated GIF from frames (GIF maker). (Declared for the build; the encoder —
    /// Start, SetDelay, SetRepeat, SetQuality, AddFrame, Finish — is still to be written.)
    /// </summary>
    public class AnimatedGifEncoder
    {
    }
}
