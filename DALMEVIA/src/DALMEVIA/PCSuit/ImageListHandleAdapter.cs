/*
 * Connects the image view either to a phone, through a DataProviderParse, or to image files on
 * local disk. The connection state picks the source. Each phone request gets a message id that is
 * kept in one of four id lists. OnData matches every reply's id against those lists to choose the
 * handler and the completion event to raise. A list query is followed by a chain of thumbnail
 * requests, two images at a time, whose ids join the same query list, so the Finished event is
 * raised only when the last of them is answered. Results build up in a dictionary keyed by image
 * id, which Refresh or a forced query replaces.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DALMEVIA.PCSuit.DataStruct;
using DALMEVIA.PCSuit.Consts;
using CoreUtils.Network.TCP;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using DALMEVIA.PCSuit.Network.ConnectionService;
using CoreUtils;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using System.Data;
using System.Threading;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Data;
using Newtonsoft.Json;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// 负责从图片数据模型获取到图片的数据信息。
    /// 如果获取数据不成功，则会报出异常，通过自身的两个event事件通告。
    /// 如果成功完毕，也会通过自身的两个event事件通告。
    /// </summary>
    internal class ImageListHandleAdapter : AdapterParent, ITCPReceiver
    {
        #region 消息类型定义
        /// <summary>
        /// Can be raised several times during one query: with StillQuerying while list rows or
        /// thumbnails are still arriving, and with Finished once the query id list empties or the
        /// local scan ends.
        /// </summary>
        public event EventHandler<PhoneImageQueryEventArgs> QueryDataCompleted;
        public event EventHandler<PhoneImageStatusEventArgs> DeleteDataCompleted;
        public event EventHandler<PhoneImageStatusEventArgs> EditDataCompleted;
        /// <summary>
        /// Raised only from ErrorListCallBack, after QueryDataCompleted, when a failed reply
        /// empties the query id list.
        /// </summary>
        public event EventHandler<PhoneImageStatusEventArgs> NormalActionCompleted;
        public event EventHandler<PhoneImageStatusEventArgs> SetWallpaperCompleted;
        #endregion

        /// <summary>
        /// Created by the constructor only when the device is initializing or network connected,
        /// and replaced by ReconnectNetwork. The public request paths check it for null before
        /// building a request.
        /// </summary>
        private DataProviderParse dataProvider = null;
        /// <summary>
        /// Ids of pending list and thumbnail requests. A query's completion event fires when a
        /// removal leaves this list empty. A new list is made at the start of every networked
        /// query.
        /// </summary>
        private List<int> queryMessageID;
        /// <summary>
        /// The edit and delete lists are created on first use and then reused, unlike the query and
        /// wallpaper lists, which are replaced for each request.
        /// </summary>
        private List<int> editMessageID;
        private List<int> deleteMessageID;
        /// <summary>
        /// Replaced by every SetWallPaper call, so only the latest wallpaper request's id is
        /// tracked.
        /// </summary>
        private List<int> setWallpaperMessageID;
        /// <summary>
        /// Maps each id in queryMessageID to the AndroidDataTables.Type it asked for, so OnData can
        /// tell a list reply from a thumbnail reply, since both share one id list.
        /// </summary>
        private Hashtable messageIDMapDatatableType = null;

        /// <summary>
        /// Connection state, read before each request to choose between the phone, the local disk
        /// and the NoSDCard reply.
        /// </summary>
        private CacheMultiDeviceStatus phoneSys;

        //临时存储手机端搜索出来的图片信息
        private Dictionary<string, PhoneImage> phoneImageDict = null;

        /// <summary>
        /// Images whose thumbnails still have to be fetched. Each list reply refills it, and
        /// QueryImageThumbnail drains it two at a time.
        /// </summary>
        private Stack<PhoneImage> phoneThumbnailStack;

        /// <summary>
        /// Source of image files when the device is in the Initialization or WithoutNetwork state.
        /// </summary>
        private LocalDiskModel localDiskModel;


        //本地存储图片缩略图的地址
        private string imageThumbnailsDirctory;

        /// <summary>
        /// Makes thumbnails for local files inside the thumbnail folder it was given.
        /// </summary>
        private PhotoMaker maker;

        private static ImageListHandleAdapter instance;

        /// <summary>
        /// The first call creates the adapter and registers it with AdapterWatcher; later calls
        /// return the same object. The constructor is private, so this is the only way to get an
        /// instance.
        /// </summary>
        public static ImageListHandleAdapter GetInstance()
        {
            if (instance == null)
            {
                instance = new ImageListHandleAdapter();
                AdapterWatcher.GetInstance().AddAdapterItem(instance);
            }
            return instance;
        }

        /// <summary>
        /// Makes the image cache, ensures the thumbnail folder under the external temp path exists,
        /// and opens a phone provider only when the device is initializing or network connected. An
        /// exception goes to GlobalException and leaves the fields not yet assigned at their
        /// defaults; for example, dataProvider stays null.
        /// </summary>
        private ImageListHandleAdapter()
        {
            try
            {
                this.phoneSys = CacheMultiDeviceStatus.GetInstance();
                this.localDiskModel = new LocalDiskModel();

                this.imageThumbnailsDirctory = Config.GetExternalTempPath() + "Image\\";
                maker = new PhotoMaker(imageThumbnailsDirctory);

                phoneImageDict = new Dictionary<string, PhoneImage>();

                if (!Directory.Exists(this.imageThumbnailsDirctory))
                {
                    Directory.CreateDirectory(this.imageThumbnailsDirctory);
                }
                if (phoneSys.GetConnectedStatus() == DeviceConnectionStatus.Initialization
                    || phoneSys.GetConnectedStatus() == DeviceConnectionStatus.NetworkConnected)
                {
                    //初始化真实手机数据提供器
                    this.dataProvider = new DataProviderParse(this);
                }
            }
            catch (Exception exc)
            {
                GlobalException.GetInstance().Handle(exc);
            }
        }

        /// <summary>
        /// Creates a new provider whatever the connection state reports, so networked requests can
        /// be made again after StopNetworkConnection.
        /// </summary>
        public override void ReconnectNetwork()
        {
            this.dataProvider = new DataProviderParse(this);
        }
        public override void StopNetworkConnection()
        {
            if (this.dataProvider != null)
            {
                this.dataProvider.StopConnection();
            }
        }

        /// <summary>
        /// Drops the cached images, so the next list reply treats every row as new and queues all
        /// of them for thumbnails.
        /// </summary>
        public override void Refresh()
        {
            this.phoneImageDict = new Dictionary<string, PhoneImage>();
        }

        #region 相关方法，负责与真实的手机通信

        /// <summary>
        /// 从消息号列表中移除已处理的消息号，列表为空时通知处理结果
        /// </summary>
        /// <param name="messageID">足以能代表请求信息的唯一UID</param>
        /// <param name="queryEvent">查询图片结果响应通知</param>
        private void MessageListCallBack(ref List<int> messageIDList, int messageID, FileTransferStatusCode statusCode,
            string errorMessage, List<PhoneImage> imageList, EventHandler<PhoneImageQueryEventArgs> queryEvent,
            EventHandler<PhoneImageStatusEventArgs> normalEvent)
        {
            // The list lock is held only for the removal, and events are raised after it is
            // released. Example: with ids [7, 9] pending, a reply for 7 leaves [9] and raises
            // nothing. The reply for 9 empties the list, so bRet becomes true. An id that is not
            // in the list changes nothing.
            bool bRet = false;
            lock (messageIDList)
            {
                if (messageIDList != null)
                {
                    if (messageIDList.Contains(messageID))
                    {
                        messageIDList.Remove(messageID);

                        if (messageIDList.Count == 0)
                        {
                            bRet = true;
                        }
                    }
                }
            }

            if (bRet)
            {
                // A query completion always reports Finished, because getting here means no list
                // or thumbnail request of that query is still pending.
                if (queryEvent != null)
                {
                    queryEvent(this, new PhoneImageQueryEventArgs
                    {
                        statusCode = statusCode,
                        statusString = errorMessage,
                        imageList = imageList,
                        thumbnailStatus = ImageThumbnailStatus.Finished
                    });
                }

                // When both events are passed, the query event is raised first. The trace below is
                // written only when neither event was passed in.
                if (normalEvent != null)
                {
                    normalEvent(this, new PhoneImageStatusEventArgs
                    {
                        statusCode = statusCode,
                        statusString = errorMessage,
                    });
                    return;
                }

                if (queryEvent == null && normalEvent == null)
                {
                    LogEx.TRACE("[Image]", "DataCompleted function is null");
                }
            }
        }

        /// <summary>
        /// Reports a failed reply through whichever id list holds the message id.
        /// </summary>
        private void ErrorListCallBack(int messageID, string errorMessage)
        {
            // Every non-null list is tried, but MessageListCallBack ignores lists that do not hold
            // the id, so only a list containing it is shortened and only its events can fire. For
            // the query list, both QueryDataCompleted and NormalActionCompleted are passed.
            if (this.queryMessageID != null)
                MessageListCallBack(ref this.queryMessageID, messageID, FileTransferStatusCode.ExceptionError,
                    errorMessage, null, this.QueryDataCompleted, this.NormalActionCompleted);
            if (this.editMessageID != null)
                MessageListCallBack(ref this.editMessageID, messageID, FileTransferStatusCode.ExceptionError,
                    errorMessage, null, null, this.EditDataCompleted);
            if (this.deleteMessageID != null)
                MessageListCallBack(ref this.deleteMessageID, messageID, FileTransferStatusCode.ExceptionError,
                    errorMessage, null, null, this.DeleteDataCompleted);
            if (this.setWallpaperMessageID != null)
                MessageListCallBack(ref this.setWallpaperMessageID, messageID, FileTransferStatusCode.ExceptionError,
                    errorMessage, null, null, this.SetWallpaperCompleted);
        }

        /// <summary>
        /// 错误处理，通知上层ViewControl更新状态
        /// </summary>
        /// <param name="ErrorCode"></param>
        public void OnError(int ErrorCode)
        {
            // Codes 3 and 4 are reported as a lost connection. Every other code goes to
            // GlobalException as a generic network error carrying the numeric code.
            if (ErrorCode == 4 || ErrorCode == 3)
            {
                GlobalException.GetInstance().Handle(new ConnectionLostException());
                return;
            }
            LogEx.ERROR("[Image]", "Error from ImageModel");
            GlobalException.GetInstance().
                Handle(new Exception(Properties.Resources.Error_Network + ": " + ErrorCode));
        }

        /// <summary>
        /// Returns true only when the request was handed to SendData; the phone's answer comes
        /// later through OnData and SetWallpaperCompleted. Returns false, with no event, when there
        /// is no provider, when no request was built (the id stays -1), or when sending fails.
        /// </summary>
        public bool SetWallPaper(string path)
        {
            bool status = false;

            if (this.dataProvider != null)
            {
                int messageID = -1;
                byte[] resultData = null;

                resultData = this.dataProvider.SetWallpaper(path, ref messageID);

                if (messageID != -1)
                {
                    // A new list per call means an earlier wallpaper id that is still unanswered
                    // is forgotten, and OnData will no longer match its reply.
                    this.setWallpaperMessageID = new List<int>();
                    lock (this.setWallpaperMessageID)
                    {
                        this.setWallpaperMessageID.Add(messageID);
                    }
                    // SendData returning -1 means the request did not go out, so the id is
                    // withdrawn and false is returned.
                    if (dataProvider.SendData(resultData) == -1)
                    {
                        lock (this.setWallpaperMessageID)
                        {
                            this.setWallpaperMessageID.Remove(messageID);
                        }
                        status = false;
                    }
                    else status = true;
                }
                else status = false;
            }

            return status;
        }

        /// <summary>
        /// 获取通信模块拿回来的图片数据信息
        /// </summary>
        /// <returns></returns>
        public void QueryImageList(bool isForceRefresh)
        {
            if (isForceRefresh)
            {
                this.phoneImageDict = new Dictionary<string, PhoneImage>();
            }

            ThreadPool.QueueUserWorkItem(new WaitCallback(QueryImageListThread));
        }

        public void QueryImageList()
        {
            // The parameterless form always forces a refresh.
            QueryImageList(true);
        }

        /// <summary>
        /// Chooses the data source from the connection state. NetworkConnected sends a list query
        /// to the phone. Initialization or WithoutNetwork scans the local disk. Any other state is
        /// answered with NoSDCard. Exceptions are reported as ExceptionError through
        /// QueryDataCompleted.
        /// </summary>
        private void QueryImageListThread(object state)
        {
            try
            {
                DeviceConnectionStatus devStatus = this.phoneSys.GetConnectedStatus();

                if (devStatus == DeviceConnectionStatus.NetworkConnected)
                {
                    if (this.dataProvider != null)
                    {
                        // Both tracking collections are replaced for each networked query, so ids
                        // from an earlier query that are still in flight are no longer recognized
                        // in OnData.
                        this.queryMessageID = new List<int>();
                        this.messageIDMapDatatableType = new Hashtable();

                        int messageID = -1;
                        byte[] resultData = null;

                        // The provider sets messageID. A value of -1 means no request was
                        // produced, so nothing is tracked or sent.
                        resultData = this.dataProvider.Query(AndroidDataTables.ImageList.URI, AndroidDataTables.ImageList.QueryProjection, null, null, null,
                            AndroidDataTables.ImageList.QueryProjectionTypes, ref messageID);

                        if (messageID != -1)
                        {
                            // The id is recorded in both the list and the type map before sending,
                            // so a quick reply already finds it when OnData runs.
                            lock (this.queryMessageID)
                            {
                                this.queryMessageID.Add(messageID);
                            }

                            lock (this.messageIDMapDatatableType)
                            {
                                this.messageIDMapDatatableType.Add(messageID, AndroidDataTables.Type.ImageList);
                            }
                            // If sending fails, the id is withdrawn from both collections.
                            if (dataProvider.SendData(resultData) == -1)
                            {
                                lock (this.queryMessageID)
                                {
                                    this.queryMessageID.Remove(messageID);
                                }
                                lock (this.messageIDMapDatatableType)
                                {
                                    this.messageIDMapDatatableType.Remove(messageID); 
                                }
                            }

                        }
                    }
                }
                else if (devStatus == DeviceConnectionStatus.Initialization || devStatus == DeviceConnectionStatus.WithoutNetwork)
                {
                    InitQueryImageList();
                }
                else
                {
                    SendBackNoSDCard();
                }
            }
            catch (Exception exc)
            {
                GlobalException.GetInstance().Handle(exc);
                if (this.QueryDataCompleted != null)
                {
                    this.QueryDataCompleted(this, new PhoneImageQueryEventArgs
                    {
                        statusCode = FileTransferStatusCode.ExceptionError,
                        statusString = null,
                        imageList = null
                    });
                }
            }
        }


        /// <summary>
        /// Reports NoSDCard with Finished and no list through QueryDataCompleted. The edit and
        /// delete paths call it too, so their callers learn of this state through the query event.
        /// </summary>
        private void SendBackNoSDCard()
        {
            if (QueryDataCompleted != null)
            {
                QueryDataCompleted(this, new PhoneImageQueryEventArgs
                {
                    statusCode = FileTransferStatusCode.NoSDCard,
                    statusString = null,
                    imageList = null,
                    thumbnailStatus = ImageThumbnailStatus.Finished
                });
            }
        }

        /// <summary>
        /// Called for each reply from the provider. Decodes the reply into message id, header type
        /// and table, then sends it to the handler of the first request kind whose list holds the
        /// id, in the order query, edit, delete, wallpaper. The table is disposed in finally
        /// whatever the outcome.
        /// </summary>
        public void OnData(byte[] data)
        {
            string errorMessage = null;

            DataTable dt = null;
            try
            {
                int messageID, headerType;
                TypeConvert.ByteToData(data, out messageID, out headerType, out dt);
                
                // Each flag records whether the id is pending in that list. The dispatch below
                // acts only on the first flag that is true.
                bool bQuery = false;
                bool bEdit = false;
                bool bDelete = false;
                bool bSetWallpaper = false;

                #region 判断类型
                // A null table or a -1 headerType is reported through the list that holds the id and
                // the event of that kind of request.
                if (dt == null)
                {
                    errorMessage = messageID + ":" + Properties.Resources.Received_DataTable_Null + "\n";
                    CoreUtils.Common.LogEx.WARN("[Image]", "Trace from Model: Null Table Exception: " + errorMessage);
                    ErrorListCallBack(messageID, errorMessage);
                }
                else if (headerType == (int)DataTableHeaderType.Type.Exception)
                {
                    // For an exception header, the first row's first two cells are logged as the
                    // phone's error type and error info.
                    errorMessage = messageID + ": " + Properties.Resources.Unsuccess_Operation + " \n";

                    CoreUtils.Common.LogEx.ERROR("[Image]",
                        "Trace from Model: DataTableHeaderType.Type.Exception: " + errorMessage);

                    CoreUtils.Common.LogEx.ERROR("[Image]",
                        "DataTable Error Type: " + TypeConvert.BinaryObjectToString(dt.Rows[0][0]));

                    CoreUtils.Common.LogEx.ERROR("[Image]",
                        "DataTable Error Info: " + TypeConvert.BinaryObjectToString(dt.Rows[0][1]));

                    ErrorListCallBack(messageID, errorMessage);
                }
                else
                {
                    // Each list is checked under its own lock, and lists that were never created
                    // are skipped.
                    if(queryMessageID!=null)
                    {
                        lock (queryMessageID)
                        {
                            if (queryMessageID.Contains(messageID))
                                bQuery = true;
                        }
                    }
                    if (editMessageID != null)
                    {
                        lock (editMessageID)
                        {
                            if (editMessageID.Contains(messageID))
                                bEdit = true;
                        }
                    }
                    if (deleteMessageID != null)
                    {
                        lock (deleteMessageID)
                        {
                            if (deleteMessageID.Contains(messageID))
                                bDelete = true;
                        }
                    }
                    if (setWallpaperMessageID != null)
                    {
                        lock (setWallpaperMessageID)
                        {
                            if (setWallpaperMessageID.Contains(messageID))
                                bSetWallpaper = true;
                        }
                    }
                }

                #endregion

                

                if (bQuery)
                {
                    // If the id has no entry in the type map, errorMessage stays null, which does
                    // not equal "", so the completion below reports ExceptionError.
                    bool messageIDExisted = false;
                    AndroidDataTables.Type type = AndroidDataTables.Type.Invalid;

                    lock (this.messageIDMapDatatableType)
                    {
                        if (this.messageIDMapDatatableType != null
                            && this.messageIDMapDatatableType.ContainsKey(messageID))
                        {
                            messageIDExisted = true;
                            type = (AndroidDataTables.Type)this.messageIDMapDatatableType[messageID];
                        }
                    }

                    if (messageIDExisted)
                    {
                        if (type == AndroidDataTables.Type.ImageList)
                        {
                            // errorMessage is null here, and null concatenated with a null result
                            // gives "" in C#. So a handler returning null yields Success, and one
                            // returning an exception message yields ExceptionError with that text.
                            errorMessage += InitQueryList(dt); 
                        }
                        else if (type == AndroidDataTables.Type.ImageThumbnail)
                        {
                            errorMessage += InitQueryThumbnail(dt);
                        }
                    }

                    // The id is removed only after the handler has run, so a thumbnail request
                    // added by the handler keeps the list non-empty. Example: list reply 10
                    // pending as [10]; InitQueryList adds thumbnail id 11, giving [10, 11];
                    // removing 10 leaves [11] and nothing fires. When the last thumbnail reply
                    // arrives with the stack empty, no id is added, and its removal empties the
                    // list and raises Finished.
                    MessageListCallBack(ref queryMessageID, messageID,
                        (errorMessage == "") ? FileTransferStatusCode.Success : FileTransferStatusCode.ExceptionError,
                        errorMessage, new List<PhoneImage>(this.phoneImageDict.Values), this.QueryDataCompleted, null);
                }

                else if (bEdit)
                {
                    // Edit and delete replies are not inspected; reaching here counts as Success.
                    // The event fires once the last pending id of that kind is answered.
                    MessageListCallBack(ref editMessageID, messageID,
                        FileTransferStatusCode.Success, null, null, null, this.EditDataCompleted);
                }
                else if (bDelete)
                {
                    MessageListCallBack(ref deleteMessageID, messageID,
                        FileTransferStatusCode.Success, null, null, null, this.DeleteDataCompleted);
                }
                else if (bSetWallpaper)
                {
                    // The first cell of the wallpaper reply decides the result: a null string
                    // means Failed, and anything else means Success.
                    string result = TypeConvert.BinaryObjectToString(dt.Rows[0][0]);

                    MessageListCallBack(ref setWallpaperMessageID, messageID,
                        (result == null) ? FileTransferStatusCode.Failed
                        : FileTransferStatusCode.Success, null, null, null, this.SetWallpaperCompleted);
                }
            }
            catch (Exception exc)
            {
                GlobalException.GetInstance().Handle(exc);
            }
            finally
            {
                if (dt!=null)
                    dt.Dispose();
            }
        }

        /// <summary>
        /// Merges a list reply into the cache and starts the thumbnail chain. Returns null on
        /// success, or the message of an exception thrown while reading rows. A null or empty table
        /// changes nothing and starts no thumbnail requests. Rows absent from the reply are not
        /// removed from the cache here.
        /// </summary>
        private string InitQueryList(DataTable dt)
        {
            string queryListErrorMessage = null;

            if (dt!=null)
            {
                if (dt.Rows.Count > 0)
                {
                    //清空缩略图存储器
                    phoneThumbnailStack = new Stack<PhoneImage>();
                    try
                    {
                        PhotoLog log = new PhotoLog();
                        log.count=dt.Rows.Count;
                        // One usage log entry records how many images the phone reported,
                        // serialized as JSON.
                        UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(),JsonConvert.SerializeObject(log)));

                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Columns are read by fixed position. Column 5 is parsed separately
                            // below as the timestamp.
                            PhoneImage item = new PhoneImage();
                            item._id = TypeConvert.BinaryObjectToString(dt.Rows[i][0]);
                            item.display_name = TypeConvert.BinaryObjectToString(dt.Rows[i][1]);
                            item.mime_type = TypeConvert.BinaryObjectToString(dt.Rows[i][2]);
                            item.size = TypeConvert.BinaryObjectToString(dt.Rows[i][3]);
                            item.title = TypeConvert.BinaryObjectToString(dt.Rows[i][4]);
                            item.description = TypeConvert.BinaryObjectToString(dt.Rows[i][6]);
                            item.path = TypeConvert.BinaryObjectToString(dt.Rows[i][7]);
                            item.latitude = TypeConvert.BinaryObjectToString(dt.Rows[i][8]);
                            item.longitude = TypeConvert.BinaryObjectToString(dt.Rows[i][9]);
                            item.orientation = TypeConvert.BinaryObjectToString(dt.Rows[i][10]);
                            item.date_added = TypeConvert.BinaryObjectToString(dt.Rows[i][11]);
                            item.date_modified = TypeConvert.BinaryObjectToString(dt.Rows[i][12]);

                            var timeStr = TypeConvert.BinaryObjectToString(dt.Rows[i][5]);

                            //措施：修改timestamp确保大于当前时间后，JS不会频繁刷新图片状态
                            if (Double.TryParse(timeStr, out item.timestamp))
                            {
                                // now is the current local time in milliseconds counted from
                                // TypeConvert.GetStandardLocalTime(). A phone timestamp later than
                                // now is clamped to it. If the text does not parse, TryParse
                                // leaves the timestamp at 0.
                                var now = (DateTime.Now - TypeConvert.GetStandardLocalTime()).TotalMilliseconds;
                                if (item.timestamp > now)
                                {
                                    item.timestamp = now;
                                }
                            }


                            // A cached image keeps its entry and thumbnail unless date_modified
                            // changed. A changed or new image replaces the entry, with no
                            // thumbnail path yet, and is pushed for a thumbnail. Example: cached
                            // id "5" with date_modified "100" and a row "5"/"100" is skipped,
                            // while "5"/"120" replaces it and is queued.
                            if (phoneImageDict.ContainsKey(item._id))
                            {
                                PhoneImage photoItem = phoneImageDict[item._id];
                                if (photoItem.date_modified != item.date_modified )
                                {
                                    phoneImageDict[item._id] = item;
                                    phoneThumbnailStack.Push(item);
                                }
                            }
                            else
                            {
                                phoneImageDict[item._id] = item;
                                phoneThumbnailStack.Push(item);
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        GlobalException.GetInstance().Handle(exc);
                        queryListErrorMessage += exc.Message;
                    }
                    // The merged list is published with StillQuerying before any thumbnail is
                    // requested, and the caught exception text does not change this event's
                    // Success status.
                    if (this.QueryDataCompleted != null)
                    {
                        this.QueryDataCompleted(this,
                            new PhoneImageQueryEventArgs
                            {
                                imageList = new List<PhoneImage>(this.phoneImageDict.Values),
                                statusCode = FileTransferStatusCode.Success,
                                statusString = null,
                                thumbnailStatus = ImageThumbnailStatus.StillQuerying
                            });
                    }

                    QueryImageThumbnail();
                }
            }
            return queryListErrorMessage;
        }

        /// <summary>
        /// 每次从缩略图栈中取出2个，从手机请求拿缩略图。
        /// </summary>
        private void QueryImageThumbnail()
        {
            try
            {
                int maxThumbnailCount = 2;
                string[] ss_id = new string[maxThumbnailCount];
                string[] ss_path = new string[maxThumbnailCount];
                PhoneImage item = null;

                bool hasThumbnail = false;
                //把图片列表中的id对应的缩略图取来
                if (phoneThumbnailStack != null)
                {
                    for (int i = 0; i < maxThumbnailCount; i++)
                    {
                        if (phoneThumbnailStack.Count > 0)
                        {
                            item = phoneThumbnailStack.Pop();
                            ss_id[i] = item._id;
                            ss_path[i] = item.path;
                            hasThumbnail = true;
                        }
                    }
                }
                if (hasThumbnail)
                {
                    int messageID = -1;
                    byte[] resultData = this.dataProvider.GetImageThumbnail(ss_id, ss_path, 
                        ref messageID);

                    // Uses the same record-then-send order as the list query. If sending fails,
                    // the id is withdrawn, and because only a thumbnail reply calls this method
                    // again, no further pairs are requested.
                    if (messageID != -1)
                    {
                        lock (this.queryMessageID)
                        {
                            this.queryMessageID.Add(messageID);
                        }
                        lock (this.messageIDMapDatatableType)
                        {
                            this.messageIDMapDatatableType.Add(messageID, AndroidDataTables.Type.ImageThumbnail);
                        }
                        if (dataProvider.SendData(resultData) == -1)
                        {
                            lock (this.queryMessageID)
                            {
                                this.queryMessageID.Remove(messageID);
                            }
                            lock (this.messageIDMapDatatableType)
                            {
                                this.messageIDMapDatatableType.Remove(messageID);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                GlobalException.GetInstance().Handle(exc);
            }
        }

        /// <summary>
        /// 把DataTable中的对应缩略图保存在本地，
        /// 然后继续请求剩余的缩略图。
        /// </summary>
        /// <param name="dt"></param>
        private string InitQueryThumbnail(DataTable dt)
        {
            try
            {

                if (dt!=null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        Random ran = new Random();
                        string id = null;
                        PhoneImage photoItem = null;

                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            id = TypeConvert.BinaryObjectToString(dt.Rows[i][0]);

                            using (Image img = TypeConvert.Bytes2Image(
                                TypeConvert.BinaryObjectToBytes(dt.Rows[i][1])))
                            {
                                if (img != null)
                                {
                                    try
                                    {
                                        string tempPath = this.imageThumbnailsDirctory
                                            + ran.Next() + ".jpg";
                                        img.Save(tempPath, System.Drawing.Imaging.ImageFormat.Jpeg);

                                        if (phoneImageDict.ContainsKey(id))
                                        {
                                            photoItem = phoneImageDict[id];
                                            photoItem.thumbnail_Path = tempPath;
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        // A failed save is only logged, and the loop moves on to
                                        // the next row.
                                        CoreUtils.Common.LogEx.ERROR("[Image]", exc.Message + exc.StackTrace);
                                    }
                                }
                            }
                        }
                    }
                }

                if (this.QueryDataCompleted != null)
                {
                    this.QueryDataCompleted(this, new PhoneImageQueryEventArgs
                    {
                        imageList = new List<PhoneImage>(this.phoneImageDict.Values),
                        statusCode = FileTransferStatusCode.Success,
                        statusString = null,
                        thumbnailStatus = ImageThumbnailStatus.StillQuerying        // 这里已经把首次query message里的image信息发送给UI。
                                                                                    // 所以这里可以讲status至为still query状态，以便UI
                                                                                    // 创建默认的缩略图（因为一开始尚见不到缩略图）
                    });
                }

                // Requests the next pair. When the stack is empty nothing is added, so this
                // reply's removal in OnData can empty the query list.
                QueryImageThumbnail();
            }
            catch (Exception exc)
            {
                GlobalException.GetInstance().Handle(exc);
            }
            return null;
        }
        #endregion

        #region 相关方法，负责手机无数据机通信。

        /// <summary>
        /// Local image files matching the photo extension list.
        /// </summary>
        private List<FileInfo> GetLocalImageList()
        {
            return this.localDiskModel.GetFiles(CoreUtils.Consts.MediaFormats.Photo.extensions, true);
        }

        /// <summary>
        /// Builds the image list from local files and always ends with a Finished event. Ids are
        /// positions in this scan, so the same file may get another id on a later scan. Progress
        /// events pass the same resultList object, which keeps growing.
        /// </summary>
        private void InitQueryImageList()
        {
            List<FileInfo> fileInfo = GetLocalImageList();

            List<PhoneImage> resultList = new List<PhoneImage>();

            if (fileInfo != null)
            {
                for (int i = 0; i < fileInfo.Count; i++)
                {
                    try
                    {
                        System.IO.FileInfo v_FileInfo = fileInfo[i];

                        PhoneImage temp = new PhoneImage();

                        temp._id = i.ToString();
                        temp.path = v_FileInfo.FullName;
                        temp.display_name = v_FileInfo.Name;
                        string tempTitle = null;
                        if (v_FileInfo.Name != null)
                        {
                            tempTitle = v_FileInfo.Name;
                            if (v_FileInfo.Extension != null)
                            {
                                // The title is the file name cut at the last occurrence of its
                                // extension; for example, "cat.jpg" gives "cat".
                                int last = v_FileInfo.Name.LastIndexOf(v_FileInfo.Extension);
                                if (last != -1)
                                {
                                    tempTitle = v_FileInfo.Name.Substring(0, last);
                                }
                            }

                        }
                        temp.title = tempTitle;
                        temp.size = v_FileInfo.Length.ToString();
                        temp.datetaken = v_FileInfo.CreationTime;
                        // Both the taken date and the millisecond timestamp come from the file's
                        // creation time.
                        temp.timestamp = DateUtil.GetMilliTimeStamp(v_FileInfo.CreationTime);
                        if (maker!=null)
                        {
                            // A thumbnail is made for every file as it is listed, so a large
                            // folder makes this loop slow.
                            string tempPath = maker.MakePhoto(temp.path);
                            temp.thumbnail_Path = tempPath;
                        }

                        resultList.Add(temp);
                    }
                    catch (Exception exc)
                    {
                        GlobalException.GetInstance().Handle(exc);
                    }
                    if (this.QueryDataCompleted != null)
                    {
                        // Progress events follow indexes 2, 4, 6 and so on, even when that file
                        // failed. With five files they come after the third and the fifth, and
                        // then the final Finished event follows.
                        if (i > 0 && i %2== 0)
                        {
                            this.QueryDataCompleted(this, 
                                new PhoneImageQueryEventArgs
                                {
                                    statusCode = FileTransferStatusCode.Success,imageList = resultList, statusString = null,
                                    thumbnailStatus = ImageThumbnailStatus.StillQuerying
                                });
                        }
                    }
                }
            }
            // Raised even when the scan returned null, in which case the list is empty.
            if (this.QueryDataCompleted != null)
            {
                this.QueryDataCompleted(this, new PhoneImageQueryEventArgs
                {
                    statusCode = FileTransferStatusCode.Success, 
                    imageList = resultList, statusString = null, thumbnailStatus = ImageThumbnailStatus.Finished
                });
            }
        }
        #endregion

        #region 负责编辑选中项
        /// <summary>
        /// Runs on a thread-pool thread; the result arrives through EditDataCompleted.
        /// DeleteImageList works the same way with DeleteDataCompleted.
        /// </summary>
        public void EditImageList(List<PhoneImage> imageList)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(EditImageListThread), imageList);
        }

        public void DeleteImageList(List<PhoneImage> idList)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(DeleteImageListThread), idList);
        }

        /// <summary>
        /// When connected, sends one Update per item that has an id, each tracked in editMessageID;
        /// EditDataCompleted then fires from OnData once all are answered. Offline, renames the
        /// files and reports Success at once. Any other state goes to SendBackNoSDCard, and
        /// exceptions become ExceptionError.
        /// </summary>
        private void EditImageListThread(object state)
        {
            try
            {
                List<PhoneImage> imageItems = (List<PhoneImage>)state;

                if (imageItems != null)
                {

                    DeviceConnectionStatus devStatus = this.phoneSys.GetConnectedStatus();

                    if (devStatus == DeviceConnectionStatus.NetworkConnected && this.dataProvider != null)
                    {
                        int messageID = -1;
                        string uri;
                        string[] contents;

                        byte[] resultData;

                        foreach (PhoneImage item in imageItems)
                        {
                            if (item._id != null)
                            {
                                messageID = -1;
                                // The URI addresses a single image row by appending its id. The
                                // contents array is positional, with the fourth slot left null.
                                uri = AndroidDataTables.ImageList.URI + "/" + item._id;
                                contents = new string[] { item.display_name, item.title, item.path, null, item.description };

                                resultData = this.dataProvider.Update(uri, AndroidDataTables.ImageList.InsertUpdateContents,
                                    contents, null, null, AndroidDataTables.ImageList.InsertUpdateContentTypes, ref messageID, false);

                                if (messageID != -1)
                                {
                                    if (this.editMessageID == null)
                                    {
                                        this.editMessageID = new List<int>();
                                    }
                                    lock (this.editMessageID)
                                    {
                                        this.editMessageID.Add(messageID);
                                    }
                                    if (dataProvider.SendData(resultData) == -1)
                                    {
                                        lock (this.editMessageID)
                                        {
                                            this.editMessageID.Remove(messageID);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                CoreUtils.Common.LogEx.ERROR("[Image]", "Item.id is null!!!");
                            }
                        }
                    }
                    else if ((devStatus == DeviceConnectionStatus.Initialization || devStatus == DeviceConnectionStatus.WithoutNetwork)
                        && this.localDiskModel != null)
                    {
                        foreach (PhoneImage item in imageItems)
                        {
                            // Rename receives the item's path by reference, so it can change the
                            // path stored in the item.
                            this.localDiskModel.Rename(ref item.path, item.display_name);
                        }

                        if (this.EditDataCompleted != null)
                        {
                            this.EditDataCompleted(this, new PhoneImageStatusEventArgs
                            {
                                statusCode = FileTransferStatusCode.Success,
                                statusString = null
                            });
                        }
                    }
                    else
                    {
                        SendBackNoSDCard();
                    }
                }
            }
            catch (Exception exc)
            {
                GlobalException.GetInstance().Handle(exc);
                if (this.EditDataCompleted != null)
                {
                    this.EditDataCompleted(this, new PhoneImageStatusEventArgs
                    {
                        statusCode = FileTransferStatusCode.ExceptionError,
                        statusString = null
                    });
                }
            }
        }

        /// <summary>
        /// When connected, each item with an id is removed from the cache before its Delete request
        /// is sent, so the cache no longer shows it whatever the phone answers. DeleteDataCompleted
        /// fires from OnData after the last reply. Offline, files are deleted through
        /// FileUtil.SafeFileDelete, and Success is reported at once.
        /// </summary>
        private void DeleteImageListThread(object state)
        {
            try
            {
                List<PhoneImage> imageItems = (List<PhoneImage>)state;
                if (imageItems != null)
                {
                    DeviceConnectionStatus devStatus = this.phoneSys.GetConnectedStatus();

                    if (devStatus == DeviceConnectionStatus.NetworkConnected && this.dataProvider != null)
                    {
                        int messageID = -1;
                        string uri;

                        byte[] resultData;

                        foreach (PhoneImage item in imageItems)
                        {
                            if (item._id != null)
                            {
                                if (phoneImageDict.ContainsKey(item._id))
                                {
                                    phoneImageDict.Remove(item._id);
                                }
                                messageID = -1;
                                uri = AndroidDataTables.ImageList.URI + "/" + item._id;
                                resultData = this.dataProvider.Delete(uri, null, null, ref messageID);

                                if (messageID != -1)
                                {
                                    if (this.deleteMessageID == null)
                                    {
                                        this.deleteMessageID = new List<int>();
                                    }

                                    lock (this.deleteMessageID)
                                    {
                                        this.deleteMessageID.Add(messageID);
                                    }
                                }
                                if (dataProvider.SendData(resultData) == -1)
                                {
                                    lock (this.deleteMessageID)
                                    {
                                        this.deleteMessageID.Remove(messageID);
                                    }
                                }
                            }
                            else
                            {
                                CoreUtils.Common.LogEx.ERROR("[Image]", "Item.id is null!!!");
                            }
                        }
                    }
                    else if ((devStatus == DeviceConnectionStatus.Initialization || devStatus == DeviceConnectionStatus.WithoutNetwork)
                        && this.localDiskModel != null)
                    {
                        foreach (PhoneImage item in imageItems)
                        {
                            // Null items and items without a path are skipped.
                            if (item != null && item.path != null)
                                FileUtil.SafeFileDelete(item.path);
                        }

                        if (this.DeleteDataCompleted != null)
                        {
                            this.DeleteDataCompleted(this, new PhoneImageStatusEventArgs
                            {
                                statusCode = FileTransferStatusCode.Success,
                                statusString = null
                            });
                        }
                    }
                    else
                    {
                        SendBackNoSDCard();
                    }
                }
            }
            catch (Exception exc)
            {
                GlobalException.GetInstance().Handle(exc);
                if (this.DeleteDataCompleted != null)
                {
                    this.DeleteDataCompleted(this, new PhoneImageStatusEventArgs
                    {
                        statusCode = FileTransferStatusCode.ExceptionError,
                        statusString = null
                    });
                }
            }
        }
        #endregion
    }
}
