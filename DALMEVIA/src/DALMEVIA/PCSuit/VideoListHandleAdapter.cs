/*
 * Serves a device's video list to the UI through the IVideo events. For ANDROID_PHONE it exchanges
 * request and reply tables over a DataProviderParse connection; for ANDROID_PAD and WINDOWS_PHONE
 * it reads files from a local disk model. Query, edit and delete calls queue worker-thread
 * methods. On the phone path each request's message id is recorded in a list for its kind, and
 * OnData later matches each reply's id to route its table to the list or thumbnail parser. A query
 * fetches the list first, then fetches thumbnails two at a time, with each reply triggering the
 * next request. MessageListCallBack raises the completion event only when its id list empties, and
 * thumbnails are saved as JPEG files that the finalizer deletes.
 */
using CoreUtils.Common;
using CoreUtils.Network.TCP;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using DALMEVIA.PCSuit.Consts;
using DALMEVIA.PCSuit.Downloading.FlvCore;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Data;
using ThumbnailEvents;
using StatusEvents;

namespace DALMEVIA.PCSuit
{
	/// <summary>
	/// The single shared instance comes from GetInstance. It implements ITCPReceiver so the data
	/// provider can deliver replies to OnData and failures to OnError.
	/// </summary>
	internal class VideoListHandleAdapter : AdapterParent, ITCPReceiver, IVideo
	{
		#region IVideo interface

		public event EventHandler<ThumbnailTaskEventArgs> QueryDataCompleted;
		public event EventHandler<TaskStatusEventArgs> DeleteDataCompleted;
		public event EventHandler<TaskStatusEventArgs> EditDataCompleted;
		public event EventHandler<TaskStatusEventArgs> NormalActionCompleted;

		#endregion IVideo interface

		/// <summary>
		/// Set once by GetInstance; the finalizer passes it to AdapterWatcher for removal.
		/// </summary>
		private static VideoListHandleAdapter mInstance;
		private readonly Network.ConnectionService.SD.LocalDiskModel localDiskModel;
		/// <summary>
		/// Folder for thumbnail JPEGs. File names are built by appending a random number and ".jpg"
		/// directly to this string, so it must end with a path separator for the files to land
		/// inside it.
		/// </summary>
		private readonly string mVideoThumbnailsDirctory;

		private readonly CacheMultiDeviceStatus phoneSys;

		private readonly Random rand;

		/// <summary>
		/// Connection to a phone. The constructor creates it only for pad or phone status, a phone
		/// query creates it if it is missing, and ReconnectNetwork replaces it.
		/// </summary>
		private DataProviderParse mDataProvider;

		/// <summary>
		/// Outstanding message ids for each request kind. A completion event fires only when its
		/// list drains to zero, so several edits or deletes sent together produce one event.
		/// </summary>
		private List<int> mDeleteMessageID;
		private List<int> mEditMessageID;
		/// <summary>
		/// Maps a query message id to AndroidDataTables.Type so OnData can tell a list reply from a
		/// thumbnail reply.
		/// </summary>
		private Hashtable mEssageIDMapDatatableType;
		/// <summary>
		/// Thumbnail keys in list order (the _id, or the path when apiValue is below 5). They are
		/// consumed two at a time, starting at mImageIDThumbnailListStartIndex.
		/// </summary>
		private List<string> mImageIDThumbnailList;
		private int mImageIDThumbnailListStartIndex = 0;
		private List<int> mQueryMessageID;

		/// <summary>
		/// The last parsed list. The same instance is passed in every event, so handlers see items
		/// updated in place as thumbnails arrive.
		/// </summary>
		private List<Video> mVideoList;

		/// <summary>
		/// Any exception is handed to GlobalException instead of propagating, so construction
		/// always returns an instance.
		/// </summary>
		private VideoListHandleAdapter()
		{
			try {
				phoneSys = CacheMultiDeviceStatus.GetInstance();

				localDiskModel = new Network.ConnectionService.SD.LocalDiskModel();
				mVideoThumbnailsDirctory = Config.GetExternalVideoPath();

				if ((phoneSys.GetConnectedStatus() == DeviceConnectionStatus.ANDROID_PAD) ||
				    (phoneSys.GetConnectedStatus() == DeviceConnectionStatus.ANDROID_PHONE)) {
					mDataProvider = new DataProviderParse(this);
				}

				rand = new Random();
			} catch (Exception ex) {
				GlobalException.GetInstance().Handle(ex);
			}
		}

