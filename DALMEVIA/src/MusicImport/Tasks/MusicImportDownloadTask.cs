/*
 * Downloads the file for one song item as an import task and reports its progress and outcome.
 * StartDownload resolves the item's URL, queues it with the task's own DownloadManager and opens a
 * usage log entry for that download. The manager's state events then drive progress callbacks and,
 * on finish or error, FinishDownload, which stops the timeout timer, reports the result code and
 * writes the log entry. Stop cancels instead, logging a Cancel status and resetting the download
 * id to -1 so that later events are ignored. StartDownload, Stop and FinishDownload each lock the
 * log dictionary before reading or writing it.
 */
using System.Collections.Generic;
using System;
using MusicImport.Models;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Downloading;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Properties;
using System.Threading;
using System.Web.Security;
using System.IO;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.CloudServer;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action;
using DownloadLog = DALMEVIA.PCSuit.UserLog.Action.DownloadLog;
using LogEx = CoreUtils.Common.LogEx;
using DALMEVIA.PCSuit.Cache;

namespace MusicImport.Tasks
{
	internal class MusicImportDownloadTask : App.MusicImport.MusicImportTask
	{
		internal MusicImportDownloadTask(SongItem item) : base(item)
		{
			this.mDownloadLogs = new Dictionary<long, DownloadLog>();
			// -1 means no download is active; OnDownloadStateChanged returns early while the id is
			// negative.
			this.mDowntaskid = -1L;
			this.mDownload = new DownloadManager();
			this.mDownload.DownloadStateChangeListener += this.OnDownloadStateChanged;
		}

		internal bool StartDownload(bool autoStart)
		{
			// The URL is rewritten before AddTask, so the manager and any failure log both see the
			// resolved form.
			base.Item.url = this.ResolveDownloadUrl(base.Item.url);
			this.mDowntaskid = this.mDownload.AddTask(base.Item.url, base.Item.filename, autoStart);
			LogEx.WARN("[Music]","[music-import]StartDown id #" + this.ID + " downid #" + this.mDowntaskid);
			// A negative id from AddTask means the task was not added: nothing is logged, no timer
			// starts and false is returned.
			if (this.mDowntaskid >= 0L)
			{
				object syncRoot;
				Monitor.Enter(syncRoot = this.mDownloadLogs);
				try
				{
					// Only one log entry is created per download id; a reused id keeps its
					// existing entry but still has Start() called below.
					if (!this.mDownloadLogs.ContainsKey(this.mDowntaskid))
					{
					    DownloadLog downloadLog = new DownloadLog();
                        // The log URL stays empty unless the download fails, in which case
                        // FinishDownload fills it in.
                        downloadLog.url = "";
                        downloadLog.format = base.Item.format;
                        downloadLog.source = base.Item.from;
						// This artist value marks the item as a ringtone, which is logged with its
						// title; all other items are logged as music and get a title only for the
						// two URL prefixes below.
						if(base.Item.artist == "铃声")
						{
							downloadLog.title = base.Item.title;
						    downloadLog.type = DownloadType.RINGTONE;
						}
						else
						{
							if(base.Item.url.StartsWith("http://partner.top100.cn/"))
							{
								downloadLog.title = base.Item.title;
							}
						    else if(base.Item.url.StartsWith("http://down.5sing.com/"))
							{
								downloadLog.title = "5sing";
							}
							downloadLog.type = DownloadType.MUSIC;
						}
						this.mDownloadLogs.Add(this.mDowntaskid, downloadLog);
					}
					if (this.mDownloadLogs.ContainsKey(this.mDowntaskid))
					{
						this.mDownloadLogs[this.mDowntaskid].Start();
					}
				}
				finally
				{
					Monitor.Exit(syncRoot);
				}
				// The timeout timer starts only after a successful AddTask; FinishDownload stops
				// it.
				this.StartTimeoutTimer();
				return true;
			}
			return false;
		}

		internal override void Stop()
		{
			base.Stop();
			LogEx.WARN("[Music]", "[music-import]Internet Stop id #" + this.ID + " downid #" + this.mDowntaskid);
			if (this.mDowntaskid >= 0L)
			{
				object syncRoot;
				Monitor.Enter(syncRoot = this.mDownloadLogs);
				try
				{
					// An entry exists only if the download has not already finished, so a finished
					// download is not logged a second time as Cancel.
					if (this.mDownloadLogs.ContainsKey(this.mDowntaskid))
					{
						this.mDownloadLogs[this.mDowntaskid].Finish();
						this.mDownloadLogs[this.mDowntaskid].size = base.Item.filesize;
						this.mDownloadLogs[this.mDowntaskid].status = DownloadStatus.Cancel;
						UserActionLog.GetInstance().AddLog(new LogDataItem(this.mDownloadLogs[this.mDowntaskid].GetClassName(), JsonConvert.SerializeObject(this.mDownloadLogs[this.mDowntaskid])), true);
						this.mDownloadLogs.Remove(this.mDowntaskid);
					}
				}
				finally
				{
					Monitor.Exit(syncRoot);
				}
				LogEx.WARN("[Music]", "[music-import]ImportTaskDownload StopTask trace : id #" + this.ID + " mDowntaskid #" + this.mDowntaskid);
				// Stopping the task and then resetting the id makes any events the manager still
				// raises for this task return early.
				this.mDownload.StopTask((int)this.mDowntaskid);
				this.mDowntaskid = -1L;
			}
		}

