/*
 * Moves one file between the PC and a connected phone or its storage card, choosing the route from
 * the connection mode in the shared device-status cache. The constructor and Run look up the file
 * provider and, in Phone mode, subscribe to media-scan events. Run then rewrites paths and starts
 * a push or pull through the provider, or a copy through the local disk helper. The asynchronous
 * callbacks SendFileComplete, URI2Progressed and TransferTaskOnError receive the outcome, store
 * finish or error arguments, and report progress. isScanCallbackCompleted is shared by
 * SendFileComplete, Stop and the scan handler, so that only one of them finishes the task.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CoreUtils.Common;
using CoreUtils.TaskMgr;
using CoreUtils.Network.TCP;

using DALMEVIA.PCSuit.Network.ConnectionService.SD;

using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.Cache;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action.Performance;
using System.Diagnostics;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Network.ConnectionService;
using PhoneSystem;
using LogEx = CoreUtils.Common.LogEx;
using TypeConvert = CoreUtils.Common.TypeConvert;

namespace FileTransfer
{
	// from file provider
	class FileTransferTask : Task
	{
		#region Const Member
		/// <summary>
		/// Prefix added in front of "/sdcard" paths in Run, and used by SendFileComplete to tell
		/// device paths from Windows paths; for example "/sdcard/a.jpg" becomes
		/// "/mnt/sdcard/a.jpg".
		/// </summary>
		private const string MNTSDCARDSTRING = "/mnt";
		#endregion


		#region Member
		/// <summary>
		/// Created only after a fully successful transfer in Phone mode, from the stopwatch started
		/// in Run.
		/// </summary>
		ContentPerformanceLog mPerformanceLog = null;

		/// <summary>
		/// Started by Run only in Phone mode and stopped in SendFileComplete; it stays null in
		/// every other mode.
		/// </summary>
		Stopwatch mTransStopwatch = null;

		/// <summary>
		/// SendFileComplete invokes this for Music, App and EBook tasks. TransferTaskOnError
		/// invokes it with EXCEPTION when base.Error returns false.
		/// </summary>
		public TransFileCallback TransferCompleteCallback = null;

		/// <summary>
		/// Fallback progress sink, used by URI2Progressed only when no TransferProgress handler is
		/// attached.
		/// </summary>
		public TransFileProgress TransferProgressCallback = null;

		/// <summary>
		/// Backing delegate of the TransferProgress event; PopupTaskProgress and URI2Progressed
		/// raise it.
		/// </summary>
		EventHandler<TaskEventArgs> TransferProgressEvent = null;

		/// <summary>
		/// Set when Run starts a transfer; URI2Progressed measures elapsed time, speed and time
		/// left from it.
		/// </summary>
		DateTime startTransTime = DateTime.MinValue;

		/// <summary>
		/// 传输任务的参数
		/// </summary>
		FileTransferModels.FileTransferTask taskItem = null;

		/// <summary>
		/// APP 安装成功与否回调的标志
		/// </summary>
		bool isScanCallbackCompleted = true;

		/// <summary>
		/// 安全信息检查标志
		/// </summary>
		bool isCheckSecurityInfo = false;

		/// <summary>
		/// Null until InitConnectMode fetches the shared instance; Run retries the lookup while it
		/// is still null, so a task built before the device connected can still get one.
		/// </summary>
		DALMEVIA.PCSuit.FileProviderParse fileProvider = null;

		/// <summary>
		/// sdcard device
		/// </summary>
		internal LocalDiskConnectionHelper localDiskModel;

		/// <summary>
		/// event when photo transfer to pc
		/// </summary>
		PhoneSystem.SystemAdapter systemNotificationAdapter = null;

		/// <summary>
		/// Each method reads the connection mode from this cache when it runs instead of keeping a
		/// copy, so Run, Stop and the completion callback may each see a different mode.
		/// </summary>
		CacheMultiDeviceStatus multiDeviceStatus = null;
		#endregion Member

		#region Property
		public FileTransferModels.FileTransferTask TaskItem
		{
			get
			{
				return this.taskItem;
			}
		}

		public event EventHandler<TaskEventArgs> TransferProgress
		{
			// Each accessor locks on this instance through MethodImplOptions.Synchronized, so
			// subscribers on different threads update the delegate one at a time.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				TransferProgressEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				TransferProgressEvent -= value;
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Reads the connection mode once through InitConnectMode; if no supported mode is active
		/// yet, the provider stays null until Run asks again.
		/// </summary>
		public FileTransferTask(FileTransferModels.FileTransferTask item)
		{
			this.taskItem = item;

			localDiskModel = new DALMEVIA.PCSuit.Network.ConnectionService.SD.LocalDiskConnectionHelper();

			multiDeviceStatus = CacheMultiDeviceStatus.GetInstance();

			#region 连接模式初始化
			//连接模式初始化
			InitConnectMode();
			#endregion
		}
		#endregion

		#region Call Back
		/// <summary>
		/// Acts only while the flag is false and sets it true first, so any later call does
		/// nothing. It calls Stop before Finished; on the completion path mFinishArgs is already
		/// set, so that Stop does not call back into this handler.
		/// </summary>
		private void SyncCentre_UpdateScanProduceCompleted(object sender, EventArgs e)
		{
			if (!isScanCallbackCompleted)
			{
				isScanCallbackCompleted = true;
				this.Stop();
				base.Finished();
			}
		}
		#endregion

		#region Private Method

		/// <summary>
		/// 连接模式初始化
		/// </summary>
		private void InitConnectMode()
		{
			DeviceConnectionStatus tempConnectMode = this.multiDeviceStatus.GetConnectedStatus();
			// Subscribes only in Phone mode, and only once, because the adapter field guards it.
			if (tempConnectMode == DeviceConnectionStatus.Phone && this.systemNotificationAdapter == null)//连接模式初始化
			{
				systemNotificationAdapter = PhoneSystem.SystemAdapter.GetInstance();
				// Video and image scan completions both reach the same handler; its flag decides
				// whether this task reacts.
				systemNotificationAdapter.VideoFileScanCompleted += SyncCentre_UpdateScanProduceCompleted;
				systemNotificationAdapter.ImageFileScanCompleted += SyncCentre_UpdateScanProduceCompleted;
			}

			if (fileProvider == null)
			{
				// The file provider is fetched for PhoneTesting, WLAN, WLAN_Testing and Phone only;
				// Run calls this again while it is still null.
				if (tempConnectMode == DeviceConnectionStatus.PhoneTesting || tempConnectMode == DeviceConnectionStatus.WLAN || tempConnectMode == DeviceConnectionStatus.WLAN_Testing || tempConnectMode == DeviceConnectionStatus.Phone)
				{
					this.fileProvider = DALMEVIA.PCSuit.FileProviderParse.GetInstance();
				}
			}
		}

		/// <summary>
		/// 应用安全信息检查
		/// </summary>
		private bool CheckAppSecurityInfo()
		{
			// Non-app tasks and app pulls from the phone skip the check and return true.
			bool ret = true;

			if (taskItem.transType == FileTransferModels.FileTransferTask.Type.App)//安装应用检查
			{
				if (taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoPhone || taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoSDCard)
				{
					// The flag makes the "checking" message and the result popup appear only on
					// the first check; a later Run still queries the security info but shows
					// nothing.
					if (!isCheckSecurityInfo)
					{
						PopupTaskProgress(ResourcesApp.App_Security_Checking, null);
					}

					List<AppMarketUpgrade.SecurityInfo> secInfo = null;
					// When this returns false, Run returns at once and calls neither Finished nor
					// Error.
					ret = AppMarketUpgrade.RetrieveAppSecurityInfo(taskItem.apkInfo, ref secInfo);
					if (!isCheckSecurityInfo)
					{
						isCheckSecurityInfo = true;
						PopupTaskProgress(null, secInfo);
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// 传输任务提示
		/// </summary>
		/// <param name="defineMessage"></param>
		/// <param name="secInfo"></param>
		private void PopupTaskProgress(String defineMessage, List<AppMarketUpgrade.SecurityInfo> secInfo)
		{
			// Sends only when the task is shown in the task view and a handler is attached.
			// Progress and byte counts are zero, so the message or security info appears as a
			// state before the transfer starts.
			if ((taskItem.isShowInTaskView) && (TransferProgressEvent != null))
			{
				ProgressEvents.TransferProgressEventArgs args = new ProgressEvents.TransferProgressEventArgs();
				args.taskItem = this.taskItem;
				args.progress = 0.00;
				args.totalBytes = this.taskItem.fileSize;
				args.transferBytes = 0;
				args.speed = 0;
				args.defineMessage = defineMessage;
				args.secInfo = secInfo;
				TransferProgressEvent(this, new TaskEventArgs()
				{
					TaskID = this.TaskID,
					Args = args
				});
			}
		}
		#endregion


		#region Public Method -- from base class

		public override void Run()
		{
			try
			{
				if (fileProvider == null)
				{
					// Retries the provider lookup in case the connection mode changed after
					// construction.
					InitConnectMode();
				}

				if (!CheckAppSecurityInfo())
				{
					return;
				}

				LogEx.TRACE("[Provider]", string.Format("[Transfer Task {0}] Run Task",
				this.TaskID));

				if (taskItem == null)
				{
					base.Finished();
					return;
				}

				startTransTime = DateTime.Now;

				// The remaining branches of Run all depend on this single reading of the mode.
				DeviceConnectionStatus tempConnectMode = this.multiDeviceStatus.GetConnectedStatus();
				if (tempConnectMode == DeviceConnectionStatus.Phone)
				{
					this.mTransStopwatch = new Stopwatch();
					mTransStopwatch.Start();
				}

				if (tempConnectMode == DeviceConnectionStatus.Phone || tempConnectMode == DeviceConnectionStatus.PhoneTesting)
				{

					// 判断API，对SD路径进行修改
					if (AdapterParent.GetApiValue() >= 8 && !TypeConvert.IsM9DeviceConnected())
					{
						if (taskItem.localPath.StartsWith("/sdcard"))
						{
							taskItem.localPath = MNTSDCARDSTRING + taskItem.localPath;
						}
						else if (taskItem.destPath.StartsWith("/sdcard"))
						{
							taskItem.destPath = MNTSDCARDSTRING + taskItem.destPath;
						}
					}


				}

				if (tempConnectMode == DeviceConnectionStatus.Phone) //phone connect
				{
						// In Phone mode both the phone-memory and SD-card modes go through the
						// file provider as a plain push or pull.
						if (taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoPhone ||
							 taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoSDCard) //to phone				
						{
							// Backslashes in the destination become forward slashes before the
							// push, so "DCIM\a.jpg" becomes "DCIM/a.jpg".
							ConvertFullPath(ref taskItem.destPath);
							this.fileProvider.PushFile(taskItem.localPath, taskItem.destPath, (TransFileCallback)SendFileComplete, (TransFileProgress)URI2Progressed, (ErrorCallback)TransferTaskOnError);
						}
						else if (taskItem.transMode == FileTransferModels.FileTransferTask.Mode.GetFromPhone ||
							 taskItem.transMode == FileTransferModels.FileTransferTask.Mode.GetFromSDCard) //from phone
						{
							// For pulls the same conversion is applied to localPath, and the
							// provider gets destPath as the source and localPath as the target.
							ConvertFullPath(ref taskItem.localPath);
							this.fileProvider.PullFile(taskItem.destPath, taskItem.localPath, (TransFileCallback)SendFileComplete, (TransFileProgress)URI2Progressed, (ErrorCallback)TransferTaskOnError);
						}
						else
						{
							// Any other mode throws here; the catch below turns it into an
							// EXCEPTION error.
							throw new Exception(Resources.Error_Input_Para);
						}
				}
				else if (tempConnectMode == DeviceConnectionStatus.PhoneTesting ||
							tempConnectMode == DeviceConnectionStatus.WLAN ||
							tempConnectMode == DeviceConnectionStatus.WLAN_Testing) //other connect
				{
					// In these modes only the phone-memory transfers use the provider; SD-card
					// transfers use the local disk helper, which PhoneTesting refuses.
					if (taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoPhone) //to phone
					{
						ConvertFullPath(ref taskItem.destPath);
						fileProvider.PushFile(taskItem.localPath, taskItem.destPath, (TransFileCallback)SendFileComplete, (TransFileProgress)URI2Progressed, (ErrorCallback)TransferTaskOnError);
					}
					else if (taskItem.transMode == FileTransferModels.FileTransferTask.Mode.GetFromPhone) //from phone
					{
						ConvertFullPath(ref taskItem.localPath);
						fileProvider.PullFile(taskItem.destPath, taskItem.localPath, (TransFileCallback)SendFileComplete, (TransFileProgress)URI2Progressed, (ErrorCallback)TransferTaskOnError);
					}
					else if (taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoSDCard) //to sdcard
					{
						if (tempConnectMode == DeviceConnectionStatus.PhoneTesting)
						{
							// Reuses the provider error path with code -10, so the task errors and
							// statusString becomes "-10".
							TransferTaskOnError(-10);
							return;
						}

						// A copy of destPath is converted, so the task keeps its device-style
						// destination; TransferFile may still rewrite the copy through ref.
						string receivedDestDir = taskItem.destPath;
						if (taskItem.destPath.StartsWith("/sdcard"))
						{
							ConvertSDCardPath(ref receivedDestDir);
						}

						localDiskModel.TransferFile(taskItem.localPath, ref receivedDestDir, (TransFileCallback)SendFileComplete, (TransFileProgress)URI2Progressed, (ErrorCallback)TransferTaskOnError);

					}
					else if (taskItem.transMode == FileTransferModels.FileTransferTask.Mode.GetFromSDCard) //from sdcard
					{
						if (tempConnectMode == DeviceConnectionStatus.PhoneTesting)
						{
							TransferTaskOnError(-10);
							return;
						}

						string updatedOldPath = taskItem.localPath;
						if (taskItem.localPath.StartsWith("/sdcard"))
						{
							ConvertSDCardPath(ref updatedOldPath);
						}

						// Here destPath itself is passed by ref, so TransferFile may change the
						// task's own destination.
						localDiskModel.TransferFile(updatedOldPath, ref taskItem.destPath, (TransFileCallback)SendFileComplete, (TransFileProgress)URI2Progressed, (ErrorCallback)TransferTaskOnError);
					}
				}
				else
				{
					// Any mode other than the four handled above errors the task without setting
					// mErrorArgs here.
					this.Error();
				}
			}
			catch (Exception e)
			{
				DALMEVIA.PCSuit.GlobalException.GetInstance().Handle(e);

				// Exceptions from any step are reported globally and become an EXCEPTION status
				// that carries the message.
				mErrorArgs = new FileTransferEvents.ResourceTaskEventArgs
				{
					statusCode = FileTransferStatusCode.EXCEPTION,
					statusString = e.Message
				};

				base.Error();
			}
		}

		private void ConvertFullPath(ref string oldP)
		{
			// Changes the string only when it contains a backslash; null passes through unchanged.
			if (oldP != null && oldP.Contains("\\"))
			{
				oldP = oldP.Replace("\\", "/");
			}
		}

		/// <summary>
		/// Replaces "/sdcard/" with the attached storage device's name and switches to backslashes.
		/// With device name "E:\", "/sdcard/Music/a.mp3" becomes "E:\Music/a.mp3" and then
		/// "E:\Music\a.mp3". With no device, the name is null and Replace deletes the prefix, which
		/// gives "Music\a.mp3".
		/// </summary>
		private void ConvertSDCardPath(ref string oldP) //如果是需要发送到SDCard or 从 SDcard 拉取 file，需要把路径转换
		{
			if (oldP.StartsWith("/sdcard"))
			{
				String sdcardName = null;

				IDeviceMonitor deviceMonitoer = ConnectionMgr.GetInstance().GetDeviceMonitor();
				StorageDevice storageDevice = deviceMonitoer.ConnectedStorageDevice;
				if (storageDevice != null)
				{
					sdcardName = (storageDevice as GeneralDevice).name;
				}

				oldP = oldP.Replace("/sdcard/", sdcardName);

				oldP = oldP.Replace("/", "\\");
			}
		}

		/// <summary>
		/// Stops the transfer only while the task is RUNNING. It then calls base.Stop, and if no
		/// result has been stored yet it records CANCELED and finishes the task through the scan
		/// handler.
		/// </summary>
		public override void Stop()
		{
			LogEx.TRACE("[Provider]", string.Format("[Transfer Task {0}] Stop Task",
			this.TaskID));
			// 添加try...catch语句，防止异常造成界面卡死
			try
			{
				if (this.taskState == TaskState.RUNNING)
				{
					DeviceConnectionStatus tempConnectMode = this.multiDeviceStatus.GetConnectedStatus();
					// In WLAN modes SD-card transfers run through the local disk helper, so that
					// helper is stopped and Stop returns early, skipping base.Stop and the
					// CANCELED record.
					if (tempConnectMode == DeviceConnectionStatus.WLAN
						|| tempConnectMode == DeviceConnectionStatus.WLAN_Testing)
					{
						if (this.localDiskModel != null)
						{
							if (this.taskItem.transMode == FileTransferModels.FileTransferTask.Mode.GetFromSDCard
								 || this.taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoSDCard)
							{
								this.localDiskModel.StopTransfer();
								return;
							}
						}
					}

					// Push modes stop the push. Pull modes, or a missing task item, stop the pull.
					if (tempConnectMode == DeviceConnectionStatus.Phone || tempConnectMode == DeviceConnectionStatus.PhoneTesting)
					{
						if (this.fileProvider != null)
						{
							if (this.taskItem != null)
							{
								if (this.taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoPhone ||
									 this.taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoSDCard)
								{
									this.fileProvider.StopPushFile();
								}
								else
								{
									this.fileProvider.StopPullFile();
								}
							}
							else
							{
								this.fileProvider.StopPullFile();
							}
						}
					}

					// Phone-memory transfers over WLAN run through the provider, so they are
					// stopped here.
					if (tempConnectMode == DeviceConnectionStatus.WLAN)
					{
						if (this.taskItem != null)
						{
							if (this.taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoPhone && this.fileProvider != null)
							{
								this.fileProvider.StopPushFile();
							}
							else if (this.taskItem.transMode == FileTransferModels.FileTransferTask.Mode.GetFromPhone && this.fileProvider != null)
							{
								this.fileProvider.StopPullFile();
							}
						}
					}
				}

				base.Stop();

				// mFinishArgs is still null only when no completion has arrived. Clearing the flag
				// lets the handler call below finish the task, and its own call to Stop then sees
				// mFinishArgs set and does not loop.
				if (mFinishArgs == null)
				{
					this.mFinishArgs = new FileTransferEvents.ResourceTaskEventArgs()
					{
						statusCode = FileTransferStatusCode.CANCELED,
						statusString = null
					};

					isScanCallbackCompleted = false;
					this.SyncCentre_UpdateScanProduceCompleted(this, new StatusEvents.TaskStatusEventArgs() { statusCode = FileTransferStatusCode.CANCELED, statusString = null });
				}
			}
			catch (Exception e)
			{
				DALMEVIA.PCSuit.GlobalException.GetInstance().Handle(e);
			}
		}

		/// <summary>
		/// The provider or the local disk helper calls this when a transfer ends. statusCode
		/// decides whether the task finishes, waits for a media scan, or errors.
		/// </summary>
		private void SendFileComplete(string oldPath, string newPath, FileTransferStatusCode statusCode) //传输完成的回调
		{
			DALMEVIA.PCSuit.View.ViewUtils.UpdateSdCardInfo();
			LogEx.TRACE("[Provider]", string.Format("[Transfer Task {0}] Finish Task",
			this.TaskID));

			try
			{
				// Timing is logged only after a full success in Phone mode, using the stopwatch
				// started in Run.
				if (statusCode == FileTransferStatusCode.ALLSucceeded && this.multiDeviceStatus.GetConnectedStatus() == DeviceConnectionStatus.Phone)
				{
					this.mPerformanceLog = new ContentPerformanceLog(mTransStopwatch);

					bool isFileType = false;

					switch (this.taskItem.transType)
					{
						case FileTransferModels.FileTransferTask.Type.Photo:
							mPerformanceLog.type = OpreationType.PHOTO;
							isFileType = true;
							break;
						case FileTransferModels.FileTransferTask.Type.App:
							mPerformanceLog.type = OpreationType.APP;
							isFileType = true;
							break;
						case FileTransferModels.FileTransferTask.Type.EBook:
							mPerformanceLog.type = OpreationType.EBOOK;
							isFileType = true;
							break;
						case FileTransferModels.FileTransferTask.Type.Music:
							mPerformanceLog.type = OpreationType.MUSIC;
							isFileType = true;
							break;
						case FileTransferModels.FileTransferTask.Type.Video:
							mPerformanceLog.type = OpreationType.AUDIO;
							isFileType = true;
							break;
					}

					if (isFileType)
					{
						mPerformanceLog.count = 1;
						mPerformanceLog.datasize = this.taskItem.fileSize;

						// Entries whose device is "other" are not added to the user action log.
						if (mPerformanceLog.device != "other")
						{
							DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(
								new LogDataItem(mPerformanceLog.GetClassName(), JsonConvert.SerializeObject(mPerformanceLog)));
						}
					}
				}

				// The stopwatch is null outside Phone mode, hence the null check.
				if (mTransStopwatch != null && mTransStopwatch.IsRunning)
				{
					mTransStopwatch.Stop();
				}

				// After a successful send, clearing the flag lets exactly one later call of the
				// scan-completed handler, whether from a media scan event or a direct call below,
				// stop and finish the task. A failed send keeps it set, so another task's scan
				// event cannot finish it after its error.
				isScanCallbackCompleted = statusCode != FileTransferStatusCode.ALLSucceeded && statusCode != FileTransferStatusCode.PartSucceeded;

				// USERCANCELED is only a starting value; the next step overwrites it with the real
				// statusCode.
				var tmpArgs = new FileTransferEvents.ResourceTaskEventArgs()
				{
					taskItem = this.taskItem,
					statusCode = FileTransferStatusCode.USERCANCELED,
					statusString = null
				};

				try
				{
					tmpArgs.statusCode = statusCode;

					if (statusCode == FileTransferStatusCode.ReceiveUnauthorizedException)
					{
						tmpArgs.statusString = Resources.Failed_UnauthorizedException;
					}

					// if to sdcard, the newpath is changed, so the taskItem.destPath must be updated.
					if (tmpArgs.taskItem != null)
					{
						if (tmpArgs.taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoSDCard)
						{
							if (tmpArgs.taskItem.destPath != null && newPath != null)
							{
								string fileName = null;
								// Example: newPath "/mnt/sdcard/Music/a.mp3" gives "a.mp3", and
								// destPath "/sdcard/Music/old.mp3" becomes "/sdcard/Music/a.mp3".
								// A destPath with no "/" makes Substring throw, which the inner
								// catch reports before the task continues.
								if (newPath.StartsWith(MNTSDCARDSTRING) || newPath.StartsWith("/sdcard"))
								{
									fileName = newPath.Substring(newPath.LastIndexOf("/") + 1);
								}
								else
								{
									fileName = newPath.Substring(newPath.LastIndexOf("\\") + 1);
								}

								taskItem.destPath = taskItem.destPath.Substring(0, taskItem.destPath.LastIndexOf("/")) + "/" + fileName;
							}
						}
					}

				}
				catch (Exception e)
				{
					DALMEVIA.PCSuit.GlobalException.GetInstance().Handle(e);
				}


				// Stored before branching, so both the finish path and the error paths below see
				// the final status.
				mFinishArgs = tmpArgs;

				// A successful video upload in Phone mode, with the adapter present, asks the
				// phone to scan the new file, and the task finishes only when the scan event
				// arrives. Every other successful case finishes at once through the handler.
				if (this.taskItem.transType == FileTransferModels.FileTransferTask.Type.Video) //视频传输更新界面
				{
					if (statusCode == FileTransferStatusCode.ALLSucceeded || statusCode == FileTransferStatusCode.PartSucceeded)
					{
						DeviceConnectionStatus tempConnectMode = this.multiDeviceStatus.GetConnectedStatus();
						if (taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoPhone ||
							taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoSDCard)//上传时刷新手机端媒体库
						{
							if (this.systemNotificationAdapter != null && tempConnectMode == DeviceConnectionStatus.Phone)
							{
								this.systemNotificationAdapter.ScanSdCardFiles(newPath, FileTransferModels.FileTransferTask.Type.Video);
							}
							else // 连接模式
							{
								SyncCentre_UpdateScanProduceCompleted(this, new StatusEvents.TaskStatusEventArgs() { statusCode = statusCode, statusString = null });
							}
						}
						else
						{
							SyncCentre_UpdateScanProduceCompleted(this, new StatusEvents.TaskStatusEventArgs() { statusCode = statusCode, statusString = null });
						}
					}
					else
					{
						// A failed video records its status with no message and errors the task.
						mErrorArgs = new FileTransferEvents.ResourceTaskEventArgs()
						{
							statusCode = statusCode,
							statusString = null
						};
						base.Error();
					}
				}
				else if (this.taskItem.transType == FileTransferModels.FileTransferTask.Type.Photo) //图片传输更新界面
				{
					// Follows the video branch but passes image status arguments, which the
					// handler does not read.
					if (statusCode == FileTransferStatusCode.ALLSucceeded || statusCode == FileTransferStatusCode.PartSucceeded)
					{
						DeviceConnectionStatus tempConnectMode = this.multiDeviceStatus.GetConnectedStatus();

						//update slide
						if (taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoPhone ||
							taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoSDCard)//上传时刷新手机端媒体库
						{
							if (this.systemNotificationAdapter != null && tempConnectMode == DeviceConnectionStatus.Phone)
							{
								this.systemNotificationAdapter.ScanSdCardFiles(newPath, FileTransferModels.FileTransferTask.Type.Photo);
							}
							else // 连接模式
							{
								SyncCentre_UpdateScanProduceCompleted(this, new PhoneImageStatusEventArgs() { statusCode = statusCode, statusString = null });
							}
						}
						else
						{
							SyncCentre_UpdateScanProduceCompleted(this, new PhoneImageStatusEventArgs() { statusCode = statusCode, statusString = null });
						}
					}
					else
					{
						mErrorArgs = new FileTransferEvents.ResourceTaskEventArgs()
						{
							statusCode = statusCode,
							statusString = null
						};
						base.Error();
					}
				}
				else if (this.taskItem.transType == FileTransferModels.FileTransferTask.Type.Music
					|| this.taskItem.transType == FileTransferModels.FileTransferTask.Type.App
					|| this.taskItem.transType == FileTransferModels.FileTransferTask.Type.EBook)
				{
					if (statusCode == FileTransferStatusCode.ALLSucceeded
						|| statusCode == FileTransferStatusCode.PartSucceeded)//失败时，统一在TransferTaskOnError中处理
					{//更新view
						SyncCentre_UpdateScanProduceCompleted(this, null);
					}
					else
					{
						// For these types the error arguments are the whole finish arguments,
						// including the task item and any unauthorized message.
						mErrorArgs = mFinishArgs;
						base.Error();
					}

					// The completion callback runs for Music, App and EBook tasks whether they
					// succeed or fail.
					if (this.TransferCompleteCallback != null)
					{
						TransferCompleteCallback.Invoke(oldPath, newPath, statusCode);
					}
				}
				else
				{
					// Any other type, such as NotSet, lands here after its timing was logged. The
					// catch below then reports it as EXCEPTION.
					throw new NotSupportedException();
				}
			}
			catch (Exception e)
			{
				mErrorArgs = new FileTransferEvents.ResourceTaskEventArgs()
				{
					statusCode = FileTransferStatusCode.EXCEPTION,
					statusString = e.Message
				};
				base.Error();
			}
		}

		/// <summary>
		/// Turns a percentage into bytes, speed and time left. With fileSize 1000, progress 25 and
		/// 2 s elapsed: transferBytes is 250, speed is 125 B/s, and leftTime is 1000/125 − 2 = 6 s.
		/// At 0 % the speed is 0, so leftTime is skipped.
		/// </summary>
		private void URI2Progressed(string fromPath, string toPath, int progressVal)  // PercentPerfile in Threadmanager delcare
		{
			try
			{

				// 修改添加try语句， 防止界面卡死
				if (TransferProgressEvent != null)
				{
					ProgressEvents.TransferProgressEventArgs args = new ProgressEvents.TransferProgressEventArgs();
					args.taskItem = this.taskItem;
					args.progress = progressVal;
					args.totalBytes = this.taskItem.fileSize;
					args.usedTime = DateTime.Now - this.startTransTime;
					args.transferBytes = (long)(args.totalBytes * args.progress) / 100;
					args.speed = ((double)args.transferBytes) / args.usedTime.TotalSeconds;
					if (progressVal > 0)
						args.leftTime = TimeSpan.FromSeconds((long)(args.totalBytes / args.speed) - args.usedTime.TotalSeconds);

					TransferProgressEvent(this, new TaskEventArgs()
					{
						TaskID = this.TaskID,
						Args = args
					});
				}
				else if (TransferProgressCallback != null)
				{
					// Used only when no TransferProgress handler exists; it receives the raw
					// percentage.
					TransferProgressCallback.Invoke(fromPath, toPath, progressVal);
				}
			}
			catch (Exception e)
			{
				DALMEVIA.PCSuit.GlobalException.GetInstance().Handle(e);
			}
		}

		private void TransferTaskOnError(int errorCode)
		{
			// Codes 3 and 4 are reported as a lost connection; every other code is reported as a
			// network error that carries the number.
			LogEx.TRACE("[Provider]", string.Format("[Transfer Task {0}] Error Task (ErrorCode {1})",
			this.TaskID, errorCode));

			if (errorCode == 4 || errorCode == 3)
			{
				DALMEVIA.PCSuit.GlobalException.GetInstance().Handle(new ConnectionLostException());
			}
			else
			{
				LogEx.ERROR("[Provider]", "Exception catch from OnError in Contacts Update Adapter");
				DALMEVIA.PCSuit.GlobalException.GetInstance().Handle(new Exception(Resources.Error_Network + " : " + errorCode.ToString()));
			}

			FileTransferEvents.ResourceTaskEventArgs args = new FileTransferEvents.ResourceTaskEventArgs()
			{
				taskItem = this.taskItem,
				statusCode = FileTransferStatusCode.FAILED,
				statusString = errorCode.ToString()
			};

			try
			{
				// The raw code is cast into the status enum, so -10 from Run becomes status -10,
				// while its text stays in statusString.
				args.statusCode = (FileTransferStatusCode)errorCode;
			}
			catch (Exception) { }

			mErrorArgs = args;

			// The completion callback receives EXCEPTION only when base.Error returns false.
			bool hasAleadyError = base.Error();


			if (!hasAleadyError && this.TransferCompleteCallback != null)
				TransferCompleteCallback.Invoke(null, null, FileTransferStatusCode.EXCEPTION);
		}

		public override void Dispose()
		{
		}
		#endregion

	}
}