		public void OnData(byte[] data)
		{
			DataTable dt = null;
			try {
				int messageID;
				int dataTableHeaderType;

				// Splits the raw reply into the request's message id, a header type and the table;
				// the finally block disposes dt however the method exits.
				TypeConvert.ByteToData(data, out messageID, out dataTableHeaderType, out dt);

				bool isQueryResponse = false;
				bool isEditResponse = false;
				bool isDeleteResponse = false;

				// A null table cannot be matched to a request type, so it is reported as an error
				// through whichever of the query, edit or delete lists holds its id.
				if (dt == null) {
					string errMsg = messageID + ":" + Resources.Received_DataTable_Null + "\n";
					LogEx.WARN("[Video]", "Trace from Model: Null Table Exception: " + errMsg);

					MessageListCallBack(ref mQueryMessageID, messageID, FileTransferStatusCode.FILE_TRANSFER_ERROR, errMsg, null, QueryDataCompleted, NormalActionCompleted);
					MessageListCallBack(ref mEditMessageID, messageID, FileTransferStatusCode.FILE_TRANSFER_ERROR, errMsg, null, null, EditDataCompleted);
					MessageListCallBack(ref mDeleteMessageID, messageID, FileTransferStatusCode.FILE_TRANSFER_ERROR, errMsg, null, null, DeleteDataCompleted);
				} else if (dataTableHeaderType == (int)DataTableHeaderType.Type.Exception) {
					string errMsg = messageID + ": " + Resources.Unsuccess_Operation + " \n";
					LogEx.ERROR("[Video]", "Trace from Model: DataTableHeaderType.Type.Exception: " + errMsg);
					LogEx.ERROR("[Video]", "DataTable Error Type: " + TypeConvert.BinaryObjectToString(dt.Rows[0][0]));
					LogEx.ERROR("[Video]", "DataTable Error Info: " + TypeConvert.BinaryObjectToString(dt.Rows[0][1]));

					MessageListCallBack(ref mQueryMessageID, messageID, FileTransferStatusCode.FILE_TRANSFER_ERROR, errMsg, null, QueryDataCompleted, NormalActionCompleted);
					MessageListCallBack(ref mEditMessageID, messageID, FileTransferStatusCode.FILE_TRANSFER_ERROR, errMsg, null, null, EditDataCompleted);
					MessageListCallBack(ref mDeleteMessageID, messageID, FileTransferStatusCode.FILE_TRANSFER_ERROR, errMsg, null, null, DeleteDataCompleted);
				} else {
					// A normal reply is classified by which pending list holds its id; only the
					// first match, checked in query, edit, delete order, is handled below.
					if (mQueryMessageID != null)
						lock (mQueryMessageID)
						{
							if (mQueryMessageID.Contains(messageID)) {
								isQueryResponse = true;
							}
						}
					if (mEditMessageID != null)
						lock (mEditMessageID)
						{
							if (mEditMessageID.Contains(messageID)) {
								isEditResponse = true;
							}
						}
					if (mDeleteMessageID != null)
						lock (mDeleteMessageID)
						{
							if (mDeleteMessageID.Contains(messageID)) {
								isDeleteResponse = true;
							}
						}
				}

				if (isQueryResponse) {
					string errMsg = null;
					bool hasValue = false;
					AndroidDataTables.Type type = AndroidDataTables.Type.VideoList;
					if (mEssageIDMapDatatableType != null)
						lock (mEssageIDMapDatatableType)
						{
							if (mEssageIDMapDatatableType.ContainsKey(messageID)) {
								hasValue = true;
								type = (AndroidDataTables.Type)mEssageIDMapDatatableType[messageID];
							}
						}

					// errMsg starts null, and C# string concatenation turns null + null into "". A
					// parse with no row errors therefore yields "" and status OK, while an id
					// missing from the map leaves errMsg null and reports an error.
					if (hasValue) {
						if (type == AndroidDataTables.Type.VideoList) {
							errMsg += InitQueryList(dt, ref mVideoList);
						} else if (type == AndroidDataTables.Type.VideoImageThumbnail) {
							errMsg += InitQueryThumbnail(dt, ref mVideoList);
						}
					}

					// For a list reply this call usually does not fire Finished. InitQueryList has
					// already queued the first thumbnail request and added its id, so removing
					// this id leaves the list non-empty. Finished fires once a thumbnail batch
					// returns and no further request is added.
					MessageListCallBack(ref mQueryMessageID, messageID, errMsg == "" ? FileTransferStatusCode.FILE_TRANSFER_OK : FileTransferStatusCode.FILE_TRANSFER_ERROR, errMsg, mVideoList, QueryDataCompleted, null);
				} else if (isEditResponse) {
					MessageListCallBack(ref mEditMessageID, messageID, FileTransferStatusCode.FILE_TRANSFER_OK, null, null, null, EditDataCompleted);
				} else if (isDeleteResponse) {
					MessageListCallBack(ref mDeleteMessageID, messageID, FileTransferStatusCode.FILE_TRANSFER_OK, null, null, null, DeleteDataCompleted);
				}
			} catch (Exception ex) {
				GlobalException.GetInstance().Handle(ex);
			} finally {
				if (dt != null)
					dt.Dispose();
			}
		}

