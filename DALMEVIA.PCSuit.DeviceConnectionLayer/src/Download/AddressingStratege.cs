/*
 * Works out where and how to resume a partly downloaded file. GetNewUrlInformation chooses a
 * strategy from the destination extension. FLV files are routed by a substring of the original URL
 * to one of three resume builders. Those builders read the partial temp file with
 * FlvFile.CalcStartPosition and add a resume parameter to the URL, or start again from zero when
 * no resume point is found. Other files simply seek to the received byte count.
 * GetNewRemoteFileInfo then queries the server with the chosen URL and sets Offset and SeekTo on
 * the returned info.
 */
using System;
using System.Linq;
using System.IO;

using DALMEVIA.PCSuit.DeviceConnectionLayer.Download;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Download
{
    class AddressingStratege
    {
        public AddressingStratege()
        { }

        /// <summary>
        /// A null file gives null. The extension is compared in lower case, so a destination ending
        /// in .FLV also takes the FLV route.
        /// </summary>
        public static DownloadUrlInfo GetNewUrlInformation(DownloadFile df)
        {
            if (df == null)
                return null;

            String resourceUrl = df.ResourceUrl;
            String destFile = df.DestFileName;
            String ext = Path.GetExtension(destFile);
            if (ext.ToLower() == ".flv")
                return GetFlvAddress(df);
            else
                return GetOrdinaryResourceUrl(df);
        }

        /// <summary>
        /// Returns null when OriginalUrl is empty or matches none of the four host substrings.
        /// Matching runs on the lower-cased URL and the first hit in order wins.
        /// </summary>
        public static DownloadUrlInfo GetFlvAddress(DownloadFile downloadFile)
        {
            if (string.IsNullOrEmpty(downloadFile.OriginalUrl))
            {
                return null;
            }
            String orginalUrl = downloadFile.OriginalUrl.ToLower();
            if (orginalUrl.Contains("youku.com/"))
            {
                return GetYoukuFlvUrl(downloadFile);
            }
            else if (orginalUrl.Contains("tudou.com/"))
            {
                return GetTudouFlvUrl(downloadFile);
            }
            else if (orginalUrl.Contains("ku6.com/"))
            {
                return GetKu6FlvUrl(downloadFile);
            }
            else if (orginalUrl.Contains("sina.com.cn/"))
            {
                return GetSinaFlvUrl(downloadFile);
            }

            return null;
        }

        /// <summary>
        /// Two hosts share the byte-range builder, one uses the time-based builder, and one uses
        /// the byte-position builder that adds a start parameter.
        /// </summary>
        private static DownloadUrlInfo GetYoukuFlvUrl(DownloadFile df)
        {
            return GetVideoUrlWithTime(df);
        }

        private static DownloadUrlInfo GetTudouFlvUrl(DownloadFile df)
        {
            return GetUrlWithPosition(df);
        }

        private static DownloadUrlInfo GetKu6FlvUrl(DownloadFile df)
        {
            return GetUrlWithPosition(df);
        }

        private static DownloadUrlInfo GetSinaFlvUrl(DownloadFile df)
        {
            return GetUrlWithPosition2(df);
        }

        /// <summary>
        /// RcvPos and SeekTo both take ReceivedBytes and Offset stays 0. A partial file is resumed
        /// only when the remote reported AcceptRanges. Otherwise the method returns null, and a
        /// file with nothing received always gets an info object.
        /// </summary>
        private static DownloadUrlInfo GetOrdinaryResourceUrl(DownloadFile downloadFile)
        {
            DownloadUrlInfo urlInfo = new DownloadUrlInfo(DownloadUrlInfo.ResourceType.COMMON);
            urlInfo.Url = downloadFile.ResourceUrl;
            urlInfo.RcvPos = downloadFile.ReceivedBytes;
            urlInfo.Offset = 0;
            if (downloadFile.ReceivedBytes > 0)
            {
                if (downloadFile.RemotFileInfo.AcceptRanges)
                {
                    DownloadLog.D("The downloading file is received " + urlInfo.RcvPos + ", the romote resources allow seek, try to seek to position:" + urlInfo.SeekTo);
                }
                else
                {
                    //这种情况，不可能走到这里。。
                    DownloadLog.E("The downloading file is received " + urlInfo.RcvPos + ", the romote resources DONT allow seek, so give up");
                    return null;
                }
            }
            urlInfo.SeekTo = downloadFile.ReceivedBytes;
            return urlInfo;
        }

        /// <summary>
        /// Any exception, such as a missing temp file, is swallowed and gives null, and the stream
        /// is closed in finally either way. When CalcStartPosition finds no resume point, the
        /// original URL is requested from position 0 with no header size.
        /// </summary>
        private static DownloadUrlInfo GetVideoUrlWithTime(DownloadFile df)
        {
            FlvFile file = new FlvFile();
            FileStream fs = null;
            try
            {
                fs = new FileStream(df.TempFile, FileMode.Open);
                DownloadUrlInfo urlInfo = new DownloadUrlInfo(DownloadUrlInfo.ResourceType.FLV);
                uint timestamp = 0, rcvPos = 0;
                if (!file.CalcStartPosition(fs, df.ReceivedBytes, true, ref timestamp, ref rcvPos))
                {
                    urlInfo.Url = df.ResourceUrl;
                    urlInfo.HeadSize = 0;
                    urlInfo.Offset = 0;
                    urlInfo.RcvPos = 0;
                }
                else
                {
                    //timestamp like: 12780
                    uint time = timestamp / 1000;
                    // Integer division drops the remainder, so a timestamp of 12780 becomes 12 and
                    // the URL gains ?start=12. RcvPos and HeadSize come from the FLV parse so the
                    // new stream can be joined to the bytes already held.
                    String newAddress = df.ResourceUrl + "?start=" + time;
                    urlInfo.Url = newAddress;
                    urlInfo.RcvPos = rcvPos;
                    urlInfo.HeadSize = (uint)file.HeadSize;
                    urlInfo.Offset = 0;
                }
                return urlInfo;
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
            return null;
        }

        /// <summary>
        /// Works like the time-based builder, but the resume point is expressed as a byte range and
        /// HeadSize is always 0. Exceptions are logged and give null.
        /// </summary>
        private static DownloadUrlInfo GetUrlWithPosition(DownloadFile df)
        {
            DownloadUrlInfo urlInfo = new DownloadUrlInfo(DownloadUrlInfo.ResourceType.FLV);
            String newAddress = df.ResourceUrl;

            FlvFile file = null;
            FileStream fs = null;
            try
            {
                file = new FlvFile();
                fs = new FileStream(df.TempFile, FileMode.Open);
                uint timestamp = 0, rcvPos = 0;
                if (!file.CalcStartPosition(fs, df.ReceivedBytes, true, ref timestamp, ref rcvPos))
                {
                    urlInfo.Url = df.ResourceUrl;
                    urlInfo.HeadSize = 0;
                    urlInfo.Offset = 0;
                    urlInfo.RcvPos = 0;
                }
                else
                {
                    // The parameters are joined with &, not ?. For rcvPos 4096 and FileLength
                    // 100000, the URL gains &tflvbegin=4096&tflvend=100000.
                    newAddress = newAddress + "&tflvbegin=" + rcvPos + "&tflvend=" + df.FileLength;
                    urlInfo.HeadSize = 0;
                    urlInfo.Offset = 0;
                    urlInfo.RcvPos = rcvPos;
                    urlInfo.Url = newAddress;
                }
                return urlInfo;
            }
            catch (Exception ex)
            {
                DownloadLog.E("Error: " + ex.Message);
                return null;
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// The same as the byte-range builder except that only the start byte is sent. For rcvPos
        /// 4096 the URL gains &amp;start=4096.
        /// </summary>
        private static DownloadUrlInfo GetUrlWithPosition2(DownloadFile df)
        {
            DownloadUrlInfo urlInfo = new DownloadUrlInfo(DownloadUrlInfo.ResourceType.FLV);
            String newAddress = df.ResourceUrl;

            FlvFile file = null;
            FileStream fs = null;
            try
            {
                file = new FlvFile();
                fs = new FileStream(df.TempFile, FileMode.Open);
                uint timestamp = 0, rcvPos = 0;
                if (!file.CalcStartPosition(fs, df.ReceivedBytes, true, ref timestamp, ref rcvPos))
                {
                    urlInfo.Url = df.ResourceUrl;
                    urlInfo.HeadSize = 0;
                    urlInfo.Offset = 0;
                    urlInfo.RcvPos = 0;
                }
                else
                {
                    newAddress = newAddress + "&start=" + rcvPos;
                    urlInfo.HeadSize = 0;
                    urlInfo.Offset = 0;
                    urlInfo.RcvPos = rcvPos;
                    urlInfo.Url = newAddress;
                }
                return urlInfo;
            }
            catch (Exception ex)
            {
                DownloadLog.E("Error: " + ex.Message);
                return null;
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// A null url info gives null. Returns the server's info for the new URL, or null when that
        /// query fails.
        /// </summary>
        public static Downloader.RemoteFileInfo GetNewRemoteFileInfo(DownloadFile df, DownloadUrlInfo downloadUrlInfo)
        {
            if (downloadUrlInfo == null)
                return null;

            Downloader.RemoteFileInfo newRemoteFileInfo = null;
            if (downloadUrlInfo.TargetType == DownloadUrlInfo.ResourceType.FLV)
            {
                newRemoteFileInfo = HttpService.GetRemoteFileInfo(downloadUrlInfo.Url, 0);
                if (newRemoteFileInfo == null)
                    return null;

                // For FLV this is the extra bytes the new response carries beyond the part still
                // missing. With FileLength 100000, RcvPos 40000 and a new length of 60200, the
                // value is 60200 - 100000 + 40000 = 200. That becomes Offset when it is at least
                // HeadSize. The int-to-uint comparison is done as long, so a negative difference
                // gives Offset 0.
                int headerdiff = (int)(newRemoteFileInfo.Length - (int)df.FileLength + (int)downloadUrlInfo.RcvPos);
                if (headerdiff >= downloadUrlInfo.HeadSize)
                {
                    downloadUrlInfo.Offset = (uint)headerdiff;
                }
                else
                {
                    downloadUrlInfo.Offset = 0;
                }
                downloadUrlInfo.SeekTo = 0;
            }
            else
            {
                downloadUrlInfo.Offset = 0;
                // Non-FLV downloads seek to the received byte count. The server is queried only
                // when ranges are accepted, with the second argument set to ReceivedBytes minus
                // the remote length (300 received of 1000 gives -700). Otherwise null is returned,
                // but SeekTo has already been set.
                downloadUrlInfo.SeekTo = df.ReceivedBytes;
                if (df.RemotFileInfo.AcceptRanges)
                {
                    newRemoteFileInfo = HttpService.GetRemoteFileInfo(downloadUrlInfo.Url,
                        (int)df.ReceivedBytes - (int)df.RemotFileInfo.Length);
                }
            }

            return newRemoteFileInfo;
        }
    }
}
