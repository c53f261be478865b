/*
 * Runs one APK install on the connected Android device as a task. Run first looks up the package's
 * security info and reports it, then checks the connection, starts a background thread that
 * estimates progress from the file size, and either uninstalls a conflicting package or starts the
 * install. StartInstall copies the APK to a temp file and hands it to the device manager with
 * AppInstallProgressed as callback, which ends the task as finished, canceled or failed. An
 * install time-out falls back to pushing the APK to the device's download folder through a
 * file-transfer task and installing it from there. The flag isCalcluateProgressFinished is shared
 * with the progress thread and ends it, and static fields cache the device's install location
 * across tasks.
 */
using AppInstallErrorEvents;
using AppInstallEvents;
using AppInstallFinishEvents;
using AppInstallItems;
using CoreUtils.Common;
using CoreUtils.Properties;
using CoreUtils.TaskMgr;
using PhoneSystem;
using TaskManagement;
using Newtonsoft.Json;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit.CloudServer;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action.Performance;
using ProgressEvents;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Properties;
using LogEx = CoreUtils.Common.LogEx;
using TypeConvert = CoreUtils.Common.TypeConvert;

namespace ApkTaskLib
{
	internal class AppInstallTask : Task
	{
		private const string GETAPPINSTALLEDLOCATION = " shell pm getInstallLocation";

		private const string SETAPPINSTALLEDLOCATION = " shell pm setInstallLocation ";

		/// <summary>
		/// Fixed name appended to the external temp path; each install overwrites the same copy
		/// because File.Copy is called with overwrite set.
		/// </summary>
		private const string TEMPAPKFILENAME = "Temp_APK_Name.apk";

		/// <summary>
		/// Built only after a successful install, from mAppStopwatch and the item's size.
		/// </summary>
		private ContentPerformanceLog mPerformanceLog;

		/// <summary>
		/// Started in Run once the device is connected and stopped after AppInstallProgressed has
		/// handled the result.
		/// </summary>
		private Stopwatch mAppStopwatch;

		private EventHandler<TaskEventArgs> InstallProgressEvent;

		/// <summary>
		/// Install location the device reported on first query, one of "0", "1" or "2"; null until
		/// GetDefaultInstallLocation runs or after ResetInstallLocationCache.
		/// </summary>
		private static string mDefaultStartupLocation;

		/// <summary>
		/// Last location known to be set on the device; SetCurrentInstallLocation compares against
		/// it to skip redundant pm calls.
		/// </summary>
		private static string mCurrentInstallLocation;

		/// <summary>
		/// Device-manager error from the last failed attempt; kept across runs so a later Run that
		/// sees a certificate mismatch uninstalls the old package first.
		/// </summary>
		private string mRunErrorMessage;

		public TaskItem taskItem;

		private IDeviceMgr adbService;

		private string appTempPath;

		/// <summary>
		/// Written by the install callback, the uninstall callback and Stop, and polled by the
		/// CalculateProgress thread, whose loop ends once it is true.
		/// </summary>
		private bool isCalcluateProgressFinished;

		/// <summary>
		/// Set after the first security lookup so later Run calls on the same task skip it.
		/// </summary>
		private bool isCheckSecurityInfo;

		/// <summary>
		/// MinValue until StartInstall sets it after copying the APK; every usedTime in the
		/// progress events is measured from it.
		/// </summary>
		private DateTime startTime;

		public event EventHandler<TaskEventArgs> InstallProgress
		{
			add
			{
				this.InstallProgressEvent += value;
			}
			remove
			{
				this.InstallProgressEvent -= value;
			}
		}

		/// <summary>
		/// The device manager and temp path are fetched once here, so the task keeps using those
		/// obtained at construction.
		/// </summary>
		public AppInstallTask(TaskItem item)
		{
			startTime = DateTime.MinValue;
			taskItem = item;
			adbService = ConnectionMgr.GetInstance().GetDeviceMgr();
			appTempPath = Config.GetExternalTempPath();
		}

