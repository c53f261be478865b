/*
 * Declares the handler signature for download events, passing the sender and DownloadEventArgs.
 */
namespace DALMEVIA.PCSuit
{
    using System.Runtime.CompilerServices;

    public delegate void WebClientDownloadEvent(object sender, DownloadEventArgs e);
}
