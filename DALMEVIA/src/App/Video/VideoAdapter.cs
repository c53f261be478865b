/*
 * Keeps a video list for a connected phone or for local storage, and edits or deletes entries in
 * it. It reports each outcome through three completion events. A device query runs in stages. A
 * worker thread sends a list query, and ProcessReceivedData matches each reply to the pending
 * query, edit or delete id sets through CheckMessageOwner. After parsing the list, it requests
 * thumbnails two at a time, and each reply triggers the next batch. CompleteMessage raises the
 * final event only once the pending set for that kind of operation is empty. In disk-drive or MTP
 * mode, files are read from disk directly and events are raised without any message ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Downloading.FlvCore;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit.Properties;
using CoreUtils.Common;
using CoreUtils.Consts;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit.CloudServer;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action.Performance;
using DALMEVIA.PCSuit.UserLog.Data;
using ThumbnailEvents;
using StatusEvents;

namespace App.Video
{
	using Video = DALMEVIA.PCSuit.Video;
	using LogEx = CoreUtils.Common.LogEx;
	using TypeConvert = CoreUtils.Common.TypeConvert;
	using MediaFormats = CoreUtils.Consts.MediaFormats;

	internal class VideoAdapter : AdapterParent, IVideo
	{
		private VideoAdapter()
		{
			try
			{
				// The status cache, local-disk helper and thumbnail directory are resolved once
				// here and kept for the adapter's lifetime; any failure is passed to the global
				// handler, leaving those fields unset.
				phoneSys = CacheMultiDeviceStatus.GetInstance();
				localDiskModel = new LocalDiskConnectionHelper();
				mVideoThumbnailsDirctory = Config.GetExternalVideoPath();
				if (phoneSys.GetConnectedStatus() != DeviceConnectionStatus.DiskDrive)
				{
					phoneSys.GetConnectedStatus();
				}
				rand = new Random();
			}
			catch (Exception ex)
			{
				GlobalException.GetInstance().Handle(ex);
			}
		}

		/// <summary>
		/// Network callback for a reply; it only forwards to ProcessReceivedData.
		/// </summary>
		public override void OnDataReceived(byte[] data)
		{
			ProcessReceivedData(data);
		}

		/// <summary>
		/// A receive error is treated the same as a lost connection for whatever operation owns the
		/// id.
		/// </summary>
		public override void OnDataReceivedError(int messageId)
		{
			NotifyError(messageId);
		}

		/// <summary>
		/// A successful send leaves any query, edit or delete pending under this id to be completed
		/// by its reply.
		/// </summary>
		public override void OnDataSent(int messageId)
		{
		}

		public override void OnDataSendError(int messageId)
		{
			NotifyError(messageId);
		}

		/// <summary>
		/// Decodes a reply into id, header type and table, finds which pending sets hold the id,
		/// and completes the matching operation; the table is always disposed in the finally block.
		/// </summary>
		public void ProcessReceivedData(byte[] data)
		{
			DataTable table = null;
			int messageId = 0;
			int headerType = 0;
			bool isQuery;
			try
			{
				TypeConvert.ByteToData(data, out messageId, out headerType, out table);
				isQuery = false;
				bool isEdit = false;
				bool isDelete = false;
				CheckMessageOwner(messageId, out isQuery, out isEdit, out isDelete);
				// A null table or a header type of -1 fails the operation; the query branch below
				// can still run for the same id, but its CompleteMessage does nothing once the id
				// has been removed.
				if (table == null)
				{
					string nullTableInfo = messageId + ":" + Resources.Received_DataTable_Null + "\n";
					LogEx.WARN("[Video]", "Trace from Model: Null Table Exception: " + nullTableInfo);
					ReportFailure(isQuery, isEdit, isDelete, messageId, FileTransferStatusCode.fileError);
				}
				else if (headerType == -1)
				{
					string failureInfo = messageId + ": " + Resources.Unsuccess_Operation + " \n";
					LogEx.ERROR("[Video]", "Trace from Model: DataTableHeaderType.Type.Exception: " + failureInfo);
					// On failure the first row holds the error type in column 0 and the error info
					// in column 1.
					LogEx.ERROR("[Video]", "DataTable Error Type: " + TypeConvert.BinaryObjectToString(table.Rows[0][0]));
					LogEx.ERROR("[Video]", "DataTable Error Info: " + TypeConvert.BinaryObjectToString(table.Rows[0][1]));
					ReportFailure(isQuery, isEdit, isDelete, messageId, FileTransferStatusCode.fileError);
				}
				if (isQuery)
				{
					// errorText starts null; concatenating null with a null parse result gives "",
					// so a clean parse reports success, while an id with no mapped table type
					// leaves errorText null and reports fileError.
					string errorText = null;
					bool isKnownMessage = false;
					AndroidDataTables.Type tableType = AndroidDataTables.Type.VideoList;
					if (mEssageIDMapDatatableType != null)
					{
						lock (mEssageIDMapDatatableType)
						{
							if (mEssageIDMapDatatableType.ContainsKey(messageId))
							{
								isKnownMessage = true;
								tableType = (AndroidDataTables.Type)mEssageIDMapDatatableType[messageId];
							}
						}
					}
					if (isKnownMessage)
					{
						if (tableType == AndroidDataTables.Type.VideoList)
						{
							// Parsing runs before CompleteMessage so that the first thumbnail
							// request is already in mQueryMessageID; the set is then not empty
							// when the list id is removed, and Finished waits for the last
							// thumbnail batch.
							errorText += ParseVideoList(table, ref mVideoList);
						}
						else if (tableType == AndroidDataTables.Type.VideoImageThumbnail)
						{
							errorText += ParseVideoThumbnails(table, ref mVideoList);
						}
					}
					CompleteMessage(ref mQueryMessageID, messageId, (errorText == "") ? FileTransferStatusCode.success : FileTransferStatusCode.fileError, errorText, mVideoList, QueryDataCompleted, null);
				}
				else if (isEdit)
				{
					// Edit and delete replies carry no data; receiving one counts as success for
					// that id.
					CompleteMessage(ref mEditMessageID, messageId, FileTransferStatusCode.success, null, null, null, EditDataCompleted);
				}
				else if (isDelete)
				{
					CompleteMessage(ref mDeleteMessageID, messageId, FileTransferStatusCode.success, null, null, null, DeleteDataCompleted);
				}
			}
			catch (Exception ex)
			{
				GlobalException.GetInstance().Handle(ex);
			}
			finally
			{
				if (table != null)
				{
					table.Dispose();
				}
			}
		}

		/// <summary>
		/// The three checks are independent; an id absent from every set leaves all flags false,
		/// and later completion calls then do nothing.
		/// </summary>
		private void CheckMessageOwner(int messageId, out bool isQuery, out bool isEdit, out bool isDelete)
		{
			isQuery = false;
			isEdit = false;
			isDelete = false;
			if (mQueryMessageID != null)
			{
				lock (mQueryMessageID)
				{
					if (mQueryMessageID.Contains(messageId))
					{
						isQuery = true;
					}
				}
			}
			if (mEditMessageID != null)
			{
				lock (mEditMessageID)
				{
					if (mEditMessageID.Contains(messageId))
					{
						isEdit = true;
					}
				}
			}
			if (mDeleteMessageID != null)
			{
				lock (mDeleteMessageID)
				{
					if (mDeleteMessageID.Contains(messageId))
					{
						isDelete = true;
					}
				}
			}
		}

		/// <summary>
		/// Shared by the receive-error and send-error callbacks; it fails whichever operation kind
		/// owns the id.
		/// </summary>
		private void NotifyError(int messageId)
		{
			LogEx.WARN("[Video]", "NotifyError, connection lost");
			bool isQuery = false;
			bool isEdit = false;
			bool isDelete = false;
			CheckMessageOwner(messageId, out isQuery, out isEdit, out isDelete);
			ReportFailure(isQuery, isEdit, isDelete, messageId, FileTransferStatusCode.fileError);
		}

		/// <summary>
		/// Each flagged kind is completed with its own failure text; the event still fires only if
		/// this was the last pending id of that kind.
		/// </summary>
		private void ReportFailure(bool isQuery, bool isEdit, bool isDelete, int messageId, FileTransferStatusCode statusCode)
		{
			if (isQuery)
			{
				CompleteMessage(ref mQueryMessageID, messageId, statusCode, ResourcesVideo.Query_Failed, null, QueryDataCompleted, null);
			}
			if (isEdit)
			{
				CompleteMessage(ref mEditMessageID, messageId, statusCode, ResourcesVideo.Edit_Failed, null, null, EditDataCompleted);
			}
			if (isDelete)
			{
				CompleteMessage(ref mDeleteMessageID, messageId, statusCode, ResourcesVideo.Delete_Failed, null, null, DeleteDataCompleted);
			}
		}

		/// <summary>
		/// The three public operations queue work on the thread pool and return at once; results
		/// arrive only through the events.
		/// </summary>
		public void QueryVideoList()
		{
			ThreadPool.QueueUserWorkItem(QueryVideoListWorker, null);
		}

		public void EditVideoList(List<Video> videoList)
		{
			ThreadPool.QueueUserWorkItem(EditVideoListWorker, videoList);
		}

		public void DeleteVideoList(List<Video> idList)
		{
			ThreadPool.QueueUserWorkItem(DeleteVideoListWorker, idList);
		}

		/// <summary>
		/// The accessors are synchronized on the instance, so adding and removing handlers from
		/// different threads does not lose a combined delegate.
		/// </summary>
		public event EventHandler<ThumbnailTaskEventArgs> QueryCompleted
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				QueryDataCompleted = (EventHandler<ThumbnailTaskEventArgs>)Delegate.Combine(QueryDataCompleted, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				QueryDataCompleted = (EventHandler<ThumbnailTaskEventArgs>)Delegate.Remove(QueryDataCompleted, value);
			}
		}

		public event EventHandler<TaskStatusEventArgs> DeleteCompleted
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				DeleteDataCompleted = (EventHandler<TaskStatusEventArgs>)Delegate.Combine(DeleteDataCompleted, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				DeleteDataCompleted = (EventHandler<TaskStatusEventArgs>)Delegate.Remove(DeleteDataCompleted, value);
			}
		}

		public event EventHandler<TaskStatusEventArgs> EditCompleted
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				EditDataCompleted = (EventHandler<TaskStatusEventArgs>)Delegate.Combine(EditDataCompleted, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				EditDataCompleted = (EventHandler<TaskStatusEventArgs>)Delegate.Remove(EditDataCompleted, value);
			}
		}

		/// <summary>
		/// On finalization the whole thumbnail directory is removed recursively with errors
		/// ignored, and then the instance is removed from the adapter watcher.
		/// </summary>
		~VideoAdapter()
		{
			try
			{
				if (Directory.Exists(mVideoThumbnailsDirctory))
				{
					Directory.Delete(mVideoThumbnailsDirctory, true);
				}
			}
			catch
			{
			}
			AdapterWatcher.GetInstance().RemoveAdapterItem(mInstance);
		}

		/// <summary>
		/// Lazily creates the single instance and registers it with AdapterWatcher on first use.
		/// </summary>
		public static VideoAdapter GetInstance()
		{
			if (mInstance == null)
			{
				mInstance = new VideoAdapter();
				AdapterWatcher.GetInstance().AddAdapterItem(mInstance);
			}
			return mInstance;
		}

		public override void DoNetworkTaskCancellation()
		{
		}

		/// <summary>
		/// Drops the cached list before re-querying so that no stale entries stay while the new
		/// query runs.
		/// </summary>
		public override void Refresh()
		{
			mVideoList = null;
			QueryVideoList();
		}

		/// <summary>
		/// Removes messageId from the pending set under its lock and raises the event only when
		/// that removal empties the set; an id not in the set, or a null set, raises nothing.
		/// </summary>
		private void CompleteMessage(ref List<int> messageIds, int messageId, FileTransferStatusCode statusCode, string statusString, List<Video> videoList, EventHandler<ThumbnailTaskEventArgs> queryEvent, EventHandler<TaskStatusEventArgs> normalEvent)
		{
			bool allCompleted = false;
			if (messageIds != null)
			{
				lock (messageIds)
				{
					if (messageIds != null && messageIds.Contains(messageId))
					{
						messageIds.Remove(messageId);
						if (messageIds.Count == 0)
						{
							allCompleted = true;
						}
					}
				}
			}
			if (allCompleted)
			{
				if (queryEvent != null)
				{
					queryEvent(this, new ThumbnailTaskEventArgs
					{
						statusCode = statusCode,
						statusString = statusString,
						videoList = videoList,
						thumbnailStatus = ImageThumbnailStatus.Finished
					});
					// Only a successful query writes a usage log entry; a null list is logged with
					// a count of 0.
					if (statusCode == FileTransferStatusCode.success)
					{
						VideoLog videoLog = new VideoLog();
						if (videoList == null)
						{
							videoLog.count = 0;
						}
						else
						{
							videoLog.count = videoList.Count;
						}
						UserActionLog.GetInstance().AddLog(new LogDataItem(videoLog.GetClassName(), JsonConvert.SerializeObject(videoLog)), false);
					}
				}
				if (normalEvent != null)
				{
					normalEvent(this, new TaskStatusEventArgs
					{
						statusCode = statusCode,
						statusString = statusString
					});
				}
				else if (queryEvent == null && normalEvent == null)
				{
					LogEx.TRACE("[Video]", "DataCompleted function is null");
				}
			}
		}

		/// <summary>
		/// Builds a fresh video list from the table's rows and resets the thumbnail key list and
		/// cursor; an empty or null table leaves videos unchanged and requests no thumbnails.
		/// </summary>
		private string ParseVideoList(DataTable table, ref List<Video> videos)
		{
			string errorText = null;
			if (table != null && table.Rows.Count > 0)
			{
				videos = new List<Video>();
				mImageIDThumbnailList = new List<string>();
				mImageIDThumbnailListStartIndex = 0;
				for (int i = 0; i < table.Rows.Count; i++)
				{
					Video item = new Video();
					try
					{
						item._id = TypeConvert.BinaryObjectToString(table.Rows[i][0]);
						item.display_name = TypeConvert.BinaryObjectToString(table.Rows[i][1]);
						item.mime_type = TypeConvert.BinaryObjectToString(table.Rows[i][2]);
						item.size = TypeConvert.BinaryObjectToString(table.Rows[i][3]);
						item.title = TypeConvert.BinaryObjectToString(table.Rows[i][4]);
						// Column 5 holds the date taken and is read further down; columns 9 and 10
						// hold the added and modified dates.
						item.description = TypeConvert.BinaryObjectToString(table.Rows[i][6]);
						item.duration = TypeConvert.BinaryObjectToString(table.Rows[i][7]);
						item.path = TypeConvert.BinaryObjectToString(table.Rows[i][8]);
						item.resolution = TypeConvert.BinaryObjectToString(table.Rows[i][11]);
						item.tags = TypeConvert.BinaryObjectToString(table.Rows[i][12]);
						item.category = TypeConvert.BinaryObjectToString(table.Rows[i][13]);
						// The thumbnail key is the row id from API level 5 and the path below
						// that, matching how FindVideoIndex looks keys up; it is recorded before
						// the scan-directory filter, so filtered-out rows still get thumbnail
						// requests.
						if (AdapterParent.apiValue >= 5)
						{
							mImageIDThumbnailList.Add(item._id);
						}
						else
						{
							mImageIDThumbnailList.Add(item.path);
						}
						// From API level 8, and unless TypeConvert.IsM9DeviceConnected returns
						// true, a leading "/mnt" is removed, e.g. "/mnt/sdcard/a.mp4" becomes
						// "/sdcard/a.mp4"; this happens after the key is stored, and the path is
						// only a key below level 5, so lookups are unaffected.
						if (AdapterParent.apiValue >= 8 && item.path != null && item.path.StartsWith("/mnt") && !TypeConvert.IsM9DeviceConnected())
						{
							item.path = item.path.Substring("/mnt".Length);
						}
						string timeText = TypeConvert.BinaryObjectToString(table.Rows[i][5]);
						long timeValue = long.MinValue;
						// The date-taken value is divided by 1000 before conversion, while the two
						// dates below are converted as parsed; a value that fails to parse leaves
						// its date unset.
						if (timeText != null && long.TryParse(timeText, out timeValue))
						{
							timeValue /= 1000L;
							item.datetaken = TypeConvert.GetStandardLocalTime(timeValue);
						}
						timeText = TypeConvert.BinaryObjectToString(table.Rows[i][9]);
						if (timeText != null && long.TryParse(timeText, out timeValue))
						{
							item.date_added = TypeConvert.GetStandardLocalTime(timeValue);
						}
						timeText = TypeConvert.BinaryObjectToString(table.Rows[i][10]);
						if (timeText != null && long.TryParse(timeText, out timeValue))
						{
							item.date_modified = TypeConvert.GetStandardLocalTime(timeValue);
						}
						// Only files under one of the configured scan directories are kept; an
						// exception in one row is added to errorText and that row is skipped.
						if (IsInScanDirectory(item.path, MediaFormats.Video.videoScanDirectory))
						{
							videos.Add(item);
						}
					}
					catch (Exception ex)
					{
						errorText += ex.Message;
					}
				}
				// A StillQuerying event gives listeners the list before any thumbnails exist, and
				// the performance log measures time from the query send until this point.
				if (QueryDataCompleted != null)
				{
					QueryDataCompleted(this, new ThumbnailTaskEventArgs
					{
						videoList = videos,
						statusCode = FileTransferStatusCode.success,
						statusString = null,
						thumbnailStatus = ImageThumbnailStatus.StillQuerying
					});
					mPerformanceLog = new ContentPerformanceLog(mStopwatch);
					mPerformanceLog.type = OpreationType.LoadVideo;
					// The static flag marks only the first list load in the process as first.
					if (isFirstQuery)
					{
						isFirstQuery = false;
						mPerformanceLog.first = true;
					}
					mPerformanceLog.count = videos.Count;
					if (mPerformanceLog.device != "other")
					{
						UserActionLog.GetInstance().AddLog(new LogDataItem(mPerformanceLog.GetClassName(), JsonConvert.SerializeObject(mPerformanceLog)), false, UserActionLog.LogType.ActionLogType.Performance);
					}
					if (mStopwatch != null && mStopwatch.IsRunning)
					{
						mStopwatch.Stop();
					}
				}
				try
				{
					// Thumbnails are not requested for the product id "samsung-i9000"; a failed
					// device lookup is only traced, and then no thumbnails follow.
					if (ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice.physicalDevice.ProductId.ToLower() != "samsung-i9000")
					{
						RequestNextThumbnails();
					}
				}
				catch (Exception ex)
				{
					LogEx.TRACE(base.GetType().FullName, ex.Message);
				}
			}
			return errorText;
		}

		/// <summary>
		/// Requests the next batch of up to two thumbnails, starting at the cursor; e.g. with 5
		/// keys, batches start at 0, 2 and 4, and the last one sends [key4, null].
		/// </summary>
		private void RequestNextThumbnails()
		{
			try
			{
				string[] ids = new string[2];
				if (mImageIDThumbnailList != null && mImageIDThumbnailList.Count > 0)
				{
					for (int i = 0; i < 2 && mImageIDThumbnailListStartIndex + i < mImageIDThumbnailList.Count; i++)
					{
						ids[i] = mImageIDThumbnailList[mImageIDThumbnailListStartIndex + i];
					}
				}
				// Once the cursor reaches the end, nothing is sent; the current reply's
				// CompleteMessage then empties the query set and Finished is raised.
				if (mImageIDThumbnailListStartIndex < mImageIDThumbnailList.Count)
				{
					int messageID = -1;
					byte[] getVideoThumbnailCmd = CmdBuilder.BuildGetVideoThumbnailCmd(ids, ref messageID);
					if (messageID != -1)
					{
						// The id is registered with both the pending set and the table-type map
						// before sending, so a fast reply is recognised; both entries are removed
						// again if the send fails.
						lock (mQueryMessageID)
						{
							mQueryMessageID.Add(messageID);
						}
						lock (mEssageIDMapDatatableType)
						{
							mEssageIDMapDatatableType.Add(messageID, AndroidDataTables.Type.VideoImageThumbnail);
						}
						if (!SendData(getVideoThumbnailCmd))
						{
							lock (mQueryMessageID)
							{
								mQueryMessageID.Remove(messageID);
							}
							lock (mEssageIDMapDatatableType)
							{
								mEssageIDMapDatatableType.Remove(messageID);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				GlobalException.GetInstance().Handle(ex);
			}
		}

		/// <summary>
		/// Returns the first index whose id (from API level 5) or path equals key, or -1 when there
		/// is no match or no list; the scan holds the list's lock.
		/// </summary>
		private int FindVideoIndex(string key)
		{
			int result = -1;
			if (mVideoList != null)
			{
				lock (mVideoList)
				{
					for (int i = 0; i < mVideoList.Count; i++)
					{
						if (AdapterParent.apiValue >= 5 && mVideoList[i]._id.Equals(key))
						{
							result = i;
							break;
						}
						if (mVideoList[i].path.Equals(key))
						{
							result = i;
							break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Each row pairs a thumbnail key (column 0) with image bytes (column 1); each image is
		/// saved as a JPEG under a random number name, and its path is attached to the matching
		/// video.
		/// </summary>
		private string ParseVideoThumbnails(DataTable table, ref List<Video> videos)
		{
			try
			{
				if (table != null && table.Rows.Count > 0)
				{
					for (int i = 0; i < table.Rows.Count; i++)
					{
						using (Image image = TypeConvert.Bytes2Image(TypeConvert.BinaryObjectToBytes(table.Rows[i][1])))
						{
							if (image != null)
							{
								try
								{
									string thumbnailPath = mVideoThumbnailsDirctory + rand.Next() + ".jpg";
									image.Save(thumbnailPath, ImageFormat.Jpeg);
									int videoIndex = FindVideoIndex(TypeConvert.BinaryObjectToString(table.Rows[i][0]));
									if (videoIndex != -1)
									{
										// videos is the same list as mVideoList, so the index
										// found by FindVideoIndex addresses this list.
										videos[videoIndex].thumbnail_Path = thumbnailPath;
									}
								}
								catch (Exception ex)
								{
									LogEx.ERROR("[Video]", ex.Message + ex.StackTrace);
								}
							}
						}
					}
				}
				// Advances by the batch size requested (2), whatever the reply holds, so an empty
				// or partial reply still moves on to the next batch.
				mImageIDThumbnailListStartIndex += 2;
				// Each batch sends a StillQuerying update and then chains the next request before
				// this reply's id is completed, which keeps the pending set from emptying early.
				if (QueryDataCompleted != null)
				{
					QueryDataCompleted(this, new ThumbnailTaskEventArgs
					{
						videoList = videos,
						statusCode = FileTransferStatusCode.success,
						statusString = null,
						thumbnailStatus = ImageThumbnailStatus.StillQuerying
					});
				}
				RequestNextThumbnails();
			}
			catch (Exception ex)
			{
				GlobalException.GetInstance().Handle(ex);
			}
			// Always returns null, so thumbnail replies are reported as success even when single
			// images fail.
			return null;
		}

		/// <summary>
		/// A remote query replaces the pending query set and the table-type map, so ids from an
		/// earlier unfinished query are no longer recognised.
		/// </summary>
		private void QueryVideoListWorker(object state)
		{
			try
			{
				DeviceConnectionStatus status = phoneSys.GetConnectedStatus();
				if (status == DeviceConnectionStatus.Connected)
				{
					mStopwatch = new Stopwatch();
					mStopwatch.Start();
					mQueryMessageID = new List<int>();
					mEssageIDMapDatatableType = new Hashtable();
					mVideoList = null;
					int messageID = -1;
					// messageID stays -1 if no command id was assigned; in that case nothing is
					// sent and no event is raised.
					byte[] queryVideoListSQLCmd = SQLBuilder.BuildQueryRawData(AndroidDataTables.VideoList.URI, AndroidDataTables.VideoList.QueryProjection, null, null, null, AndroidDataTables.VideoList.QueryProjectionTypes, ref messageID);
					if (messageID != -1)
					{
						lock (mQueryMessageID)
						{
							mQueryMessageID.Add(messageID);
						}
						lock (mEssageIDMapDatatableType)
						{
							mEssageIDMapDatatableType.Add(messageID, AndroidDataTables.Type.VideoList);
						}
						if (!SendData(queryVideoListSQLCmd))
						{
							lock (mQueryMessageID)
							{
								mQueryMessageID.Remove(messageID);
							}
							lock (mEssageIDMapDatatableType)
							{
								mEssageIDMapDatatableType.Remove(messageID);
							}
						}
					}
				}
				else if (status == DeviceConnectionStatus.DiskDrive || status == DeviceConnectionStatus.MTP)
				{
					QueryLocalVideoList();
				}
				else
				{
					NotifyNotConnected();
				}
			}
			catch (Exception ex)
			{
				// Any exception becomes a fileError query event with no list.
				GlobalException.GetInstance().Handle(ex);
				if (QueryDataCompleted != null)
				{
					QueryDataCompleted(this, new ThumbnailTaskEventArgs
					{
						statusCode = FileTransferStatusCode.fileError,
						statusString = null,
						videoList = null
					});
				}
			}
		}

		/// <summary>
		/// Always reports through the query event, including when called from the edit and delete
		/// workers.
		/// </summary>
		private void NotifyNotConnected()
		{
			if (QueryDataCompleted != null)
			{
				QueryDataCompleted(this, new ThumbnailTaskEventArgs
				{
					statusCode = FileTransferStatusCode.notConnected,
					statusString = null,
					videoList = null
				});
			}
		}

		private List<FileInfo> GetLocalVideoFiles()
		{
			return localDiskModel.GetFiles(MediaFormats.Video.value, true);
		}

		/// <summary>
		/// Returns 0 when the helper returns no file list.
		/// </summary>
		public int GetLocalVideoCount()
		{
			List<FileInfo> files = GetLocalVideoFiles();
			if (files != null)
			{
				return files.Count;
			}
			return 0;
		}

		/// <summary>
		/// Builds the list from local files, using each file's position as its id and deriving
		/// thumbnail, resolution and duration with VideoManager.Retrieve.
		/// </summary>
		private void QueryLocalVideoList()
		{
			List<FileInfo> files = GetLocalVideoFiles();
			List<Video> videos = new List<Video>();
			if (files != null)
			{
				for (int i = 0; i < files.Count; i++)
				{
					try
					{
						FileInfo fileInfo = files[i];
						Video item = new Video();
						item._id = i.ToString();
						item.path = fileInfo.FullName;
						item.display_name = fileInfo.Name;
						string title = null;
						if (fileInfo.Name != null)
						{
							title = fileInfo.Name;
							if (fileInfo.Extension != null)
							{
								// The title is the name up to the last occurrence of the
								// extension, e.g. "clip.mp4" gives "clip"; a file without an
								// extension keeps its full name.
								int extensionIndex = fileInfo.Name.LastIndexOf(fileInfo.Extension);
								if (extensionIndex != -1)
								{
									title = fileInfo.Name.Substring(0, extensionIndex);
								}
							}
						}
						item.title = title;
						item.size = fileInfo.Length.ToString();
						item.date_added = fileInfo.CreationTime;
						item.date_modified = fileInfo.LastWriteTime;
						string thumbnailPath = mVideoThumbnailsDirctory + rand.Next() + ".jpg";
						VideoManager.Retrieve(fileInfo.FullName, thumbnailPath, ref item.resolution, ref item.duration);
						item.thumbnail_Path = thumbnailPath;
						videos.Add(item);
					}
					catch (Exception ex)
					{
						// A file that fails is skipped and handled globally, and the loop
						// continues.
						GlobalException.GetInstance().Handle(ex);
					}
					// Progress events fire at even indices from 2 onward, i.e. after the 3rd, 5th,
					// ... file; each event also writes a usage log entry.
					if (QueryDataCompleted != null && i > 0 && i % 2 == 0)
					{
						QueryDataCompleted(this, new ThumbnailTaskEventArgs
						{
							statusCode = FileTransferStatusCode.success,
							videoList = videos,
							statusString = null,
							thumbnailStatus = ImageThumbnailStatus.StillQuerying
						});
						VideoLog videoLog = new VideoLog();
						if (videos == null)
						{
							videoLog.count = 0;
						}
						else
						{
							videoLog.count = videos.Count;
						}
						UserActionLog.GetInstance().AddLog(new LogDataItem(videoLog.GetClassName(), JsonConvert.SerializeObject(videoLog)), false);
					}
				}
			}
			// One Finished event always ends a local query, even when there are no files.
			if (QueryDataCompleted != null)
			{
				QueryDataCompleted(this, new ThumbnailTaskEventArgs
				{
					statusCode = FileTransferStatusCode.success,
					videoList = videos,
					statusString = null,
					thumbnailStatus = ImageThumbnailStatus.Finished
				});
			}
		}

		/// <summary>
		/// A case-insensitive substring test, not a prefix test, e.g. "/storage/DCIM/x.mp4" matches
		/// a directory "dcim"; a null or empty path never matches.
		/// </summary>
		private bool IsInScanDirectory(string path, string[] directories)
		{
			if (string.IsNullOrEmpty(path))
			{
				return false;
			}
			foreach (string directory in directories)
			{
				if (path.ToLower().Contains(directory.ToLower()))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Each remote edit sends an update for the video's row URI, and EditCompleted fires once
		/// every sent id has been answered or failed.
		/// </summary>
		private void EditVideoListWorker(object state)
		{
			try
			{
				List<Video> videos = (List<Video>)state;
				if (videos != null)
				{
					DeviceConnectionStatus deviceConnectionStatus = phoneSys.GetConnectedStatus();
					if (deviceConnectionStatus == DeviceConnectionStatus.Connected)
					{
						foreach (Video video in videos)
						{
							if (video._id != null)
							{
								int messageID = -1;
								byte[] buffer = null;
								string uri = AndroidDataTables.VideoList.URI + "/" + video._id;
								string modifiedTime = null;
								// A date_modified of MinValue sends a null modified time, so that
								// field is not set from a default date.
								if (video.date_modified != DateTime.MinValue)
								{
									// The offset is built from date_modified, as tested above. The
									// result is sent as milliseconds relative to the standard
									// local time origin.
									TimeSpan timeSpan = video.date_modified - TypeConvert.GetStandardLocalTime();
									long milliseconds = (long)timeSpan.TotalMilliseconds;
									modifiedTime = milliseconds.ToString();
								}
								string[] value = new string[]
								{
									video.display_name,
									video.title,
									video.path,
									video.tags,
									video.category,
									modifiedTime
								};
								buffer = SQLBuilder.BuildUpdateRawData(uri, AndroidDataTables.VideoList.InsertUpdateContents, value, null, null, AndroidDataTables.VideoList.InsertUpdateContentTypes, ref messageID, false);
								if (messageID != -1)
								{
									// The edit id set is created on first use and is never reset
									// between calls, so ids from separate calls share one
									// completion.
									if (mEditMessageID == null)
									{
										mEditMessageID = new List<int>();
									}
									lock (mEditMessageID)
									{
										mEditMessageID.Add(messageID);
									}
									if (!SendData(buffer))
									{
										lock (mEditMessageID)
										{
											mEditMessageID.Remove(messageID);
										}
									}
								}
							}
							else
							{
								LogEx.ERROR("[Video]", "Item.id is null!!!");
							}
						}
					}
					else if ((deviceConnectionStatus == DeviceConnectionStatus.DiskDrive || deviceConnectionStatus == DeviceConnectionStatus.MTP) && localDiskModel != null)
					{
						foreach (Video video in videos)
						{
							// Rename updates video.path in place, so the file times below are set
							// on the renamed file.
							localDiskModel.Rename(ref video.path, video.display_name);
							FileInfo fileInfo = new FileInfo(video.path);
							if (video.date_modified != DateTime.MinValue)
							{
								fileInfo.LastWriteTime = video.date_modified;
							}
							if (video.date_added != DateTime.MinValue)
							{
								fileInfo.CreationTime = video.date_added;
							}
						}
						// Local edits report success without any message ids; an exception in any
						// file falls through to the fileError event.
						if (EditDataCompleted != null)
						{
							EditDataCompleted(this, new TaskStatusEventArgs
							{
								statusCode = FileTransferStatusCode.success,
								statusString = null
							});
						}
					}
					else
					{
						// With no supported connection, the caller hears through the query event
						// and EditCompleted is not raised.
						NotifyNotConnected();
					}
				}
			}
			catch (Exception ex)
			{
				GlobalException.GetInstance().Handle(ex);
				if (EditDataCompleted != null)
				{
					EditDataCompleted(this, new TaskStatusEventArgs
					{
						statusCode = FileTransferStatusCode.fileError,
						statusString = null
					});
				}
			}
		}

		/// <summary>
		/// Mirrors the edit worker: remote deletes are tracked by message id, and local deletes
		/// remove the files directly.
		/// </summary>
		private void DeleteVideoListWorker(object state)
		{
			try
			{
				List<Video> videos = (List<Video>)state;
				if (videos != null)
				{
					DeviceConnectionStatus deviceConnectionStatus = phoneSys.GetConnectedStatus();
					if (deviceConnectionStatus == DeviceConnectionStatus.Connected)
					{
						foreach (Video video in videos)
						{
							if (video._id != null)
							{
								int messageID = -1;
								string uri = AndroidDataTables.VideoList.URI + "/" + video._id;
								byte[] buffer = SQLBuilder.BuildDeleteRawData(uri, null, null, ref messageID);
								if (messageID != -1)
								{
									if (mDeleteMessageID == null)
									{
										mDeleteMessageID = new List<int>();
									}
									lock (mDeleteMessageID)
									{
										mDeleteMessageID.Add(messageID);
									}
									if (!SendData(buffer))
									{
										lock (mDeleteMessageID)
										{
											mDeleteMessageID.Remove(messageID);
										}
									}
								}
							}
							else
							{
								LogEx.ERROR("[Video]", "Item.id is null!!!");
							}
						}
					}
					else if ((deviceConnectionStatus == DeviceConnectionStatus.DiskDrive || deviceConnectionStatus == DeviceConnectionStatus.MTP) && localDiskModel != null)
					{
						foreach (Video video in videos)
						{
							// Null videos or paths are skipped rather than counted as failures.
							if (video != null && video.path != null)
							{
								FileUtil.SafeFileDelete(video.path);
							}
						}
						if (DeleteDataCompleted != null)
						{
							DeleteDataCompleted(this, new TaskStatusEventArgs
							{
								statusCode = FileTransferStatusCode.success,
								statusString = null
							});
						}
					}
					else
					{
						NotifyNotConnected();
					}
				}
			}
			catch (Exception ex)
			{
				GlobalException.GetInstance().Handle(ex);
				if (DeleteDataCompleted != null)
				{
					DeleteDataCompleted(this, new TaskStatusEventArgs
					{
						statusCode = FileTransferStatusCode.fileError,
						statusString = null
					});
				}
			}
		}

		/// <summary>
		/// Static, so the first-load flag holds across the whole process.
		/// </summary>
		private static bool isFirstQuery = true;

		private ContentPerformanceLog mPerformanceLog;

		private Stopwatch mStopwatch;

		private static VideoAdapter mInstance;

		private readonly LocalDiskConnectionHelper localDiskModel;

		/// <summary>
		/// Holds thumbnails for both remote and local queries; file names are appended directly to
		/// this string, and the finalizer deletes the directory.
		/// </summary>
		private readonly string mVideoThumbnailsDirctory;

		private readonly CacheMultiDeviceStatus phoneSys;

		private readonly Random rand;

		private List<int> mDeleteMessageID;

		private List<int> mEditMessageID;

		/// <summary>
		/// Maps each pending query message id to the table type its reply carries, so replies can
		/// be parsed as a list or as thumbnails.
		/// </summary>
		private Hashtable mEssageIDMapDatatableType;

		/// <summary>
		/// Thumbnail keys in list order; mImageIDThumbnailListStartIndex is the position of the
		/// next batch to request.
		/// </summary>
		private List<string> mImageIDThumbnailList;

		private int mImageIDThumbnailListStartIndex;

		/// <summary>
		/// Pending query ids, covering the list query and the one outstanding thumbnail request;
		/// Finished fires when this set becomes empty.
		/// </summary>
		private List<int> mQueryMessageID;

		private List<Video> mVideoList;

		/// <summary>
		/// Backing delegates for the three public events, invoked directly and without a local
		/// copy.
		/// </summary>
		private EventHandler<ThumbnailTaskEventArgs> QueryDataCompleted;

		private EventHandler<TaskStatusEventArgs> DeleteDataCompleted;

		private EventHandler<TaskStatusEventArgs> EditDataCompleted;
	}
}