		private void OnDownloadStateChanged(object sender, DownloadStateArgs e)
		{
			try
			{
				if (e == null || this.mDowntaskid < 0L)
				{
					return;
				}
				DownloadState state = e.state;
				switch (state)
				{
				case DownloadState.READY:
					LogEx.WARN("[Music]", "[music-import]DownloadState.READY id #" + this.ID + " downid #" + this.mDowntaskid);
					// A READY state seen after the download has started is reported as a
					// network-exception failure.
					this.FinishDownload((int)DALMEVIA.PCSuit.Adapter.Music.EErrorCode.DOWNLOAD_NETWORK_EXCEPTION);
					break;
				case DownloadState.DOWNLOADING:
				{
					ImportProgress ip = new ImportProgress();
					// The rate is divided by 1024, truncated, and then one is added: a rate of
					// 2048 reports 3, and a rate of 0 reports 1.
					ip.speed = (long)(e.rate / 1024.0) + 1L;
					ip.percent = e.progress;
					ip.caption = base.Item.caption;
					ip.message = Resources.Task_Download;
					// Records when this progress report arrived, in ticks divided by
					// MILTICK_TO_TICK.
					this.mLastactivetick = DateTime.Now.Ticks / MILTICK_TO_TICK;
					this.Downprogresscall.Invoke(this.ID, ip);
					break;
				}
				case DownloadState.FINISHED:
				{
					LogEx.WARN("[Music]", "[music-import]DownloadState.FINISHED id #" + this.ID + " downid #" + this.mDowntaskid);
					FileInfo fileInfo = new FileInfo(base.Item.filename);
					base.Item.filesize = fileInfo.Length;
					// An mp3 under 6144 bytes that is not a ringtone counts as failed with code
					// -202. For example, a 5000-byte mp3 song fails, while a 5000-byte ringtone
					// succeeds.
					if (base.Item.format.ToLower() == "mp3" && fileInfo.Length < 6144L && base.Item.artist != "铃声")
					{
						this.FinishDownload(-202);
					}
					else
					{
						this.FinishDownload(0);
						if (fileInfo != null && fileInfo.Exists)
						{
							// Only successful downloads pass their byte length to
							// DownloadedHelper.
							DownloadedHelper.GetInstance().Add(fileInfo.Length);
						}
					}
					break;
				}
				case DownloadState.ERROR:
					LogEx.WARN("[Music]", "[music-import]DownloadState.ERROR id #" + this.ID + " downid #" + this.mDowntaskid);
					this.FinishDownload((int)DALMEVIA.PCSuit.Adapter.Music.EErrorCode.DOWNLOAD_ITUNES_ERROR);
					break;
				}
			}
			catch (Exception exception)
			{
				LogEx.WARN("[Music]", "[music-import]DownloadState.Exception id #" + this.ID + " message #" + exception.Message);
			}
		}

		private void FinishDownload(int resultCode)
		{
			// The timer is stopped and the result reported before the log is written; the entry is
			// then removed, so a later Stop finds nothing to log as Cancel.
			this.StopTimeoutTimer();
			this.Downfinishedcall.Invoke(this.ID, resultCode);
			object syncRoot;
			Monitor.Enter(syncRoot = this.mDownloadLogs);
			try
			{
				if (this.mDownloadLogs.ContainsKey(this.mDowntaskid))
				{
					this.mDownloadLogs[this.mDowntaskid].Finish();
					this.mDownloadLogs[this.mDowntaskid].size = base.Item.filesize;
					// Any nonzero result code is logged as Error together with the resolved URL;
					// zero is logged as Success.
					this.mDownloadLogs[this.mDowntaskid].status = ((resultCode != 0) ? DownloadStatus.Error : DownloadStatus.Success);
					if (resultCode != 0)
					{
						this.mDownloadLogs[this.mDowntaskid].url = base.Item.url;
					}
					UserActionLog.GetInstance().AddLog(new LogDataItem(this.mDownloadLogs[this.mDowntaskid].GetClassName(), JsonConvert.SerializeObject(this.mDownloadLogs[this.mDowntaskid])), true);
					this.mDownloadLogs.Remove(this.mDowntaskid);
				}
			}
			finally
			{
				Monitor.Exit(syncRoot);
			}
		}

		private string ResolveDownloadUrl(string url)
		{
			// Only URLs containing this prefix are rewritten; all others are returned unchanged.
			if (url.IndexOf("http://partner.top100.cn/down.aspx?id=") != -1)
			{
				// Everything after the prefix is taken as the product id, which is appended to a
				// constant string and hashed with MD5 to form api_sig.
				string productId = url.Replace("http://partner.top100.cn/down.aspx?id=", "");
				string signature = "API_SECRET_PLACEHOLDERproductID" + productId;
				signature = FormsAuthentication.HashPasswordForStoringInConfigFile(signature, "MD5");
				string signatureParam = "&api_sig=" + signature;
				string signedUrl = "http://partner.top100.cn/down2.ashx?api_key=API_KEY_PLACEHOLDER&productID=" + productId;
				signedUrl += signatureParam;
				// The whole signed URL, signature included, is lowercased.
				return signedUrl.ToLower();
			}
			return url;
		}

		internal DownloadManager mDownmanager;

		private readonly DownloadManager mDownload;

		/// <summary>
		/// Usage log entries keyed by download task id; each entry is removed when its download
		/// finishes or is stopped.
		/// </summary>
		private readonly Dictionary<long, DownloadLog> mDownloadLogs;

		private long mDowntaskid;
	}
}
