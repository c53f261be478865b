/*
 * Imports one local song file to the connected phone's storage and reports progress and the final
 * result through caller-supplied callbacks. StartTransfer starts an inactivity timer and queues a
 * file push on the shared transfer manager. It can also send a metadata command in parallel. The
 * metadata reply stores remote lyric and picture paths, tagged with the task ID. When the push
 * completes, the task either finishes at once or, for some connection states, inserts a song
 * record through a JSON command and finishes in that command's callback. Any progress refreshes
 * the activity timestamp; 60 seconds without activity stops the task and reports a timeout.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CoreUtils.Common;
using SongMetadata;
using SongSaving;
using ImportProgressDelegates;
using ErrorDelegates;
using TaskManagement;
using App.Music.Commands;
using MusicSync;
using Newtonsoft.Json;
using MusicImport.Models;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Adapter;
using DALMEVIA.PCSuit.Adapter.Music;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit.Properties;
using LogEx = CoreUtils.Common.LogEx;
using TypeConvert = CoreUtils.Common.TypeConvert;

namespace App.MusicImport
{
	/// <summary>
	/// Callers must set Transfer, Usicdata, Progresscall and Finishedcall, and usually ID, before
	/// calling StartTransfer, because the callbacks invoke them without null checks.
	/// </summary>
	internal class MusicImportTask
	{
		/// <summary>
		/// DateTime ticks are 100 ns, so dividing by this number turns ticks into milliseconds.
		/// </summary>
		protected const long MILTICK_TO_TICK = 10000L;//ms

		private const string REMOTE_MUSIC_DIR = "/sdcard/music/";

		private const string REMOTE_RINGTONE_DIR = "/sdcard/ringtones/";

		/// <summary>
		/// The timeout check runs every 10 seconds, in milliseconds.
		/// </summary>
		private const int TIMEER_INTERVAL = 10000;

		/// <summary>
		/// The task counts as stalled after 60,000 ms with no progress, compared against
		/// mLastactivetick.
		/// </summary>
		private const long TIMEOUT_TIME = 60000L;

		private readonly Timer mTimouttimer;

		private string mLocalfilename;

		/// <summary>
		/// A millisecond timestamp, set when the timer starts and refreshed on each valid progress
		/// report.
		/// </summary>
		protected long mLastactivetick;

		private string mRemotealpic;

		private string mRemotearpic;

		private string mRemotefilename;

		private string mRemotelyric;

		/// <summary>
		/// Holds the index echoed back by the metadata reply. It stays -1 until a reply arrives,
		/// and OnTransferComplete uses metadata only when it equals ID.
		/// </summary>
		private long mRemotelyricid;

		/// <summary>
		/// The ID returned by Transfer.AddTask, or -1 when no transfer is queued. Stop, RemoveTask
		/// and OnTransferComplete check it before touching the manager.
		/// </summary>
		private int mTranstaskid;

		private TaskType mType;

		private TaskStatus mStatus;

		private string mListname;

		private AutoStartTaskManager mTransfer;

		private MusicCommandAdapter mUsicdata;

		private ImportProgressHandler mProgresscall;

		private bool mAutolrcpic;

		private ErrorCodeHandler mDownfinishedcall;

		private ImportProgressHandler mDownprogresscall;

		private ErrorCodeHandler mFinishedcall;

		private long mId;

		private SongItem mItem;

		/// <summary>
		///     音乐导入任务对象构造
		/// </summary>
		internal MusicImportTask(SongItem item)
		{
			//导入任务开始计时器
			this.mTimouttimer = new Timer();
			// -1 can never equal a positive ID, so a song is saved without metadata until a reply
			// arrives.
			this.mRemotelyricid = -1L;
			//导入任务ID
			this.mTranstaskid = -1;
			//文件对象
			this.Item = item;
			// The handler is attached once here. StartTimeoutTimer and StopTimeoutTimer only
			// switch the timer on and off.
			this.mTimouttimer.Tick += this.TimeoutCheckTimerProcessor;
			//文件类型
			this.Type = TaskType.INVALID;
			//任务状态
			this.Status = TaskStatus.NEW;
		}

		/// <summary>
		///     任务开始接口
		/// </summary>
		/// <returns>错误代码</returns>
		internal virtual bool StartTransfer(bool resume)
		{
			// Any exception, such as FileInfo failing on a missing local file, is logged and
			// reported as false instead of reaching the caller.
			try
			{
				LogEx.WARN("[Music]", "[music-import]StartTrans id #" + this.ID);

				//2.开始计时器
				this.StartTimeoutTimer();

				//4.启动传输
				return this.QueueFileTransfer();
			}
			catch (Exception exc)
			{
				LogEx.TRACE("[Music]", "[music-import]StartTrans Exception Message #" + exc.Message);
				return false;
			}


		}

		/// <summary>
		///     停止任务接口
		/// </summary>
		internal virtual void Stop()
		{
			LogEx.WARN("[Music]", "[music-import]Stop id #" + this.ID);
			//1.结束计时器
			this.StopTimeoutTimer();

			//2.停止传输
			if (this.mTranstaskid >= 0)
			{
				// Only stops the transfer. The ID is kept, so RemoveTask can still remove the
				// entry afterwards.
				this.Transfer.Stop(this.mTranstaskid);
			}
		}

		/// <summary>
		///     删除任务
		/// </summary>
		internal virtual void RemoveTask()
		{
			LogEx.WARN("[Music]", "[music-import]Stop id #" + this.ID);
			//1.结束计时器
			this.StopTimeoutTimer();

			//3.删除任务
			if (this.mTranstaskid >= 0)
			{
				this.Transfer.Remove(this.mTranstaskid);
				// Resetting to -1 prevents a later Stop or RemoveTask from acting on a removed
				// entry.
				this.mTranstaskid = -1;
			}
		}

		/// <summary>
		///     开始计时
		/// </summary>
		protected void StartTimeoutTimer()
		{
			// Stopping before restarting resets the countdown, so calling StartTimeoutTimer again
			// restarts the 10-second interval from now.
			this.mTimouttimer.Stop();
			this.mTimouttimer.Interval = TIMEER_INTERVAL;
			this.mLastactivetick = DateTime.Now.Ticks / MILTICK_TO_TICK;
			this.mTimouttimer.Start();
		}

		/// <summary>
		///     结束计时
		/// </summary>
		protected void StopTimeoutTimer()
		{
			this.mTimouttimer.Stop();
		} //End Function StopTimeoutTimer

		/// <summary>
		///     计时器超时事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TimeoutCheckTimerProcessor(object sender, EventArgs e)
		{
			// The timer is paused while the check runs and is re-enabled at the end only when the
			// task has not timed out.
			this.mTimouttimer.Stop();
			long nowMs = DateTime.Now.Ticks / MILTICK_TO_TICK;

			// Example: activity at 1,000,000 ms and a check at 1,070,000 ms gives 70,000, which
			// exceeds 60,000, so the task stops. A check at 1,050,000 ms keeps waiting.
			if (nowMs - this.mLastactivetick > TIMEOUT_TIME)
			{
				this.Stop();
				// A task in DOWNLOAD status reports through Downfinishedcall when one is set.
				// Otherwise Finishedcall is used. With neither set, the timeout is only logged.
				if (this.Status == TaskStatus.DOWNLOAD && this.Downfinishedcall != null)
				{
					this.Downfinishedcall(this.ID, (long)EErrorCode.UPDATE_TIMEOUT);
					return;
				}
				if (this.Finishedcall != null)
				{
					this.Finishedcall(this.ID, (long)EErrorCode.UPDATE_TIMEOUT);
					return;
				}
				LogEx.TRACE("[Music]", "[music-import]TimeoutTimerEventProcessor timeout status #" + this.Status);
				return;
			}

			// Re-arms the periodic check for the next interval.
			this.mTimouttimer.Enabled = true;
		} //End Sub TimeoutCheckTimerProcessor

		/// <summary>
		///     启动文件传输
		/// </summary>
		protected bool QueueFileTransfer()
		{
			//1.获取文件信息
			this.mLocalfilename = this.Item.filename;
			// Songs go to the music folder. An item whose artist equals the ringtone literal goes
			// to the ringtones folder instead, keeping only the local file name, e.g. "C:\a\b.mp3"
			// becomes "/sdcard/music/b.mp3".
			String remoteDir = REMOTE_MUSIC_DIR;
			if (this.Item.artist == "铃声")
			{
				remoteDir = REMOTE_RINGTONE_DIR;
			}
			this.mRemotefilename = remoteDir + Path.GetFileName(this.mLocalfilename);
			//获取歌词图片
			if (this.Autolrcpic)
			{
				// Sends the metadata request before the push is queued. Its reply arrives through
				// AcquireLrcPicCallback, possibly before or after the transfer completes.
				this.AcquireAndUploadLrcPicAsync(this.ID, this.mLocalfilename, this.Item.title, this.Item.artist, this.Item.album);
			}

			//2.准备传输任务
			FileTransferModels.FileTransferTask adapter = new FileTransferModels.FileTransferTask
			{
				localPath = this.mLocalfilename,
				destPath = this.mRemotefilename,
				fileName = Path.GetFileName(this.mLocalfilename),
				fileSize = new FileInfo(this.mLocalfilename).Length,
				transMode = FileTransferModels.FileTransferTask.Mode.SendtoSDCard,
				transType = FileTransferModels.FileTransferTask.Type.Music
			};
			// The callbacks are assigned before AddTask, so a task that starts immediately already
			// has its completion and progress handlers.
			FileTransfer.FileTransferTask task = new FileTransfer.FileTransferTask(adapter);

			//3.启动传输任务
			task.TransferCompleteCallback = OnTransferComplete;
			task.TransferProgressCallback = OnTransferProgress;

			// When the device is offline or has no SD card, the task is still added but not
			// auto-started, and the method returns false. mTranstaskid keeps the returned ID, so
			// Stop and RemoveTask can still reach the entry.
			bool bOffline = ((CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.OFFLINE) ||
				(CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.NO_SDCARD));
			this.mTranstaskid = this.Transfer.AddTask(task, !bOffline);
			if (this.mTranstaskid < 0
				|| bOffline)
			{
				LogEx.TRACE("[Music]", "[music-import]Start transtaskid wrong id #" + this.ID
					+ " transtaskid #" + this.mTranstaskid
					+ " bOffline #" + bOffline
					);
				return false;
			}

			return true;
		}

		/// <summary>
		///     获取并启动下载歌词/头像/背景吧吧
		/// </summary>
		private void AcquireAndUploadLrcPicAsync(long id, string localfile, string title, string artist, string album)
		{
			SongMetadataInfo aeKuwoDataAdapter = new SongMetadataInfo();
			// The configured GUID with its dashes removed supplies the user value. Only its first
			// 16 characters are sent.
			string index = Config.GetGUIDValue().Replace("-", "");
			aeKuwoDataAdapter.user = index.Substring(0, 16);
			aeKuwoDataAdapter.title = title;
			aeKuwoDataAdapter.artist = artist;
			aeKuwoDataAdapter.album = album;
			aeKuwoDataAdapter.localfile = localfile;
			// The remote path is always the music folder, even when the song itself goes to the
			// ringtones folder.
			aeKuwoDataAdapter.remotepath = REMOTE_MUSIC_DIR;
			// The task ID is sent as an int index. The reply echoes it back so OnTransferComplete
			// can match metadata to this task.
			aeKuwoDataAdapter.index = (int)id;
			MusicMetadataSync jsonhelper = new MusicMetadataSync();
			aeKuwoDataAdapter.lrcfile = jsonhelper.FindLyricFile(localfile, artist, title, null);
			aeKuwoDataAdapter.artistpic = jsonhelper.FindSongPicture(localfile, artist);
			aeKuwoDataAdapter.albumpic = jsonhelper.FindAlbumPicture(localfile, artist, album);
			// Clears any earlier results so stale paths from a previous request can't be saved
			// with this song.
			this.mRemotelyric = null;
			this.mRemotearpic = null;
			this.mRemotealpic = null;
			string payload = JsonConvert.SerializeObject(aeKuwoDataAdapter);
			//执行命令
			this.Usicdata.ExecuteJsonCmd("music_kuwo_params", payload, this.AcquireLrcPicCallback);
		} //End Sub AcquireAndUploadLrcPicAsync

		/// <summary>
		///     AcquireAndUploadLrcPicAsync 处理回调，取值存入数据库
		/// </summary>
		/// <param name="name">cmd命令</param>
		/// <param name="retCode">返回码</param>
		/// <param name="result">返回结果</param>
		private void AcquireLrcPicCallback(string name, int retCode, string result)
		{
			try
			{
				// The reply is the same metadata shape sent in the request. An empty localfile
				// means there is nothing to attach, so the reply is ignored.
				SongMetadataInfo aeKuwoDataAdapter = JsonConvert.DeserializeObject<SongMetadataInfo>(result);

				if (string.IsNullOrEmpty(aeKuwoDataAdapter.localfile))
				{
					LogEx.WARN("[Music]", "[music-import]KuwoParamsCallback localfile is empty");
					return;
				}

				// The literal text "null" is treated like an empty value, so no lyric is fetched
				// for it.
				if (!string.IsNullOrEmpty(aeKuwoDataAdapter.lrcfile) && aeKuwoDataAdapter.lrcfile != "null")
				{
					//获取LRC文件
					string localfile = aeKuwoDataAdapter.lrcfile;
					MusicMetadataSync jsonhelper = new MusicMetadataSync();
					// A path that isn't an existing local file is downloaded first. The returned
					// local path is then pushed, and the resulting remote path is kept for the
					// song record.
					if (!File.Exists(localfile))
					{
						localfile = jsonhelper.DownloadLyric(aeKuwoDataAdapter.lrcfile, aeKuwoDataAdapter.localfile, null, null);
					}
					//处理LRC文件
					mRemotelyric = jsonhelper.PushLyricFile(localfile, aeKuwoDataAdapter.title, aeKuwoDataAdapter.artist, aeKuwoDataAdapter.album);
				}

				//获取艺术家大图片
				if (!string.IsNullOrEmpty(aeKuwoDataAdapter.artistpic) && aeKuwoDataAdapter.artistpic != "null"
					&& MusicMetadataSync.IsValidMediaTag(aeKuwoDataAdapter.artist))
				{
					string localfile = aeKuwoDataAdapter.artistpic;
					MusicMetadataSync jsonhelper = new MusicMetadataSync();
					if (!File.Exists(localfile))
					{
						localfile = jsonhelper.DownloadSongPicture(aeKuwoDataAdapter.artistpic, aeKuwoDataAdapter.artist, aeKuwoDataAdapter.localfile);
					}
					//处理艺术家图片
					mRemotearpic = jsonhelper.PushArtistPicture(localfile, aeKuwoDataAdapter.title, aeKuwoDataAdapter.artist, aeKuwoDataAdapter.album);
				}

				//获取专辑大图片
				if (!string.IsNullOrEmpty(aeKuwoDataAdapter.albumpic) && aeKuwoDataAdapter.albumpic != "null"
					&& MusicMetadataSync.IsValidMediaTag(aeKuwoDataAdapter.album))
				{
					string localfile = aeKuwoDataAdapter.albumpic;
					MusicMetadataSync jsonhelper = new MusicMetadataSync();
					if (!File.Exists(localfile))
					{
						localfile = jsonhelper.DownloadAlbumPicture(aeKuwoDataAdapter.albumpic, aeKuwoDataAdapter.artist, aeKuwoDataAdapter.album, aeKuwoDataAdapter.localfile);
					}
					//处理专辑图片
					mRemotealpic = jsonhelper.PushAlbumPicture(localfile, aeKuwoDataAdapter.title, aeKuwoDataAdapter.artist, aeKuwoDataAdapter.album);
				}

				// Set only after all lyric and picture steps succeed. If any step throws, the
				// index stays unmatched and the song is saved without metadata.
				mRemotelyricid = aeKuwoDataAdapter.index;
			}
			catch (Exception exc)
			{
				LogEx.WARN("[Music]", "[music-import]KuwoParamsCallback Exception " + exc.Message);
			}
		} //End Sub AcquireLrcPicCallback

		/// <summary>
		///     进度回调函数
		/// </summary>
		/// <param name="transId"></param>
		/// <param name="path"></param>
		/// <param name="percent"></param>
		protected void OnTransferProgress(string transId, string path, int percent)
		{
			// Only 0–99 is forwarded as progress. 100 and out-of-range values are logged, and the
			// finished state arrives through OnTransferComplete.
			if (percent >= 0 && percent < 100)
			{
				var importProgress = new ImportProgress
				{
					percent = percent,
					caption = this.Item.caption,
					speed = -1L,
					message = Resources.Task_to_Import
				}; //入库
				// Refreshing the activity time keeps a slow but progressing transfer from hitting
				// the 60-second timeout.
				this.mLastactivetick = DateTime.Now.Ticks / MILTICK_TO_TICK;
				this.Progresscall(this.ID, importProgress);
			}
			else
			{
				LogEx.TRACE("[Music]", "[music-import]TransFileProgress percent wrong id #" + this.ID + " percent #" + percent);
			}
		}

		/// <summary>
		///     结果回调函数
		/// </summary>
		/// <param name="transId">传输ID</param>
		/// <param name="path"></param>
		/// <param name="code">传输结果</param>
		protected void OnTransferComplete(string transId, string path, FileTransferStatusCode code)
		{
			LogEx.WARN("[Music]", "[music-import]TransFileCallback id #" + this.ID + " error #" + code);

			//结束传输任务
			int resultCode = (int)code;
			// The finished transfer is stopped and its ID reset, so later Stop or RemoveTask calls
			// don't touch the manager for it.
			if (this.mTranstaskid >= 0)
			{
				this.Transfer.Stop(this.mTranstaskid);
				this.mTranstaskid = -1;
			}

			// A "same file" error counts as success, since the file is already on the device.
			if (resultCode == (int)FileTransferStatusCode.SUCCESS || resultCode == (int)FileTransferStatusCode.PUSH_ERROR_SAME_FILE)
			{
				// A task with ID 0 or less skips the save step and falls through to the failure
				// ending below.
				if (this.ID > 0L)
				{
					var status = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
					// In these two states the song record is written through a JSON command, and
					// the task finishes in OnInsertSongCallback.
					if (DeviceConnectionStatus.NO_USB_DEBUG ==
						 status || DeviceConnectionStatus.PHONE_ONLY_NO_MOUNT ==
						 status)
					{
						SongSaveInfo song = new SongSaveInfo();
						song.title = this.Item.title;
						song.artist = this.Item.artist;
						song.album = this.Item.album;
						song.filename = this.mRemotefilename;
						song.listname = this.Listname;
						// Metadata is attached only when the reply's echoed index matches this
						// task. Otherwise, for example when no reply has arrived and the value is
						// still -1, the song is saved without lyric or pictures.
						if (this.mRemotelyricid == this.ID)
						{
							song.lyric = this.mRemotelyric;
							song.arpic = this.mRemotearpic;
							song.alpic = this.mRemotealpic;
						}
						else
						{
							this.mRemotelyric = null;
							this.mRemotearpic = null;
							this.mRemotealpic = null;
							LogEx.WARN("[Music]", "[music-import]KuwoParamsCallback index wrong id #" + this.ID + " mRemotelyricid #" + this.mRemotelyricid);
						}
						if (status == DeviceConnectionStatus.NO_USB_DEBUG ||
							status == DeviceConnectionStatus.PHONE_ONLY_NO_MOUNT)
						{
							// When the API value is 8 or more and IsM9DeviceConnected is false,
							// each non-empty path gets a "/mnt" prefix, e.g. "/sdcard/music/b.mp3"
							// becomes "/mnt/sdcard/music/b.mp3".
							if (AdapterParent.GetApiValue() >= 8 &&
								!TypeConvert.IsM9DeviceConnected())
							{
								if (!string.IsNullOrEmpty(song.filename))
								{
									song.filename = "/mnt" + song.filename;
								}
								if (!string.IsNullOrEmpty(song.lyric))
								{
									song.lyric = "/mnt" + song.lyric;
								}
								if (!string.IsNullOrEmpty(song.arpic))
								{
									song.arpic = "/mnt" + song.arpic;
								}
								if (!string.IsNullOrEmpty(song.alpic))
								{
									song.alpic = "/mnt" + song.alpic;
								}
							}
						}
						//2.执行插入命令
						string payload = JsonConvert.SerializeObject(song);
						//执行命令
						this.Usicdata.ExecuteJsonCmd("music_insert_song", payload, this.OnInsertSongCallback);
					}
					else if (DeviceConnectionStatus.USB_DEBUG ==
							 status || DeviceConnectionStatus.PHONE_ONLY_WITH_SDCARD ==
							 status)
					{
						// In these states no record is inserted. The task finishes at once with
						// code 0.
						this.StopTimeoutTimer();
						this.Finishedcall(this.ID, 0L);
					}
					else
					{
						// Any other state is only logged. No callback runs and the timer keeps
						// running, so a timeout report follows once 60 seconds pass without
						// activity.
						LogEx.TRACE("[Music]", "[music-import]TransFileCallback failed no sdcard id #" + this.ID + " errcode #");
					}
					return;
				}
			} //End If

			this.StopTimeoutTimer();
			// Positive status codes are negated, e.g. 5 becomes -5, so Finishedcall receives them
			// as negative errors. Zero and negative values pass through unchanged.
			int iRet = resultCode > 0 ? -resultCode : resultCode;
			LogEx.TRACE("[Music]", "[music-import]TransFileCallback failed id #" + this.ID + " errcode #" + iRet);
			this.Finishedcall(this.ID, iRet);
		}

		/// <summary>
		///     插入歌曲处理回调，取值存入数据库
		/// </summary>
		/// <param name="name">cmd命令</param>
		/// <param name="retCode">返回码</param>
		/// <param name="result">返回结果</param>
		protected void OnInsertSongCallback(string name, int retCode, string result)
		{
			LogEx.WARN("[Music]", "[music-import]InsetSongCallback id #" + this.ID + " error #" + retCode);

			// The insert reply ends the task whatever the outcome, so the timer is stopped first.
			this.StopTimeoutTimer();

			// A return code of 0 means the insert succeeded. Other codes are negated as in
			// OnTransferComplete, e.g. 2 becomes -2.
			if (retCode == 0)
			{
				this.Finishedcall(this.ID, 0L);
			}
			else
			{
				int iRet = retCode > 0 ? -retCode : retCode;
				LogEx.TRACE("[Music]", "[music-import]TransFileCallback failed id #" + this.ID + " errcode #" + iRet);
				this.Finishedcall(this.ID, iRet);
			}
		}

		///<summary>任务类型，歌曲 / 铃声</summary>
		internal TaskType Type
		{
			get
			{
				return this.mType;
			}
			set
			{
				this.mType = value;
			}
		}

		///<summary>任务状态</summary>
		internal TaskStatus Status
		{
			get
			{
				return this.mStatus;
			}
			set
			{
				this.mStatus = value;
			}
		}

		///<summary>列表名</summary>
		internal string Listname
		{
			get
			{
				return this.mListname;
			}
			set
			{
				this.mListname = value;
			}
		}

		///<summary>传输类</summary>
		internal AutoStartTaskManager Transfer
		{
			// This manager queues, stops and removes the file push. It must be set before
			// StartTransfer, Stop or RemoveTask use mTranstaskid.
			get
			{
				return this.mTransfer;
			}
			set
			{
				this.mTransfer = value;
			}
		}

		///<summary>酷我命令交互类</summary>
		internal MusicCommandAdapter Usicdata
		{
			// Runs both the metadata command and the song-insert command. Its callbacks deliver
			// the JSON replies handled above.
			get
			{
				return this.mUsicdata;
			}
			set
			{
				this.mUsicdata = value;
			}
		}

		///<summary>传输进度回调函数</summary>
		internal ImportProgressHandler Progresscall
		{
			get
			{
				return this.mProgresscall;
			}
			set
			{
				this.mProgresscall = value;
			}
		}

		///<summary>是否获取酷我歌词和图片信息</summary>
		internal bool Autolrcpic
		{
			// When true, QueueFileTransfer sends the metadata request alongside the file push.
			get
			{
				return this.mAutolrcpic;
			}
			set
			{
				this.mAutolrcpic = value;
			}
		}

		///<summary>下载完成回调函数</summary>
		internal ErrorCodeHandler Downfinishedcall
		{
			get
			{
				return this.mDownfinishedcall;
			}
			set
			{
				this.mDownfinishedcall = value;
			}
		}

		///<summary>下载进度回调函数</summary>
		internal ImportProgressHandler Downprogresscall
		{
			get
			{
				return this.mDownprogresscall;
			}
			set
			{
				this.mDownprogresscall = value;
			}
		}

		///<summary>音乐完成回调函数</summary>
		internal ErrorCodeHandler Finishedcall
		{
			get
			{
				return this.mFinishedcall;
			}
			set
			{
				this.mFinishedcall = value;
			}
		}

		///<summary>任务ID</summary>
		internal long ID
		{
			get
			{
				return this.mId;
			}
			set
			{
				this.mId = value;
			}
		}

		///<summary>文件对象</summary>
		internal SongItem Item
		{
			// Supplies the local file name, the title, artist and album for the song record, and
			// the caption shown in progress reports.
			get
			{
				return this.mItem;
			}
			set
			{
				this.mItem = value;
			}
		}
	} //End Class MusicImportTask
}