		/// <summary>
		/// Returns the cached value if present. API levels 1 to 7 get "0" without asking the
		/// device; otherwise the output of pm getInstallLocation is matched on its first character,
		/// so output starting with "2" gives "2", and anything else, including null output or an
		/// exception, gives "0".
		/// </summary>
		internal static string GetDefaultInstallLocation()
		{
			if (mDefaultStartupLocation != null)
			{
				return mDefaultStartupLocation;
			}
			if (AdapterParent.GetApiValue() > 0 && AdapterParent.GetApiValue() < 8)
			{
				mDefaultStartupLocation = "0";
			}
			else
			{
				try
				{
					IDeviceMgr adbservice = ConnectionMgr.GetInstance().GetDeviceMgr();
					string retString = adbservice.Execute(" shell pm getInstallLocation");
					if (retString != null && retString.StartsWith("1"))
					{
						mDefaultStartupLocation = "1";
					}
					else if (retString != null && retString.StartsWith("2"))
					{
						mDefaultStartupLocation = "2";
					}
					else
					{
						mDefaultStartupLocation = "0";
					}
				}
				catch (Exception ex)
				{
					mDefaultStartupLocation = "0";
				}
			}
			// Seeds the current location with the device's value; while it stays null
			// SetCurrentInstallLocation sends nothing.
			mCurrentInstallLocation = mDefaultStartupLocation;
			return mDefaultStartupLocation;
		}

		/// <summary>
		/// A null location falls back to the cached default, and values other than "0", "1" and "2"
		/// are ignored. The pm command is sent only when the current location is known and does not
		/// start with the new one, and a failed call leaves the cache unchanged.
		/// </summary>
		internal static void SetCurrentInstallLocation(string location)
		{
			if (location == null)
			{
				location = mDefaultStartupLocation;
			}
			if (location == "0" || location == "1" || location == "2")
			{
				try
				{
					if (mCurrentInstallLocation != null && !mCurrentInstallLocation.StartsWith(location))
					{
						ConnectionMgr.GetInstance().GetDeviceMgr().Execute(" shell pm setInstallLocation " + location);
						mCurrentInstallLocation = location;
					}
				}
				catch (Exception ex)
				{
				}
			}
		}

		/// <summary>
		/// Clearing both makes the next GetDefaultInstallLocation query the device again.
		/// </summary>
		internal static void ResetInstallLocationCache()
		{
			mDefaultStartupLocation = null;
			mCurrentInstallLocation = null;
		}

		/// <summary>
		/// Sends a progress event at 0 percent carrying either a status tip or the security
		/// results; Run calls it once with only the tip before the lookup and once with only the
		/// list after it.
		/// </summary>
		private void ReportSecurityCheck(string tip, List<AppMarketUpgrade.SecurityInfo> secInfo)
		{
			InstallProgressArgs progressArgs = new InstallProgressArgs
			{
				progress = 0.0,
				usedTime = TimeSpan.FromSeconds((DateTime.Now - startTime).TotalSeconds),
				speed = 0.0,
				taskItem = taskItem,
				defineMessage = tip,
				secInfo = secInfo
			};
			if (this.InstallProgressEvent != null)
			{
				this.InstallProgressEvent(this, new TaskEventArgs
				{
					TaskID = base.TaskID,
					Args = progressArgs
				});
			}
		}