		public void OnError(int ErrorCode)
		{
			// Codes 3 and 4 are reported as a lost connection; any other code becomes a generic
			// network error carrying the code.
			if ((ErrorCode == 4) || (ErrorCode == 3)) {
				GlobalException.GetInstance().Handle(new ConnectionLostException());
				return;
			}
			LogEx.ERROR("[Video]", "Error from VideoQueryModel");
			GlobalException.GetInstance().Handle(new Exception(Resources.Error_Network + ": " + ErrorCode));
		}

		/// <summary>
		/// Each public entry point returns at once. The work runs on a thread-pool thread, and
		/// results come back through the IVideo events on that or another thread.
		/// </summary>
		public void QueryVideoList()
		{
			ThreadPool.QueueUserWorkItem(QueryVideoListThread, null);
		}

		public void EditVideoList(List<Video> videoList)
		{
			ThreadPool.QueueUserWorkItem(EditVideoListThread, videoList);
		}

		public void DeleteVideoList(List<Video> idList)
		{
			ThreadPool.QueueUserWorkItem(DeleteVideoListThread, idList);
		}

		/// <summary>
		/// Removes the whole thumbnail directory, ignoring any I/O error, and unregisters the
		/// instance from AdapterWatcher.
		/// </summary>
		~VideoListHandleAdapter()
		{
			try {
				if (Directory.Exists(mVideoThumbnailsDirctory)) {
					// delete all thumbnails for video here
					Directory.Delete(mVideoThumbnailsDirctory, true);
				}
			} catch {
			}
			AdapterWatcher.GetInstance().RemoveAdapterItem(mInstance);
		}

		/// <summary>
		/// Creates the shared instance on the first call and registers it with AdapterWatcher;
		/// later calls return the same object.
		/// </summary>
		public static VideoListHandleAdapter GetInstance()
		{
			if (mInstance == null) {
				mInstance = new VideoListHandleAdapter();
				AdapterWatcher.GetInstance().AddAdapterItem(mInstance);
			}

			return mInstance;
		}

		public override void ReconnectNetwork()
		{
			mDataProvider = new DataProviderParse(this);
		}

		public override void StopNetworkConnection()
		{
			if (mDataProvider != null) {
				mDataProvider.StopConnection();
			}
		}

		/// <summary>
		/// Drops the cached list before re-querying so earlier items are not reported again.
		/// </summary>
		public override void Refresh()
		{
			mVideoList = null;
			QueryVideoList();
		}

