/*
 * Adds a download phase before the import. StartDown fetches Item.url into Item.filename through
 * the task's own DownloadManager. Progress and results go out through Downprogresscall and
 * Downfinishedcall. One user-action log entry is kept for each download id. The inherited watchdog
 * covers the download as well, because download progress refreshes mLastactivetick. This class
 * does not start the upload itself after a download. Stop cancels both the inherited upload and
 * the download and logs the entry as cancelled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit.Consts;
using DALMEVIA.PCSuit.Downloading;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.UserLog.Action;
using Newtonsoft.Json;
using System.Web.Security;
using MusicImport.Models;
using DownloadLog = DALMEVIA.PCSuit.UserLog.Action.DownloadLog;
using DALMEVIA.PCSuit.UserLog;

namespace DALMEVIA.PCSuit.Adapter.Music
{
    internal class ImportTaskDownload : ImportTask
    {
        internal DownloadManager mDownmanager;

        private readonly DownloadManager mDownload;
        /// <summary>
        /// Keyed by download task id. Every access is made under a lock on the dictionary itself.
        /// </summary>
        private readonly Dictionary<long, DownloadLog> mDownloadLogs = new Dictionary<long, DownloadLog>();

        /// <summary>
        /// -1 means no active download. DownloadCallback ignores events while the value is -1.
        /// </summary>
        private long mDowntaskid = -1;

        internal ImportTaskDownload(SongItem it)
            : base(it)
        {
            // One manager per task, so every state event belongs to this task and needs no id
            // filter.
            mDownload = new DownloadManager();
            mDownload.DownloadStateChangeListener += DownloadCallback;
        }

        /// <summary>
        ///   开始下载。
        /// </summary>
        /// <returns></returns>
        internal bool StartDown(bool autostart)
        {
            // Stored back into Item.url. A second StartDown therefore sees the rewritten URL,
            // which no longer holds the prefix, and keeps it as it is.
            Item.url = GetDownloadUrl(Item.url);
            mDowntaskid = mDownload.AddTask(Item.url, Item.filename, autostart);
            LogEx.WARN("[Music]", "[music-import]" + "StartDown id #" + ID + " downid #" + mDowntaskid);
            if (mDowntaskid >= 0)
            {
                lock (mDownloadLogs)
                {
                    // Only type and format are recorded, and url and title are left empty. Start()
                    // runs whether the entry is new or already existed.
                    if (!mDownloadLogs.ContainsKey(mDowntaskid))
                    {
                        // 记录下载log开始
                        DownloadLog item = new DownloadLog();
                        item.type = DownloadType.Music;
                        item.url = "";
                        item.title = "";
                        item.format =Item.format;
                        mDownloadLogs.Add(mDowntaskid,item);
                    }
                    if (mDownloadLogs.ContainsKey(mDowntaskid))
                    {
                        mDownloadLogs[mDowntaskid].Start();
                    }
                }

                // The watchdog is armed only when the manager accepted the task.
                TimerStart();
                return true;
            }
            return false;
        }

        internal override void Stop()
        {
            base.Stop();
            LogEx.WARN("[Music]", "[music-import]" + "Internet Stop id #" + ID + " downid #" + mDowntaskid);
            // The upload is cancelled first by base.Stop. The log is then closed as Cancel, with
            // the item's size, before the download is stopped.
            if (mDowntaskid >= 0)
            {
                lock (mDownloadLogs)
                {
                    if (mDownloadLogs.ContainsKey(mDowntaskid))
                    {
                        mDownloadLogs[mDowntaskid].Finish();
                        // 跳过文件时，挂断时的下载记录里没有文件的size信息。
                        mDownloadLogs[mDowntaskid].size = Item.filesize;
                        mDownloadLogs[mDowntaskid].status = DownloadStatus.Cancel;
                        // 更新下载log结束
                        UserActionLog.GetInstance().AddLog(
                            new LogDataItem(mDownloadLogs[mDowntaskid].GetClassName(),
                                            JsonConvert.SerializeObject(mDownloadLogs[mDowntaskid])));
                        mDownloadLogs.Remove(mDowntaskid);
                    }
                }
                LogEx.WARN("[Music]", "[music-import]"+"ImportTaskDownload StopTask trace : id #" + ID + " mDowntaskid #" + mDowntaskid);
                mDownload.StopTask((int)mDowntaskid);
                mDowntaskid = -1;
            }
        }

        // 下载回调。
        private void DownloadCallback(object sender, DownloadStateArgs e)
        {
            // Events that arrive after Stop, or events without arguments, are dropped.
            if (e == null || mDowntaskid < 0)
            {
                return;
            }
            switch (e.state)
            {
                case DownloadState.DOWNLOADING:
                    {
                        var progress = new ImportProgress();
                        // The rate is divided by 1024, truncated, and increased by one, so speed
                        // is never 0. For example, 2048 gives 3 and 0 gives 1.
                        progress.speed = (long)(e.rate / 1024) + 1;
                        progress.percent = e.progress;
                        progress.caption = Item.caption;
                        progress.message = ResourcesMusic.Music_Import_Download;
                        mLastactivetick = DateTime.Now.Ticks / MILTICK_TO_TICK;
                        Downprogresscall(ID, progress);
                        break;
                    }
                case DownloadState.FINISHED:
                    {
                        LogEx.WARN("[Music]", "[music-import]" + "DownloadState.FINISHED id #" + ID + " downid #" + mDowntaskid);
                        DownloadedHelper.GetInstance().Add(Item.filesize);
                        // 开始导入本地设备
                        Finish((int) EErrorCode.OK);
                        break;
                    }
                case DownloadState.READY:
                    {
                        LogEx.WARN("[Music]", "[music-import]" + "DownloadState.READY id #" + ID + " downid #" + mDowntaskid);
                        // A return to READY is reported as a network exception, and an ERROR state
                        // is reported with the download error code.
                        Finish((int) EErrorCode.DOWNLOAD_NETWORK_EXCEPTION);
                        break;
                    }
                case DownloadState.ERROR:
                    {
                        LogEx.WARN("[Music]", "[music-import]" + "DownloadState.ERROR id #" + ID + " downid #" + mDowntaskid);
                        Finish((int) EErrorCode.DOWNLOAD_ITUNES_ERROR);
                        break;
                    }
                case DownloadState.STARTING:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// The callback runs before the log is written. If the receiver calls Stop inside it, the
        /// entry is closed as Cancel and removed, and this method then finds nothing to log. The
        /// status is Success only for errcode 0.
        /// </summary>
        private void Finish(int errcode)
        {
            TimerStop();
            Downfinishedcall(ID, errcode);
            // 记录下载log
            lock (mDownloadLogs)
            {
                if (mDownloadLogs.ContainsKey(mDowntaskid))
                {
                    mDownloadLogs[mDowntaskid].Finish();
                    mDownloadLogs[mDowntaskid].size = Item.filesize;
                    mDownloadLogs[mDowntaskid].status = (errcode == 0)
                                                            ? DownloadStatus.Success
                                                            : DownloadStatus.Error;
                    // 更新下载log结束
                    UserActionLog.GetInstance().AddLog(
                        new LogDataItem(mDownloadLogs[mDowntaskid].GetClassName(),
                                        JsonConvert.SerializeObject(mDownloadLogs[mDowntaskid])));
                    mDownloadLogs.Remove(mDowntaskid);
                }
            }
        }

        /// <summary>
        /// Rewrites only URLs that contain one partner download prefix. The id is what remains
        /// after the prefix is removed. The signature is the MD5 hex of a constant key, "productID"
        /// and that id. It is appended to an API URL that carries the key and id, and the whole
        /// result is lowercased, id included. Other URLs are returned unchanged.
        /// </summary>
        private string GetDownloadUrl(string url)
        {
            if (url.IndexOf("http://partner.top100.cn/down.aspx?id=") != -1)
            {
                string productid = url.Replace("http://partner.top100.cn/down.aspx?id=", "");
                string signure = "YOUR_API_SECRET" + "productID" + productid;
                signure = FormsAuthentication.HashPasswordForStoringInConfigFile(signure, "MD5");
                signure = "&api_sig=" + signure;
                string apipath = "http://partner.top100.cn/down2.ashx?" + "api_key=" + "YOUR_API_KEY" + "&productID=" + productid;          
                apipath += signure;
    
                return apipath.ToLower();
            }
            return url;
        }
    }
}