		public override void Run()
		{
			LogEx.TRACE("[APP]", "AppInstallTask Run.... id = " + base.TaskID);
			bool result = true;
			string errMsg = null;
			try
			{
				// The security lookup blocks until done; a failed lookup ends the task through
				// Error.
				if (!isCheckSecurityInfo)
				{
					ReportSecurityCheck(ResourcesApp.App_Security_Checking, null);
					List<AppMarketUpgrade.SecurityInfo> secInfo = null;
					bool isOk = AppMarketUpgrade.RetrieveAppSecurityInfo(taskItem.apkInfo, ref secInfo);
					if (!isCheckSecurityInfo)
					{
						isCheckSecurityInfo = true;
						ReportSecurityCheck(null, secInfo);
					}
					if (!isOk)
					{
						Error();
						return;
					}
				}
				// Cleared so the progress thread started below runs until this attempt produces a
				// result.
				isCalcluateProgressFinished = false;
				DeviceConnectionStatus deviceConnectStatus = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
				LogEx.TRACE("[APP]", "AppInstallTask Run.... Status = " + deviceConnectStatus.ToString());
				// Only these three statuses count as connected; any other ends the task with the
				// wait-for-device message.
				if (deviceConnectStatus == DeviceConnectionStatus.CONNECTED_SDCARD_MOUNTED || deviceConnectStatus == DeviceConnectionStatus.CONNECTED || deviceConnectStatus == DeviceConnectionStatus.CONNECTED_PURE_PHONE)
				{
					mAppStopwatch = new Stopwatch();
					mAppStopwatch.Start();
					// The progress thread only starts when a size string is known; of the array it
					// receives, CalculateProgress reads only the size at index 1.
					if (taskItem.itemSize != null)
					{
						ThreadPool.QueueUserWorkItem(CalculateProgress, new string[4]
						{
							taskItem.itemName,
							taskItem.itemSize,
							taskItem.apkType.ToString(),
							base.TaskID.ToString()
						});
					}
					if (!taskItem.isSysApp)
					{
						// A non-system app is uninstalled first when the previous attempt failed
						// with inconsistent certificates or its signature is flagged as not
						// matching; the package name comes from the APK manifest, and the
						// uninstall is skipped if that cannot be read.
						if (mRunErrorMessage == ResourcesCoreUtils.INSTALL_PARSE_FAILED_INCONSISTENT_CERTIFICATES || !taskItem.isSignatureMatch)
						{
							string packageName;
							string manifestVer;
							string buildVer;
							bool getInfo = ApkHelper.GetApkManifestInfo(taskItem.path, out packageName, out manifestVer, out buildVer);
							if (getInfo)
							{
								adbService.UnInstall(packageName);
							}
						}
						StartInstall();
					}
					else if (!taskItem.isSignatureMatch)
					{
						// A system app with a mismatched signature is removed through
						// SystemAdapter, and the install continues in UninstallSysAppCallBack.
						Dictionary<string, string> packages = new Dictionary<string, string>();
						packages.Add(taskItem.reInstallPackageName, taskItem.reInstallPackageSourcePath);
						SystemAdapter.GetInstance().UninstallSystemApks(packages, UninstallSysAppCallBack);
					}
					else
					{
						StartInstall();
					}
				}
				else
				{
					result = false;
					errMsg = DALMEVIA.PCSuit.Properties.Resources.Task_Wait_Device;
				}
			}
			catch (Exception e)
			{
				result = false;
				errMsg = e.Message;
				LogEx.TRACE("[APP]", e.Message + e.StackTrace);
			}
			if (!result)
			{
				mErrorArgs = new InstallErrorArgs
				{
					errorMessage = errMsg,
					taskItem = taskItem
				};
				Error();
			}
		}

		/// <summary>
		/// Installs only when the uninstall had permission and reports the package as removed.
		/// Otherwise it stops the progress thread and waits 300 ms, one tick of its loop, so the
		/// thread can exit before Error is raised. A null info is ignored.
		/// </summary>
		private void UninstallSysAppCallBack(UninstallSysAppInfo uninstallInfo)
		{
			if (uninstallInfo != null)
			{
				if (uninstallInfo.hasPermission && uninstallInfo.appUninstallStateList != null && uninstallInfo.appUninstallStateList.ContainsKey(taskItem.reInstallPackageName) && uninstallInfo.appUninstallStateList[taskItem.reInstallPackageName])
				{
					StartInstall();
					return;
				}
				isCalcluateProgressFinished = true;
				Thread.Sleep(300);
				LogEx.TRACE("[APP]", "UninstallSysAppCallback failed...");
				mErrorArgs = new InstallErrorArgs
				{
					errorMessage = ResourcesApp.App_Sys_Uninstall_Failed,
					taskItem = taskItem
				};
				Error();
			}
		}