		/// <summary>
		/// Removes messageID from messageIDList under its lock and raises events only if that
		/// removal empties the list. An absent id, whether already handled or belonging to another
		/// kind, causes nothing, which lets OnData call this for all three lists on an error. The
		/// query event also records a VideoLog with the list count, or 0 for a null list.
		/// </summary>
		private void MessageListCallBack(ref List<int> messageIDList, int messageID, FileTransferStatusCode statusCode, string errorMessage, List<Video> videoList, EventHandler<ThumbnailTaskEventArgs> queryEvent, EventHandler<TaskStatusEventArgs> normalEvent)
		{
			bool invoke = false;

			if (messageIDList != null)
				lock (messageIDList)
				{
					if ((messageIDList != null) && (messageIDList.Contains(messageID))) {
						messageIDList.Remove(messageID);

						if (messageIDList.Count == 0) {
							invoke = true;
						}
					}

				}
			if (invoke) {
				if (queryEvent != null) {
					queryEvent(this, new ThumbnailTaskEventArgs()
					{
						statusCode = statusCode,
						statusString = errorMessage,
						videoList = videoList,
						thumbnailStatus = ImageThumbnailStatus.Finished
					});

					VideoLog log = new VideoLog();
					if (videoList == null) {
						log.count = 0;
					} else {
						log.count = videoList.Count;
					}
					UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), Newtonsoft.Json.JsonConvert.SerializeObject(log)));
				}
				// When both handlers are passed, as in OnData's query error paths, both are
				// raised. The trace is written only when neither handler is given.
				if (normalEvent != null) {
					normalEvent(this, new TaskStatusEventArgs()
					{
						statusCode = statusCode,
						statusString = errorMessage
					});
				} else if ((queryEvent == null) && (normalEvent == null)) {
					LogEx.TRACE("[Video]", "DataCompleted function is null");
				}
			}
		}

		/// <summary>
		/// Init the msg.obj from the query item list.
		/// </summary>
		private string InitQueryList(DataTable dt, ref List<Video> videoList)
		{
			string errorMsg = null;
			// A null or empty table returns null and sends no thumbnail request, leaving videoList
			// unchanged; OnData then reports OK and, with nothing pending, Finished. Otherwise the
			// list and the thumbnail queue are rebuilt from scratch and the batch index is reset
			// to 0.
			if ((dt != null) && (dt.Rows.Count > 0)) {
				videoList = new List<Video>();
				mImageIDThumbnailList = new List<string>();
				mImageIDThumbnailListStartIndex = 0;

				for (int i = 0; i < dt.Rows.Count; i++) {
					Video video = new Video();
					// The video is added before its fields are read. A row whose conversion throws
					// stays in the list partly filled and only appends its exception message to
					// errorMsg.
					videoList.Add(video);
					try {
						// Columns 0–4, 6–8 and 11–13 are plain strings; columns 5, 9 and 10 are
						// timestamps parsed below.
						video._id = TypeConvert.BinaryObjectToString(dt.Rows[i][0]);
						video.display_name = TypeConvert.BinaryObjectToString(dt.Rows[i][1]);
						video.mime_type = TypeConvert.BinaryObjectToString(dt.Rows[i][2]);
						video.size = TypeConvert.BinaryObjectToString(dt.Rows[i][3]);
						video.title = TypeConvert.BinaryObjectToString(dt.Rows[i][4]);
						video.description = TypeConvert.BinaryObjectToString(dt.Rows[i][6]);
						video.duration = TypeConvert.BinaryObjectToString(dt.Rows[i][7]);
						video.path = TypeConvert.BinaryObjectToString(dt.Rows[i][8]);
						video.resolution = TypeConvert.BinaryObjectToString(dt.Rows[i][11]);
						video.tags = TypeConvert.BinaryObjectToString(dt.Rows[i][12]);
						video.category = TypeConvert.BinaryObjectToString(dt.Rows[i][13]);

						// The thumbnail key is the _id when apiValue is 5 or more, otherwise the
						// path. GetVideoIndexFromList matches replies by the same rule.
						if (apiValue >= 5) {
							mImageIDThumbnailList.Add(video._id);
						} else {
							mImageIDThumbnailList.Add(video.path);
						}

						// On this API level a leading "/mnt" is stripped, so "/mnt/sdcard/a.mp4"
						// becomes "/sdcard/a.mp4".
						if (apiLevel == CoreUtils.Consts.AndroidOS.APILevel.MOTO_ANDROID_2_0_1) {
							if (video.path != null && video.path.StartsWith(@"/mnt")) {
								video.path = video.path.Substring(@"/mnt".Length);
							}
						}

						// Each timestamp is a number added as milliseconds to
						// GetStandardLocalTime(). datetaken is divided by 1000 first, so "1500000"
						// adds 1500 ms, while date_added and date_modified add the value
						// unchanged. Null or unparsable text leaves the field at its default.
						string temp = TypeConvert.BinaryObjectToString(dt.Rows[i][5]);
						long ticks = long.MinValue;
						if (temp != null && long.TryParse(temp, out ticks)) {
							ticks /= 1000;
							video.datetaken = TypeConvert.GetStandardLocalTime().AddMilliseconds(ticks);
						}
						temp = TypeConvert.BinaryObjectToString(dt.Rows[i][9]);
						if (temp != null && long.TryParse(temp, out ticks)) {
							video.date_added = TypeConvert.GetStandardLocalTime().AddMilliseconds(ticks);
						}
						temp = TypeConvert.BinaryObjectToString(dt.Rows[i][10]);
						if (temp != null && long.TryParse(temp, out ticks)) {
							video.date_modified = TypeConvert.GetStandardLocalTime().AddMilliseconds(ticks);
						}
					} catch (Exception ex) {
						errorMsg += ex.Message;
					}
				}

				// Hands the parsed list to the UI, marked StillQuerying, before any thumbnail
				// arrives, then starts the first thumbnail batch.
				if (QueryDataCompleted != null)
				{
					QueryDataCompleted(this, new ThumbnailTaskEventArgs()
					{
						videoList = videoList,
						statusCode = FileTransferStatusCode.FILE_TRANSFER_OK,
						statusString = null,
						thumbnailStatus = ImageThumbnailStatus.StillQuerying
					});
				}
				QueryVideoThumbnail();
			}
			return errorMsg;
		}

		private void QueryVideoThumbnail()
		{
			try {
				// Requests thumbnails for the next two keys from the start index; with 5 keys and
				// a start of 4 the request carries [key4, null]. Once the start index reaches the
				// count nothing is sent, which ends the chain and lets the pending list drain.
				string[] ids = new string[2];
				if (mImageIDThumbnailList != null && mImageIDThumbnailList.Count > 0) {
					for (int i = 0; i < 2; i++) {
						if (mImageIDThumbnailListStartIndex + i < mImageIDThumbnailList.Count) {
							ids[i] = mImageIDThumbnailList[mImageIDThumbnailListStartIndex + i];
						}
					}
				}

				if (mImageIDThumbnailListStartIndex < mImageIDThumbnailList.Count) {
					int messageID = -1;
					byte[] queryThumbnailData = mDataProvider.GetVideoThumbnail(ids, ref messageID);
					// The id is recorded before sending so a fast reply can find it. If SendData
					// returns -1, the entries are removed again and no reply is expected.
					if (messageID != -1) {
						lock (mQueryMessageID) {
							mQueryMessageID.Add(messageID);
						}
						lock (mEssageIDMapDatatableType) {
							mEssageIDMapDatatableType.Add(messageID, AndroidDataTables.Type.VideoImageThumbnail);
						}

						// send query thumbnail command
						if (mDataProvider.SendData(queryThumbnailData) == -1) {
							lock (mQueryMessageID) {
								mQueryMessageID.Remove(messageID);
							}
							lock (mEssageIDMapDatatableType) {
								mEssageIDMapDatatableType.Remove(messageID);
							}
						}
					}
				}
			} catch (Exception ex) {
				GlobalException.GetInstance().Handle(ex);
			}
		}

		/// <summary>
		/// Returns the position in mVideoList of the item whose _id (only when apiValue is 5 or
		/// more) or path equals the key, or -1 if there is none.
		/// </summary>
		private int GetVideoIndexFromList(string queryThumbnailId)
		{
			int result = -1;
			if (mVideoList != null) {
				lock (mVideoList) {
					int i;
					for (i = 0; i < mVideoList.Count; i++) {
						if (apiValue >= 5 && mVideoList[i]._id.Equals(queryThumbnailId)) {
							result = i;
							break;
						}
						if (mVideoList[i].path.Equals(queryThumbnailId)) {
							result = i;
							break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Init the videoList.obj from the query Thumbnail list.
		/// </summary>
		private string InitQueryThumbnail(DataTable dt, ref List<Video> videoList)
		{
			try {
				if ((dt != null) && (dt.Rows.Count > 0)) {
					for (int i = 0; i < dt.Rows.Count; i++) {
						// Each row holds the key in column 0 and image bytes in column 1. A row
						// that yields no image is skipped, and a save or lookup failure is only
						// logged, so the remaining rows continue.
						using (Image image = TypeConvert.Bytes2Image(TypeConvert.BinaryObjectToBytes(dt.Rows[i][1]))) {
							if (image != null) {
								try {
									// The random numeric name means the thumbnail path bears no
									// relation to the video's name.
									string fileName = mVideoThumbnailsDirctory + this.rand.Next() + ".jpg";
									image.Save(fileName, ImageFormat.Jpeg);
									int index = GetVideoIndexFromList(TypeConvert.BinaryObjectToString(dt.Rows[i][0]));
									if (index != -1) {
										videoList[index].thumbnail_Path = fileName;
									}
								} catch (Exception exi) {
									LogEx.ERROR("[Video]", exi.Message + exi.StackTrace);
								}
							}
						}
					}
				}
				// The start index advances by the batch size requested (2), whatever the reply
				// holds, so an empty or partial reply still moves on to the next batch.
				mImageIDThumbnailListStartIndex += 2;

				// Each batch is reported as StillQuerying with the whole list, and then the next
				// batch is requested. This request-and-reply loop walks the key list two at a time
				// until QueryVideoThumbnail sends nothing.
				if (QueryDataCompleted != null) {
					QueryDataCompleted(this, new ThumbnailTaskEventArgs()
					{
						videoList = videoList,
						statusCode = FileTransferStatusCode.FILE_TRANSFER_OK,
						statusString = null,
						thumbnailStatus = ImageThumbnailStatus.StillQuerying
					});
				}
				QueryVideoThumbnail();
			} catch (Exception ex) {
				GlobalException.GetInstance().Handle(ex);
			}
			// Always returns null, so thumbnail batches never turn OnData's status into an error.
			return null;
		}

		private void QueryVideoListThread(object state)
		{
			try {
				// Only ANDROID_PHONE talks to the device; ANDROID_PAD and WINDOWS_PHONE read local
				// files, and any other status is answered with FILE_TRANSFER_NO_SD.
				DeviceConnectionStatus connectedStatus = phoneSys.GetConnectedStatus();

				if (connectedStatus == DeviceConnectionStatus.ANDROID_PHONE) {
					if (mDataProvider == null) {
						mDataProvider = new DataProviderParse(this);
					}
					if (mDataProvider != null) {
						// Each new query replaces the pending-query list and the id map and clears
						// the cached list, so replies to an earlier query no longer match and are
						// dropped.
						mQueryMessageID = new List<int>();
						mEssageIDMapDatatableType = new Hashtable();
						mVideoList = null;

						int messageID = -1;
						byte[] queryFilelistData = mDataProvider.Query(AndroidDataTables.VideoList.URI,
                                                                       AndroidDataTables.VideoList.QueryProjection, null, null, null,
                                                                       AndroidDataTables.VideoList.QueryProjectionTypes, ref messageID);
						if (messageID != -1) {
							lock (mQueryMessageID) {
								mQueryMessageID.Add(messageID);
							}
							lock (mEssageIDMapDatatableType) {
								mEssageIDMapDatatableType.Add(messageID, AndroidDataTables.Type.VideoList);
							}

							// send query filelist command
							if (mDataProvider.SendData(queryFilelistData) == -1) {
								lock (mQueryMessageID) {
									mQueryMessageID.Remove(messageID);
								}
								lock (mEssageIDMapDatatableType) {
									mEssageIDMapDatatableType.Remove(messageID);
								}
							}
						}
					}
				} else if (connectedStatus == DeviceConnectionStatus.ANDROID_PAD || connectedStatus == DeviceConnectionStatus.WINDOWS_PHONE) {
					InitQueryVideoList();
				} else {
					SendBackNoSDCard();
				}
			} catch (Exception ex) {
				GlobalException.GetInstance().Handle(ex);
				// Any exception is reported as an error with no list.
				if (QueryDataCompleted != null) {
					QueryDataCompleted(this, new ThumbnailTaskEventArgs() { statusCode = FileTransferStatusCode.FILE_TRANSFER_ERROR, statusString = null, videoList = null });
				}
			}
		}

		/// <summary>
		/// Reports FILE_TRANSFER_NO_SD through QueryDataCompleted; the edit and delete threads use
		/// it too when no storage or connection is usable.
		/// </summary>
		private void SendBackNoSDCard()
		{
			if (QueryDataCompleted != null) {
				QueryDataCompleted(this, new ThumbnailTaskEventArgs()
				{
					statusCode = FileTransferStatusCode.FILE_TRANSFER_NO_SD,
					statusString = null,
					videoList = null
				});
			}
		}

		private List<FileInfo> GetLocalVideoList()
		{
			// Lists video files through the local disk model; GetLocalVideoCount treats a null
			// result as zero.
			return localDiskModel.GetFiles(MediaFormats.Video.value, true);
		}

		public int GetLocalVideoCount()
		{
			List<FileInfo> list = this.GetLocalVideoList();
			return list != null ? list.Count : 0;
		}

		private void InitQueryVideoList()
		{
			// Builds the list from local files on the worker thread, using each file's index as
			// its _id. VideoManager.Retrieve writes a thumbnail file and fills resolution and
			// duration through its ref arguments.
			List<FileInfo> fileInfoList = GetLocalVideoList();
			List<Video> videoList = new List<Video>();
			if (fileInfoList != null) {
				for (int i = 0; i < fileInfoList.Count; i++) {
					try {
						FileInfo fileInfo = fileInfoList[i];
						Video video = new Video();
						video._id = i.ToString();
						video.path = fileInfo.FullName;

						video.display_name = fileInfo.Name;
						// The title is the name up to the last occurrence of the extension, so
						// "clip.mp4" gives "clip".
						string title = null;
						if (fileInfo.Name != null) {
							title = fileInfo.Name;
							if (fileInfo.Extension != null) {
								int indexStart = fileInfo.Name.LastIndexOf(fileInfo.Extension);
								if (indexStart != -1) {
									title = fileInfo.Name.Substring(0, indexStart);
								}
							}
						}
						video.title = title;
						video.size = fileInfo.Length.ToString();
						video.date_added = fileInfo.CreationTime;
						video.date_modified = fileInfo.LastWriteTime;

						string fileImageName = mVideoThumbnailsDirctory + this.rand.Next() + ".jpg";
						VideoManager.Retrieve(fileInfo.FullName, fileImageName, ref video.resolution, ref video.duration);
						video.thumbnail_Path = fileImageName;
						videoList.Add(video);
					} catch (Exception ex) {
						GlobalException.GetInstance().Handle(ex);
					}

					// pass the list to the client in batches
					if (QueryDataCompleted != null && i > 0 && i % 2 == 0) {
						QueryDataCompleted(this, new ThumbnailTaskEventArgs()
						{
							statusCode = FileTransferStatusCode.FILE_TRANSFER_OK,
							videoList = videoList,
							statusString = null,
							thumbnailStatus = ImageThumbnailStatus.StillQuerying
						});

						VideoLog log = new VideoLog();
						if (videoList == null) {
							log.count = 0;
						} else {
							log.count = videoList.Count;
						}
						UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), Newtonsoft.Json.JsonConvert.SerializeObject(log)));
					}
				}
			}
			if (QueryDataCompleted != null) {
				QueryDataCompleted(this, new ThumbnailTaskEventArgs()
				{
					statusCode = FileTransferStatusCode.FILE_TRANSFER_OK,
					videoList = videoList,
					statusString = null,
					thumbnailStatus = ImageThumbnailStatus.Finished
				});
			}
		}

		private void EditVideoListThread(object state)
		{
			try {
				List<Video> videoList = (List<Video>)state;
				// A null list is ignored, with no event raised.
				if (videoList != null) {
					DeviceConnectionStatus connectedStatus = phoneSys.GetConnectedStatus();
					// On the phone, each video with an _id becomes one update request addressed as
					// URI/_id, and EditDataCompleted arrives from OnData once every recorded id is
					// answered. A phone connection with no provider falls through to the final
					// else.
					if (connectedStatus == DeviceConnectionStatus.ANDROID_PHONE && mDataProvider != null) {
						foreach (Video item in videoList) {
							if (item._id != null) {
								int messageID = -1;
								byte[] updateData = null;

								string url = AndroidDataTables.VideoList.URI + "/" + item._id;
								string date_modified = null;
								// date_modified is sent as the milliseconds from
								// GetStandardLocalTime() to the value, the inverse of how
								// InitQueryList parses it; an unset DateTime.MinValue is sent as
								// null.
								if (item.date_modified != DateTime.MinValue) {
									TimeSpan span = item.date_modified - TypeConvert.GetStandardLocalTime();
									date_modified = ((long)span.TotalMilliseconds).ToString();
								}
								string[] insertValues = { item.display_name, item.title, item.path, item.tags, item.category, date_modified };
								updateData = mDataProvider.Update(url, AndroidDataTables.VideoList.InsertUpdateContents, insertValues, null, null, AndroidDataTables.VideoList.InsertUpdateContentTypes, ref messageID, false);
								if (messageID != -1) {
									if (mEditMessageID == null) {
										mEditMessageID = new List<int>();
									}
									lock (mEditMessageID) {
										mEditMessageID.Add(messageID);
									}

									// send update command
									if (mDataProvider.SendData(updateData) == -1) {
										lock (mEditMessageID) {
											mEditMessageID.Remove(messageID);
										}
									}
								}
							} else {
								LogEx.ERROR("[Video]", "Item.id is null!!!");
							}
						}
					}
					else if (connectedStatus == DeviceConnectionStatus.ANDROID_PAD || connectedStatus == DeviceConnectionStatus.WINDOWS_PHONE)
                    {
						if (localDiskModel != null) {
							foreach (Video item in videoList) {
								// Rename updates item.path by ref, so the timestamps below are
								// applied to the renamed file; dates still at DateTime.MinValue
								// are left alone.
								localDiskModel.Rename(ref item.path, item.display_name);

								FileInfo fileInfo = new FileInfo(item.path);
								if (item.date_modified != DateTime.MinValue) {
									fileInfo.LastWriteTime = item.date_modified;
								}
								if (item.date_added != DateTime.MinValue) {
									fileInfo.CreationTime = item.date_added;
								}
							}

							// The local edit reports success once, after all items, with no result
							// for each item.
							if (EditDataCompleted != null) {
								EditDataCompleted(this, new TaskStatusEventArgs()
								{
									statusCode = FileTransferStatusCode.FILE_TRANSFER_OK,
									statusString = null
								});
							}
						} else {
							SendBackNoSDCard();
						}
					} else {
						SendBackNoSDCard();
					}
				}
			} catch (Exception ex) {
				GlobalException.GetInstance().Handle(ex);
				if (EditDataCompleted != null) {
					EditDataCompleted(this, new TaskStatusEventArgs() { statusCode = FileTransferStatusCode.FILE_TRANSFER_ERROR, statusString = null });
				}
			}
		}

		private void DeleteVideoListThread(object state)
		{
			try {
				List<Video> videoList = (List<Video>)state;
				if (videoList != null) {
					DeviceConnectionStatus connectedStatus = phoneSys.GetConnectedStatus();
					if (connectedStatus == DeviceConnectionStatus.ANDROID_PHONE && mDataProvider != null) {
						// Phone deletes follow the same id-recording pattern as edits: one request
						// for each video with an _id, completing through OnData.
						foreach (Video item in videoList) {
							if (item._id != null) {
								int messageID = -1;
								byte[] deleteData = null;
								string url = AndroidDataTables.VideoList.URI + "/" + item._id;
								deleteData = mDataProvider.Delete(url, null, null, ref messageID);
								if (messageID != -1) {
									if (mDeleteMessageID == null) {
										mDeleteMessageID = new List<int>();
									}
									lock (mDeleteMessageID) {
										mDeleteMessageID.Add(messageID);
									}

									// send delete command
									if (mDataProvider.SendData(deleteData) == -1) {
										lock (mDeleteMessageID) {
											mDeleteMessageID.Remove(messageID);
										}
									}
								}
							} else {
								LogEx.ERROR("[Video]", "Item.id is null!!!");
							}
						}
					}
					else if (connectedStatus == DeviceConnectionStatus.ANDROID_PAD || connectedStatus == DeviceConnectionStatus.WINDOWS_PHONE)
                    {
						if (localDiskModel != null) {
							foreach (Video item in videoList) {
								// Items without a path are skipped, and success is reported after
								// the loop whatever each delete did.
								if (item != null && item.path != null) {
									FileUtil.SafeFileDelete(item.path);
								}
							}

							if (DeleteDataCompleted != null) {
								DeleteDataCompleted(this, new TaskStatusEventArgs()
								{
									statusCode = FileTransferStatusCode.FILE_TRANSFER_OK,
									statusString = null
								});
							}
						} else {
							SendBackNoSDCard();
						}
					} else {
						SendBackNoSDCard();
					}
				}
			} catch (Exception ex) {
				// Any exception, including a state that is not a List<Video>, goes to
				// GlobalException and is reported as an error.
				GlobalException.GetInstance().Handle(ex);
				if (DeleteDataCompleted != null) {
					DeleteDataCompleted(this, new TaskStatusEventArgs() { statusCode = FileTransferStatusCode.FILE_TRANSFER_ERROR, statusString = null });
				}
			}
		}
	}
}
