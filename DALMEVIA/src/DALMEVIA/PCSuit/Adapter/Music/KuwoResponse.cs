using System.IO;
using System.Net;

namespace DALMEVIA.PCSuit.Music
{
    /// <summary>
    /// Fetches a song's lyric from the music service into a local .lrc file.
    /// </summary>
    internal class KuwoLrcResponse
    {
        /// <summary>
        /// url is the lyric source the phone's music_kuwo_params answer named; returns the file
        /// written, or null when there is no source ("null" counts as none).
        /// </summary>
        internal string GetLyric(string url, string file)
        {
            return Fetch(url, file);
        }

        internal static string Fetch(string url, string file)
        {
            if (string.IsNullOrEmpty(url) || url == "null" || string.IsNullOrEmpty(file))
            {
                return null;
            }
            string dir = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(url, file);
            }
            return file;
        }
    }

    /// <summary>
    /// Fetches an artist or album picture from the music service into a local file.
    /// </summary>
    internal class KuwoPicResponse
    {
        internal string GetPicture(string url, string file)
        {
            return KuwoLrcResponse.Fetch(url, file);
        }
    }
}