		/// <summary>
		/// The APK is copied first to the fixed temp name and, if that fails, to a new system temp
		/// file. The connection is checked again because this also runs from the uninstall callback
		/// after a delay.
		/// </summary>
		private void StartInstall()
		{
			bool installTask = false;
			string installFailedReason = null;
			try
			{
				string tempName = appTempPath + "Temp_APK_Name.apk";
				try
				{
					File.Copy(taskItem.path, tempName, true);
				}
				catch (Exception e)
				{
					tempName = Path.GetTempFileName();
					File.Copy(taskItem.path, tempName, true);
				}
				startTime = DateTime.Now;
				DeviceConnectionStatus deviceConnectStatus = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
				LogEx.TRACE("[APP]", "AppInstallTask Run.... Status = " + deviceConnectStatus.ToString());
				if (deviceConnectStatus == DeviceConnectionStatus.CONNECTED_SDCARD_MOUNTED || deviceConnectStatus == DeviceConnectionStatus.CONNECTED || deviceConnectStatus == DeviceConnectionStatus.CONNECTED_PURE_PHONE)
				{
					string installLocation = UserSettings.GetKeyValue(UserSettings.Type.App_DefaultInstalledLocation);
					// An SD-card choice ("2" in the trace) becomes "0" when the API level is below
					// 8 or the card is mounted on the PC or the device is a pure phone.
					if ((AdapterParent.GetApiValue() < 8 || deviceConnectStatus == DeviceConnectionStatus.CONNECTED_SDCARD_MOUNTED || deviceConnectStatus == DeviceConnectionStatus.CONNECTED_PURE_PHONE) && installLocation == "2")
					{
						LogEx.TRACE("[APP]", "settings to SDCard, but sd is mounted to PC or purephone");
						installLocation = "0";
					}
					// Location "2" is passed to BeginInstall as the external flag and leaves the
					// device's location setting alone; other values are applied with pm first and
					// installed with the flag off.
					if (installLocation == "2")
					{
						installTask = adbService.BeginInstall(tempName, taskItem.isReinstall, true, AppInstallProgressed);
					}
					else
					{
						SetCurrentInstallLocation(installLocation);
						installTask = adbService.BeginInstall(tempName, taskItem.isReinstall, false, AppInstallProgressed);
					}
					if (!installTask)
					{
						installFailedReason = ResourcesApp.App_Start_Install_Failed;
					}
				}
				else
				{
					installTask = false;
					installFailedReason = DALMEVIA.PCSuit.Properties.Resources.Task_Wait_Device;
				}
			}
			catch (Exception e)
			{
				installTask = false;
				installFailedReason = e.Message;
				LogEx.TRACE("[APP]", e.Message + e.StackTrace);
			}
			if (!installTask)
			{
				mErrorArgs = new InstallErrorArgs
				{
					errorMessage = installFailedReason,
					taskItem = taskItem
				};
				Error();
			}
		}

