/*
 * Builds a new request description for resuming a partly downloaded file. GetNewUrlInformation
 * picks the path from the destination file's extension. Flv files go to a dispatcher that matches
 * the original page URL's host, reads the temp file through FlvFile to find a resume point, and
 * rewrites the URL with start parameters. Other files keep the same URL and seek by byte count if
 * the server accepts ranges. GetNewRemoteFileInfo takes that result afterwards, queries the remote
 * resource and fills Offset and SeekTo. A null from either method means the download cannot be
 * resumed this way.
 */
using System;
using DALMEVIA.PCSuit.Downloading;
using System.IO;
using DALMEVIA.PCSuit.Downloading.FlvCore;
using CoreUtils.Network.Protocols;
namespace DALMEVIA.PCSuit.Downloading
{
    /// <summary>
    /// 寻址策略：寻址策略将根据形成的资源及参数来确定新的地址，主要用于处理用户给出的链接与
    /// 真实资源网址不一致的情况
    /// </summary>
    public class AddressingStratege
    {
        /// <summary>
        /// 构造一个可以用来请求新资源的信息，返回的结果有可能是 null
        /// </summary>
        /// <param name="df">现有的下载文件</param>
        /// <returns>构造出来的资源信息，如果返回 NULL，则表明资源有问题</returns>
        public static DownloadUrlInfo GetNewUrlInformation(DownloadFile df)
        {
            // A null file gives null, the same value callers get for a resource that cannot be
            // resumed.
            if (df == null) return null;
            string url = df.ResourceUrl;
            string localFileName = df.DestFileName;
            // The extension comes from the local destination name, not the URL. It is lowercased,
            // so ".FLV" also takes the flv path, and any other extension, including none, takes
            // the plain byte-range path.
            string ext = Path.GetExtension(localFileName);
            if (ext.ToLower() == ".flv")
                return GetFlvAddress(df);
            return GetCommonAddress(df);
        }

        /// <summary>
        /// 寻址 Flv 类型资源的新地址
        /// </summary>
        /// <param name="downloadFile"></param>
        /// <returns></returns>
        public static DownloadUrlInfo GetFlvAddress(DownloadFile downloadFile)
        {
            // Without an original page URL there is no host to match, so no flv resume is tried.
            if (string.IsNullOrEmpty(downloadFile.OriginalUrl)) return null;
            string orgUrl = downloadFile.OriginalUrl.ToLower();
            // Hosts are matched by substring of the lowercased original URL in this fixed order,
            // and the first match wins; an flv source matching none of them returns null.
            if (orgUrl.Contains("youku.com/"))
                return GetYoukuAddress(downloadFile);
            else if (orgUrl.Contains("tudou.com/"))
                return GetTudouAddress(downloadFile);
            else if (orgUrl.Contains("ku6.com/"))
                return GetKu6Address(downloadFile);
            else if (orgUrl.Contains("sina.com.cn/"))
                return GetSinaAddress(downloadFile);
            return null;
        }
        /// <summary>
        /// 获取优酷的资源地址
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static DownloadUrlInfo GetYoukuAddress(DownloadFile b)
        {
            return ProcessYoukuLikeSite(b); 
        }
        /// <summary>
        /// 获取土豆的资源地址
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static DownloadUrlInfo GetTudouAddress(DownloadFile b)
        {
            return ProcessYoukuKu6Sina(b);
        }
        /// <summary>
        /// 获取库6的资源地址
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static DownloadUrlInfo GetKu6Address(DownloadFile b)
        {
            return ProcessYoukuKu6Sina(b);
        }
        /// <summary>
        /// 获取新浪的资源地址
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static DownloadUrlInfo GetSinaAddress(DownloadFile b)
        {
            return ProcessTudouSina(b);
        }
        /// <summary>
        /// 获取一般的资源类型
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static DownloadUrlInfo GetCommonAddress(DownloadFile b)
        {
            // Plain resources keep the same URL, and RcvPos records how much is already on disk.
            DownloadUrlInfo result = new DownloadUrlInfo(DownloadUrlInfo.ResourceType.COMMON);
            result.Url = b.ResourceUrl;
            result.RcvPos = b.ReceivedBytes;
            result.Offset = 0;
            // With zero bytes received, range support does not matter and the method goes straight
            // to SeekTo 0.
            if (b.ReceivedBytes > 0)
            {
                if (b.RemotFileInfo.AcceptRanges)
                    DownloadLog.D("The downloading file is received " + result.RcvPos + ", the romote resources allow seek, try to seek to position:" + b.ReceivedBytes);
                else
                {
                    // The partial data can only be continued by seeking, so null is returned when
                    // the server does not accept ranges.
                    DownloadLog.E("The downloading file is received " + result.RcvPos + ", the romote resources DONT allow seek, so give up");
                    return null;
                }
            }
            // SeekTo equals the received count, so 4096 bytes on disk means the next request
            // starts at byte 4096.
            result.SeekTo = b.ReceivedBytes;
            return result;
        }

