/*
 * Declares the handler signature for upload events, passing the sender and UploadEventArgs.
 */
namespace DALMEVIA.PCSuit
{
    using System.Runtime.CompilerServices;

    public delegate void WebClientUploadEvent(object sender, UploadEventArgs e);
}