		/// <summary>
		/// Stops the progress thread and waits one 300 ms tick so its last event does not follow
		/// the result. Success logs performance data, sends a 100 percent event and finishes; a
		/// cancel finishes with isCanceled; other failures raise Error, except a time-out, which
		/// retries through a file transfer.
		/// </summary>
		private void AppInstallProgressed(object sender, InstallResult e)
		{
			isCalcluateProgressFinished = true;
			Thread.Sleep(300);
			if (e != null && e.State == INSTALL_STATE.SUCCESS)
			{
				mPerformanceLog = new ContentPerformanceLog(mAppStopwatch);
				mPerformanceLog.type = OpreationType.APP_INSTALL;
				mPerformanceLog.count = 1;
				// Zero when no size string was given.
				mPerformanceLog.datasize = ((taskItem.itemSize != null) ? TypeConvert.GetBytesSizefromSizeString(taskItem.itemSize) : 0);
				// Performance entries are not logged for a device reported as "other".
				if (mPerformanceLog.device != "other")
				{
					UserActionLog.GetInstance().AddLog(new LogDataItem(mPerformanceLog.GetClassName(), JsonConvert.SerializeObject(mPerformanceLog)), false, UserActionLog.LogType.ActionLogType.TRANSFER);
				}
				InstallProgressArgs progressArgs = new InstallProgressArgs
				{
					progress = 100.0,
					usedTime = TimeSpan.FromSeconds((DateTime.Now - startTime).TotalSeconds),
					speed = 5E-324,
					taskItem = taskItem
				};
				if (this.InstallProgressEvent != null)
				{
					this.InstallProgressEvent(this, new TaskEventArgs
					{
						TaskID = base.TaskID,
						Args = progressArgs
					});
				}
				mFinishArgs = new InstallFinishedArgs
				{
					taskItem = taskItem
				};
				Finished();
			}
			else if (e.State != INSTALL_STATE.CANCEL)
			{
				LogEx.TRACE("[APP]", "AppInstallUninstallSuccess:" + adbService.GetError() + "; id = " + taskItem.itemName);
				mRunErrorMessage = adbService.GetError();
				// A certificate mismatch on a system app is reported with the system-app upgrade
				// message instead.
				if (mRunErrorMessage == ResourcesCoreUtils.INSTALL_PARSE_FAILED_INCONSISTENT_CERTIFICATES && taskItem.isSysApp)
				{
					mRunErrorMessage = ResourcesApp.App_UpgradeSysApp_Failed;
				}
				if (mRunErrorMessage == ResourcesCoreUtils.INSTALL_FAILED_TIME_OUT)
				{
					FileTransfer.FileTransferTask task = new FileTransfer.FileTransferTask(new FileTransferModels.FileTransferTask()
					{
						destPath = GetTargetPath(taskItem.itemName),
						fileName = taskItem.itemName,
						fileSize = TypeConvert.GetBytesSizefromSizeString(taskItem.itemSize),
						localPath = taskItem.path,
						transMode = FileTransferModels.FileTransferTask.Mode.SendtoSDCard,
						transType = FileTransferModels.FileTransferTask.Type.App
					});
					task.TransferProgress += TransferTask_TransferProgressEvent;
					task.TaskFinishedEvent += TransferTask_TransferSuccessEvent;
					task.TaskErrorEvent += TransferTask_TransferErrorEvent;
					// AddTask returning -1 means the transfer task was not queued, so the time-out
					// error is reported as it is.
					if (AutoStartTaskManager.GetInstance().AddTask(task, true) == -1)
					{
						mErrorArgs = new InstallErrorArgs
						{
							errorMessage = mRunErrorMessage,
							taskItem = taskItem
						};
						Error();
					}
				}
				else
				{
					mErrorArgs = new InstallErrorArgs
					{
						errorMessage = mRunErrorMessage,
						taskItem = taskItem
					};
					Error();
				}
			}
			else
			{
				mFinishArgs = new InstallFinishedArgs
				{
					taskItem = taskItem,
					isCanceled = true
				};
				Finished();
			}
			// Runs after every outcome, including the cancel path.
			if (mAppStopwatch != null && mAppStopwatch.IsRunning)
			{
				mAppStopwatch.Stop();
			}
		}

		/// <summary>
		/// The name comes from taskItem.itemName; for itemName "Foo" on API 10 with no M9 device
		/// this gives "/mnt/sdcard/download/Foo.apk".
		/// </summary>
		private string GetTargetPath(string name)
		{
			string destPath = "/sdcard/download/";
			if (AdapterParent.GetApiValue() >= 8 && !TypeConvert.IsM9DeviceConnected())
			{
				destPath = "/mnt" + destPath;
			}
			return destPath + taskItem.itemName + ".apk";
		}

		private void TransferTask_TransferErrorEvent(object sender, TaskEventArgs e)
		{
			FileTransferEvents.ResourceTaskEventArgs argsArray = (FileTransferEvents.ResourceTaskEventArgs)e.Args;
			string errorMsg = ResourcesApp.App_WifiTransfer_Failed;
			// Status code -10 on a transfer with an item selects the no-SD-card message; other
			// failures use the generic transfer message.
			if (argsArray != null && argsArray.taskItem != null && (int)argsArray.statusCode == -10)
			{
				errorMsg = ResourcesApp.App_WifiTransfer_Failed_NoSdCard;
			}
			mErrorArgs = new InstallErrorArgs
			{
				errorMessage = errorMsg,
				taskItem = taskItem
			};
			Error();
		}

		private void TransferTask_TransferSuccessEvent(object sender, TaskEventArgs e)
		{
			// The transfer only puts the APK on the device; success here means SystemAdapter
			// installed it from that path, and the finish is flagged as a time-out retry.
			if (SystemAdapter.GetInstance().InstallApk(GetTargetPath(taskItem.itemName)))
			{
				mFinishArgs = new InstallFinishedArgs
				{
					taskItem = taskItem,
					isTimeOutRetry = true
				};
				Finished();
			}
			else
			{
				mErrorArgs = new InstallErrorArgs
				{
					errorMessage = ResourcesApp.App_WifiTransfer_Failed,
					taskItem = taskItem
				};
				Error();
			}
		}