        #region 内部实现

        /// <summary>
        /// 视频网站的 Flv 资源形式
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static DownloadUrlInfo ProcessYoukuLikeSite(DownloadFile b)
        {
            FlvFile ff = new FlvFile();
            FileStream fs = null;
            try
            {
                // The temp file holds the partial flv data that CalcStartPosition scans; it is
                // opened on each call and closed in finally.
                fs = new FileStream(b.TempFile, FileMode.Open);
                DownloadUrlInfo result = new DownloadUrlInfo(DownloadUrlInfo.ResourceType.FLV);
                uint original_head_in_seek_point = 0, aligned_timestamp = 0;
                uint header_in_seek_recv = 0; 
                // CalcStartPosition looks at the first ReceivedBytes of the temp file and fills
                // both ref values; false means no usable resume point was found.
                if (!ff.CalcStartPosition(fs, b.ReceivedBytes, true, ref original_head_in_seek_point, ref header_in_seek_recv))
                {
                    // With no resume point, the original URL is requested unchanged and HeadSize,
                    // Offset and RcvPos are reset to 0, so the file is fetched from its beginning.
                    result.Url = b.ResourceUrl;
                    result.HeadSize = 0;
                    result.Offset = 0;
                    result.RcvPos = 0;
                    return result;
                }
                else
                {
                    // The first ref value is divided by 1000 with integer division, so 45678
                    // becomes 45, and that number becomes the start query value.
                    aligned_timestamp = original_head_in_seek_point / 1000;
                    result.Url = b.ResourceUrl + "?start=" + (uint)aligned_timestamp;
                    // RcvPos takes the second ref value and HeadSize comes from the parsed
                    // FlvFile; GetNewRemoteFileInfo later compares its computed offset against
                    // this HeadSize.
                    result.RcvPos = header_in_seek_recv;
                    result.HeadSize = (uint)ff.HeadSize;
                    result.Offset = 0;
                }
                return result;
            }
            catch (Exception)
            {
                // Any failure opening or parsing the temp file gives null, and the stream is still
                // closed in finally.
                return null;
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }
        /// <summary>
        /// 处理土豆、库6的资源形式
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static DownloadUrlInfo ProcessYoukuKu6Sina(DownloadFile b)
        {
            DownloadUrlInfo result = new DownloadUrlInfo(DownloadUrlInfo.ResourceType.FLV);
            string url = b.ResourceUrl;
            FlvFile ff = null;
            FileStream fs = null;
            try
            {
                ff = new FlvFile();
                fs = new FileStream(b.TempFile, FileMode.Open);
                uint start = 0, curt_ts = 0;
                // Here the second ref value fills both the tflvbegin parameter and RcvPos, and the
                // first ref value is not used.
                if (!ff.CalcStartPosition(fs, b.ReceivedBytes, true, ref start, ref curt_ts))
                {
                    result.Url = b.ResourceUrl;
                    result.HeadSize = 0;
                    result.Offset = 0;
                    result.RcvPos = 0;
                    return result;
                }
                else
                {
                    // Parameters are appended with "&", and tflvend is the full file length:
                    // curt_ts 2048 and length 100000 give "&tflvbegin=2048&tflvend=100000".
                    url = url + "&tflvbegin=" + curt_ts + "&tflvend=" + b.FileLength;
                    // HeadSize stays 0, so any non-negative offset computed in
                    // GetNewRemoteFileInfo is kept.
                    result.HeadSize = 0;
                    result.Offset = 0;
                    result.RcvPos = curt_ts;
                    result.Url = url;
                    return result;
                }
            }
            catch (Exception x)
            {
                // The error is logged and control falls through to the null return after the
                // stream is closed.
                DownloadLog.E("Error: "+x.Message);
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
            return null;
        }

        /// <summary>
        /// 处理新浪的资源形式
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static DownloadUrlInfo ProcessTudouSina(DownloadFile b)
        {
            DownloadUrlInfo result = new DownloadUrlInfo(DownloadUrlInfo.ResourceType.FLV);
            string url = b.ResourceUrl;
            FlvFile ff = null;
            FileStream fs = null;
            try
            {
                ff = new FlvFile();
                fs = new FileStream(b.TempFile, FileMode.Open);
                uint start = 0, curt_ts = 0;
                if (!ff.CalcStartPosition(fs, b.ReceivedBytes, true, ref start, ref curt_ts))
                {
                    result.Url = b.ResourceUrl;
                    result.HeadSize = 0;
                    result.Offset = 0;
                    result.RcvPos = 0;
                    return result;
                }
                else
                {
                    // This is the same scan as above, but only one start parameter is appended,
                    // carrying the second ref value.
                    url = url + "&start=" + curt_ts;
                    result.HeadSize = 0;
                    result.Offset = 0;
                    result.RcvPos = curt_ts;
                    result.Url = url;
                    return result;
                }
            }
            catch (Exception x)
            {
                DownloadLog.E("Error: " + x.Message);
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
            return null;
        }
 
        #endregion

        /// <summary>
        /// 获取又一个新的远程资源信息，如果不能获取新的资源信息，则返回 null
        /// </summary>
        /// <param name="df">现有的下载文件</param>
        /// <param name="downloadUrlInfo">资源信息</param>
        /// <returns>远程资源信息</returns>
        public static Downloader.RemoteFileInfo GetNewRemoteFileInfo(DownloadFile df, DownloadUrlInfo downloadUrlInfo)
        {
            if (downloadUrlInfo == null) return null;
            Downloader.RemoteFileInfo rinfo = null;
            if (downloadUrlInfo.TargetType == DownloadUrlInfo.ResourceType.FLV)
            {
                // The rewritten URL is queried with 0 as the second argument; a failed query ends
                // the resume with null.
                rinfo = HttpService.GetRemoteFileInfo(downloadUrlInfo.Url, 0);
                if (rinfo == null)
                    return null;
                // Offset is the new remote length minus the original full length plus RcvPos:
                // 60000 − 100000 + 45000 = 5000. A result below HeadSize, including any negative
                // one, becomes 0.
                int toffset = (int)(rinfo.Length - df.FileLength + downloadUrlInfo.RcvPos);
                if (toffset >= downloadUrlInfo.HeadSize)
                    downloadUrlInfo.Offset = (uint)toffset;
                else
                    downloadUrlInfo.Offset = 0;
                // Flv resumes read the new response from its start, so SeekTo is 0 and Offset
                // carries the adjustment.
                downloadUrlInfo.SeekTo = 0;
            }
            else
            {
                downloadUrlInfo.Offset = 0;
                // Non-flv files keep resuming from the already downloaded byte count.
                downloadUrlInfo.SeekTo = df.ReceivedBytes;
                // Without range support rinfo stays null, so null is returned for such files.
                if (df.RemotFileInfo.AcceptRanges) //Only common resource could seek to the position
                    rinfo = HttpService.GetRemoteFileInfo(downloadUrlInfo.Url, (int)df.ReceivedBytes - (int)df.RemotFileInfo.Length);
            }
            return rinfo;
        }
    }
}