		private void TransferTask_TransferProgressEvent(object sender, TaskEventArgs e)
		{
			// 0.5 is sent when the event has no args; otherwise progress is rounded to a whole
			// percent with Math.Round's default half-to-even rule, so 42.6 gives 43 and 42.5 gives
			// 42.
			double rightProgress = 0.5;
			if (e != null && e.Args != null)
			{
				TransferProgressEventArgs progressArgs = (TransferProgressEventArgs)e.Args;
				rightProgress = Math.Round(progressArgs.progress, 0);
			}
			InstallProgressArgs installArgs = new InstallProgressArgs
			{
				progress = rightProgress,
				usedTime = TimeSpan.FromSeconds((DateTime.Now - startTime).TotalSeconds),
				speed = 5E-324,
				taskItem = taskItem
			};
			if (this.InstallProgressEvent != null)
			{
				this.InstallProgressEvent(this, new TaskEventArgs
				{
					TaskID = base.TaskID,
					Args = installArgs
				});
			}
		}

		/// <summary>
		/// Estimates install progress every 300 ms while the device stays connected and no result
		/// has arrived. A zero size sends nothing. If the loop stops because the device
		/// disconnected, the install is ended and the task fails as paused; exceptions raise Error
		/// with no new args.
		/// </summary>
		private void CalculateProgress(object state)
		{
			try
			{
				string[] strs = (string[])state;
				long itemSize = TypeConvert.GetBytesSizefromSizeString(strs[1]);
				InstallProgressArgs progressArgs = null;
				if (itemSize == 0L)
				{
					return;
				}
				int times = 1;
				float rate = 0f;
				for (DeviceConnectionStatus deviceConnectStatus = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus(); !isCalcluateProgressFinished && (deviceConnectStatus == DeviceConnectionStatus.CONNECTED || deviceConnectStatus == DeviceConnectionStatus.CONNECTED_SDCARD_MOUNTED || deviceConnectStatus == DeviceConnectionStatus.CONNECTED_PURE_PHONE); deviceConnectStatus = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus())
				{
					// For 12,000,000 bytes ticks 8 and 9 give 80 and 90; being above 80, later
					// ticks add 1 once (91), then 0.5 until above 95, then 0.1 until the 99 cap.
					if (rate > 99f)
					{
						rate = 99f;
					}
					else if (rate > 95f)
					{
						rate += 0.1f;
					}
					else if (rate > 90f)
					{
						rate += 0.5f;
					}
					else if (rate > 80f)
					{
						rate += 1f;
					}
					else
					{
						// Linear phase: for 12,000,000 bytes, tick 5 gives 5 * 1,200,000 * 100 /
						// 12,000,000 = 50.
						rate = times++ * 1200000f * 100 / itemSize;
					}
					// Caps the linear phase too: 1,000,000 bytes gives 120 on the first tick,
					// which becomes 99.
					if (rate > 99f)
					{
						rate = 99f;
					}
					LogEx.TRACE("[APP]", "rate = " + rate.ToString("0.00"));
					progressArgs = new InstallProgressArgs
					{
						progress = rate,
						usedTime = TimeSpan.FromSeconds((DateTime.Now - startTime).TotalSeconds),
						speed = 5E-324,
						taskItem = taskItem
					};
					if (this.InstallProgressEvent != null)
					{
						this.InstallProgressEvent(this, new TaskEventArgs
						{
							TaskID = base.TaskID,
							Args = progressArgs
						});
					}
					Thread.Sleep(300);
				}
				// Reaching here with the flag still false means the loop stopped because the
				// device was no longer connected.
				if (!isCalcluateProgressFinished)
				{
					if (adbService != null)
					{
						adbService.EndInstall();
					}
					mErrorArgs = new InstallErrorArgs
					{
						errorMessage = DALMEVIA.PCSuit.Properties.Resources.Task_Paused,
						taskItem = taskItem
					};
					Error();
				}
			}
			catch (Exception ex)
			{
				LogEx.ERROR("[APP]", "Error in Calculate Progress: " + ex.Message);
				Error();
			}
		}

		/// <summary>
		/// Ends the device-side install and releases the progress thread, but only when a device
		/// manager exists.
		/// </summary>
		public override void Stop()
		{
			base.Stop();
			if (adbService != null)
			{
				adbService.EndInstall();
				isCalcluateProgressFinished = true;
			}
		}

		public override void Dispose()
		{
		}
	}
}
