/*
 * Lists, renames and deletes e-book files on a connected Android device or on local storage.
 * Results are kept in the shared CacheEBookSyn cache and reported through four events. Query, Edit
 * and Delete queue work on the thread pool. Depending on the connection status, the worker either
 * sends a request through DataProviderParse and records its message id, or works on the local disk
 * and raises the event at once. Device replies arrive on OnData, which matches the message id
 * against the pending query, edit and delete lists, updates the cache, removes the id and raises
 * the event.
 */
using System;
using System.Collections.Generic;
using CoreUtils.Network.TCP;
using CoreUtils.Common;
using System.IO;
using System.Data;
using DALMEVIA.PCSuit.DataStruct;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit.Network.ConnectionService;
using System.Threading;
using DALMEVIA.PCSuit.View.EBook;
using DALMEVIA.PCSuit.Properties;

namespace DALMEVIA.PCSuit.Adapter.EBook
{
    using EBook = DALMEVIA.PCSuit.DataStruct.EBook;

    internal class EBookLocalAdapter : AdapterParent, ITCPReceiver
    {
        /// <summary>
        /// Raised with query results on a pool thread. SendBackNoSDCard raises it with NoSDCard
        /// even when it is called from the edit or delete workers, so those callers get no
        /// EditDataCompleted or DeleteDataCompleted in that case.
        /// </summary>
        public event EventHandler<EBookQueryEventArgs> QueryDataCompleted;
        public event EventHandler<EBookDeleteEventArgs> DeleteDataCompleted;
        public event EventHandler<EBookStatusEventArgs> EditDataCompleted;
        /// <summary>
        /// Raised only from OnData, when a reply is a null table or an exception table and its
        /// message id is still in the pending query list.
        /// </summary>
        public event EventHandler<EBookStatusEventArgs> NormalActionCompleted;

        /// <summary>
        /// Stays null unless the status was Online_Local or Online_Adb at construction, or until
        /// ReconnectNetwork runs. Every remote path checks it for null first.
        /// </summary>
        private DataProviderParse mDataProvider = null;
        private CacheMultiDeviceStatus mPhoneSys = null;
        private LocalDiskModel mLocalDiskModel = null;
        private static EBookLocalAdapter mInstance = null;
        /// <summary>
        /// Pending message ids, one list per request kind. An id is added before sending and
        /// removed either when the send fails or when MessageListCallBack handles its reply, so
        /// each reply raises its event at most once. Each list is locked on itself because the
        /// workers and OnData run on different threads.
        /// </summary>
        private List<int> mQueryMessageID = null;
        private List<int> mEditMessageID = null;
        private List<int> mDeleteMessageID = null;
        /// <summary>
        /// Maps a pending edit message id to the caller's EditEBookData. OnData needs it to rename
        /// the cached entry once the device confirms.
        /// </summary>
        private Dictionary<int, EditEBookData> mEditIdMapSourData = null;
        /// <summary>
        /// Maps a pending delete message id to the ids the caller passed, not the resolved paths.
        /// OnData pairs reply column i with element i of this array.
        /// </summary>
        private Dictionary<int, string[]> mDeleteIdMapSourData = null;

        /// <summary>
        /// Creates the instance on the first call, registers it with AdapterWatcher that one time,
        /// and returns the same object afterwards.
        /// </summary>
        public static EBookLocalAdapter GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new EBookLocalAdapter();
                AdapterWatcher.GetInstance().AddAdapterItem(mInstance);
            }
            return mInstance;
        }

        /// <summary>
        /// The provider is only built when the status is Online_Local or Online_Adb at this moment.
        /// With any other status remote calls are skipped until ReconnectNetwork creates it.
        /// </summary>
        private EBookLocalAdapter()
        {
            mPhoneSys = CacheMultiDeviceStatus.GetInstance();
            if (mPhoneSys.GetConnectedStatus() ==
                    DeviceConnectionStatus.Online_Local ||
                    mPhoneSys.GetConnectedStatus() ==
                    DeviceConnectionStatus.Online_Adb)
            {
                mDataProvider = new DataProviderParse(this);
            }
            mLocalDiskModel = new LocalDiskModel();
            mEditMessageID = new List<int>();
            mDeleteMessageID = new List<int>();
            mQueryMessageID = new List<int>();
            mEditIdMapSourData = new Dictionary<int, EditEBookData>();
            mDeleteIdMapSourData = new Dictionary<int, string[]>();
        }

        /// <summary>
        /// Decodes the message id, table type and DataTable from the received bytes. It classifies
        /// the reply as query, edit or delete by which pending list holds the id, then updates the
        /// cache and raises that kind's event. Any exception goes to GlobalException, and the table
        /// is disposed in finally on every path.
        /// </summary>
        public void OnData(byte[] data)
        {
            DataTable dt = null;
            try
            {
                int messageID, type;
                TypeConvert.ByteToData(data, out messageID, out type, out dt);

                bool isQuery = false;
                bool isEdit = false;
                bool isDelete = false;

                if (dt == null)
                {
                    String error = messageID.ToString() + ":" + Resources.Received_DataTable_Null + "\n";
                    LogEx.WARN("[Image]", "Trace from Model: Null Table Exception: " + error);
                    // A missing table is reported as UnknownError through the query list only. If
                    // the id belongs to a pending edit or delete, this call finds nothing in the
                    // query list and raises nothing.
                    MessageListCallBack(
                        ref mQueryMessageID, messageID, FileTransferStatusCode.UnknownError, error, null,
                           QueryDataCompleted, NormalActionCompleted, null, null, null);
                }
                else if (type == (int)DataTableHeaderType.Type.Exception)
                {
                    String error = messageID.ToString() + ": " + Resources.Unsuccess_Operation + " \n";
                    LogEx.ERROR("[Image]", "Trace from Model: DataTableHeaderType.Type.Exception: " + error);
                    // In an exception table, row 0 holds the error type in column 0 and the error
                    // text in column 1.
                    LogEx.ERROR("[Image]", "DataTable Error Type: " + TypeConvert.BinaryObjectToString(dt.Rows[0][0]));
                    LogEx.ERROR("[Image]", "DataTable Error Info: " + TypeConvert.BinaryObjectToString(dt.Rows[0][1]));
                    MessageListCallBack(
                                ref mQueryMessageID, messageID, FileTransferStatusCode.UnknownError, error, null,
                        QueryDataCompleted, NormalActionCompleted, null, null, null);
                }
                else
                {
                    // All three lists are checked, but the branches below use else-if. An id found
                    // in more than one list is handled as a query first, then as an edit.
                    if (mQueryMessageID != null)
                    {
                        lock (mQueryMessageID)
                        {
                            if (mQueryMessageID.Contains(messageID)) isQuery = true;
                        }
                    }
                    if (mEditMessageID != null)
                    {
                        lock (mEditMessageID)
                        {
                            if (mEditMessageID.Contains(messageID)) isEdit = true;
                        }
                    }
                    if (mDeleteMessageID != null)
                    {
                        lock (mDeleteMessageID)
                        {
                            if (mDeleteMessageID.Contains(messageID)) isDelete = true;
                        }
                    }
                }

                if (isQuery)
                {
                    List<DALMEVIA.PCSuit.DataStruct.EBook> eBooksList = null;
                    String error = null;
                    // The cache is replaced even when some rows failed to parse. When the table
                    // has no rows the list is null, which clears the cache. Success is reported
                    // only if no row threw.
                    bool isSuccess = InitQueryList(dt, out error, out eBooksList);
                    CacheEBookSyn.GetInstance().SetEBooks(eBooksList);
                    MessageListCallBack(
                            ref mQueryMessageID, messageID,
                        isSuccess ? FileTransferStatusCode.Success : FileTransferStatusCode.UnknownError, error, eBooksList,
                            QueryDataCompleted, null, null, null, null);
                }
                else if (isEdit)
                {
                    EBook item = null;
                    // The first cell of the first row is the reply. A non-null string counts as a
                    // completed rename, and null counts as failure.
                    String error = TypeConvert.BinaryObjectToString(dt.Rows[0][0]);
                    if (mEditIdMapSourData != null)
                    {
                        EditEBookData value = null;
                        lock (mEditIdMapSourData)
                        {
                            // The entry is removed under the lock, so a repeated reply for the
                            // same id finds no data and returns no item.
                            if (mEditIdMapSourData.ContainsKey(messageID))
                            {
                                value = mEditIdMapSourData[messageID];
                                mEditIdMapSourData.Remove(messageID);
                            }
                        }
                        if (value != null)
                        {
                            if (error != null)
                            {
                                // On success the cached entry is renamed and returned. On failure
                                // the current cached entry is returned unchanged.
                                item = CacheEBookSyn.GetInstance().UpdateEBookItemName(value);
                            }
                            else
                            {
                                item = CacheEBookSyn.GetInstance().GetEBookItem(value.id);
                            }
                        }
                    }
                    // The event carries Success with the renamed item, or Failed with the
                    // Edit_Failed text.
                    MessageListCallBack(
                        ref mEditMessageID, messageID,
                        error == null ? FileTransferStatusCode.Failed : FileTransferStatusCode.Success,
                        error == null ? ResourcesEBook.Edit_Failed : null,
                        null,
                        null, EditDataCompleted, item, null, null);
                }
                else if (isDelete)
                {
                    // The reply has one column per sent path, in send order, and a null cell means
                    // that file was not deleted. Example: ids {"3","7"} with reply cells {text,
                    // null} remove 3 from the cache and put 7 in the failure list. If an id was
                    // missing from the cache when sending, one path fewer was sent. Then the
                    // counts differ (1 column against 2 ids), the mismatch is logged, and the
                    // cache is left unchanged.
                    List<EBook> deleteUnsuccessList = null;
                    if (mDeleteIdMapSourData != null)
                    {
                        string[] sourceIds = null;
                        lock (mDeleteIdMapSourData)
                        {
                            if (mDeleteIdMapSourData.ContainsKey(messageID))
                            {
                                sourceIds = mDeleteIdMapSourData[messageID];
                                mDeleteIdMapSourData.Remove(messageID);
                            }
                        }
                        if (dt != null && dt.Columns.Count == sourceIds.Length)
                        {
                            for (int i = 0; i < dt.Columns.Count; i++)
                            {
                                if (TypeConvert.BinaryObjectToString(dt.Rows[0][i]) == null)
                                {
                                    if (deleteUnsuccessList == null) deleteUnsuccessList = new List<EBook>();
                                    deleteUnsuccessList.Add(CacheEBookSyn.GetInstance().GetEBookItem(sourceIds[i]));
                                }
                                else
                                {
                                    CacheEBookSyn.GetInstance().DeleteBookItem(sourceIds[i]);
                                }
                            }
                        }
                        else
                        {
                            LogEx.ERROR("[EBookLocalLog]", "Delete Callback count didn't equal with Sent count!!!");
                        }
                    }
                    // Deletes always report Success. Individual failures appear only in
                    // deleteUnsuccessList, which is null when every file was deleted.
                    MessageListCallBack(
                                ref mDeleteMessageID, messageID,
                        FileTransferStatusCode.Success, null,
                            null, null, null, null, DeleteDataCompleted, deleteUnsuccessList);
                }
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
            finally
            {
                if (dt != null)
                {
                    dt.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads the columns as 0 display name, 1 path, 2 size in bytes as text, and 3 modification
        /// time in milliseconds added to TypeConvert.GetStandardLocalTime(). Each _id is the row
        /// index, so ids only mean something until the next query replaces the cache. A row that
        /// throws stays in the list partly filled and its message is appended to error, which makes
        /// the method return false. Example: a non-numeric time in row 2 makes Int64.Parse throw
        /// after the name, path and size are set.
        /// </summary>
        private bool InitQueryList(DataTable dt, out String error, out List<DALMEVIA.PCSuit.DataStruct.EBook> eBooksList)
        {
            error = null;
            eBooksList = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                eBooksList = new List<EBook>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    EBook item = new EBook();
                    eBooksList.Add(item);

                    try
                    {
                        item._id = i.ToString();
                        item.displayName = TypeConvert.BinaryObjectToString(dt.Rows[i][0]);
                        item.title = Path.GetFileNameWithoutExtension(item.displayName);
                        item.extension = Path.GetExtension(item.displayName);
                        item.path = TypeConvert.BinaryObjectToString(dt.Rows[i][1]);
                        String tmpVal = TypeConvert.BinaryObjectToString(dt.Rows[i][2]);
                        // A size that does not parse leaves the size string unset and does not
                        // count as an error.
                        if (Int64.TryParse(tmpVal, out item.sizeLong))
                        {
                            item.size = TypeConvert.SetBytesSizetoSizeString(item.sizeLong);
                        }
                        tmpVal = TypeConvert.BinaryObjectToString(dt.Rows[i][3]);
                        if (tmpVal != null)
                        {
                            DateTime dataTime = TypeConvert.GetStandardLocalTime().AddMilliseconds(
                                    Int64.Parse(tmpVal));
                            item.date_modified = dataTime.ToString();
                            // TimeSpan.Days truncates, so a file 14 days and 23 hours old still
                            // counts as Recent. A time in the future gives a negative count and is
                            // Recent too.
                            if (DateTime.Now.Subtract(dataTime).Days <= 14)
                            {
                                item.type = EBook.Type.Recent;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalException.GetInstance().Handle(ex);
                        error += ex.Message;
                    }
                }
            }
            if (error == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes messageID from the given list under its lock and raises events only if the id
        /// was present, so a late or repeated reply raises nothing. Each non-null handler passed in
        /// is invoked with its own argument type. The list parameter is passed by ref but never
        /// reassigned here.
        /// </summary>
        private void MessageListCallBack(
                        ref List<int> messageIDList,
                            int messageID,
                                FileTransferStatusCode statusCode,
                                    String errorMessage,
                                        List<EBook> eBookList,
                                            EventHandler<EBookQueryEventArgs> queryEvent,
                                                EventHandler<EBookStatusEventArgs> normalEvent,
                                                    EBook eBookItem,
                                                        EventHandler<EBookDeleteEventArgs> deleteEvent,
                                                            List<EBook> deletedUnsuccessList)
        {
            bool isExisted = false;
            lock (messageIDList)
            {
                if (messageIDList != null)
                {
                    if (messageIDList.Contains(messageID))
                    {
                        messageIDList.Remove(messageID);
                        isExisted = true;
                    }
                }
            }
            if (isExisted)
            {
                if (queryEvent != null)
                {
                    queryEvent.Invoke(this, new EBookQueryEventArgs()
                    {
                        statusCode = statusCode,
                        statusString = errorMessage,
                        eBookList = eBookList
                    });
                }
                if (normalEvent != null)
                {
                    normalEvent.Invoke(this, new EBookStatusEventArgs()
                    {
                        statusCode = statusCode,
                        statusString = errorMessage,
                        item = eBookItem
                    });
                }
                if (deleteEvent != null)
                {
                    deleteEvent.Invoke(this, new EBookDeleteEventArgs()
                    {
                        deletedUnsuccessList = deletedUnsuccessList,
                        statusCode = statusCode,
                        statusString = errorMessage
                    });
                }
                // An event with no subscribers is null, so this trace is also written when nobody
                // subscribed to the event passed in.
                if (queryEvent == null && normalEvent == null && deleteEvent == null)
                {
                    LogEx.TRACE("[Image]", "DataCompleted function is null");
                }
            }
        }

        /// <summary>
        /// Codes 3 and 4 are reported as a lost connection. Any other code is reported as a generic
        /// network error with the code appended. Pending message ids are left in their lists.
        /// </summary>
        public void OnError(int ErrorCode)
        {
            if (ErrorCode == 4 || ErrorCode == 3)
            {
                GlobalException.GetInstance().Handle(
                        new ConnectionLostException());
                return;
            }
            LogEx.ERROR("[EBookLocalLog]", "Error from EBOOKLOCALLOG");
            GlobalException.GetInstance().Handle(
                new Exception(Resources.Error_Network + ": " + ErrorCode.ToString()));
        }

        /// <summary>
        /// Returns at once. The list arrives later through QueryDataCompleted on a pool thread.
        /// </summary>
        public void Query()
        {
            ThreadPool.QueueUserWorkItem(QueryHandle, null);
        }

        public EBook GetEBookItem(string id)
        {
            return CacheEBookSyn.GetInstance().GetEBookItem(id);
        }

        public void Edit(EditEBookData editData)
        {
            ThreadPool.QueueUserWorkItem(EditThread, editData);
        }

        /// <summary>
        /// The ids are cache ids (the _id values assigned at query time), not file paths.
        /// </summary>
        public void Delete(string[] ids)
        {
            ThreadPool.QueueUserWorkItem(DeleteThread, ids);
        }

        /// <summary>
        /// Maps a device path beginning with "/sdcard" to a local path under the connected storage
        /// device's name, then turns slashes into backslashes. If the name were "E:\", then
        /// "/sdcard/books/a.epub" would become "E:\books\a.epub". With no storage device the name
        /// is null, and String.Replace with null removes "/sdcard/" entirely.
        /// </summary>
        private void ParseSDCardFileName(ref string path)
        {
            if (path.StartsWith("/sdcard"))
            {
                String sdcardDir = null;
                IDeviceMonitor deiceMontor = ConnectionMgr.GetInstance().GetDeviceMonitor();
                StorageDevice sdCard = deiceMontor.ConnectedStorageDevice;
                if (sdCard != null)
                {
                    sdcardDir = sdCard.name;
                }
                path = path.Replace("/sdcard/", sdcardDir);
                path = path.Replace("/", "\\");
            }
        }

        /// <summary>
        /// Paths are rewritten only for the Offline_ConnectPullOut and Online_Local statuses. In
        /// every case the item is then handed to the cache, and the cache's result is returned.
        /// </summary>
        public EBook AddEBookItem(EBook sourceItem)
        {
            DeviceConnectionStatus status = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();

            if (status == DeviceConnectionStatus.Offline_ConnectPullOut ||
                    status == DeviceConnectionStatus.Online_Local)
            {
                if (sourceItem != null && sourceItem.path.StartsWith("/sdcard"))
                {
                    ParseSDCardFileName(ref sourceItem.path);
                }
            }
            
            return CacheEBookSyn.GetInstance().AddEBookItem(sourceItem);
        }

        /// <summary>
        /// A null item is answered locally with false, without asking the cache.
        /// </summary>
        public bool Contains(EBook item)
        {
            if (item == null)
            {
                return false;
            }
            return CacheEBookSyn.GetInstance().Contains(item);
        }

        #region Private Method

        /// <summary>
        /// With ADB or Wi-Fi, sends a rename request and lets OnData finish it. With local or
        /// offline status, renames on disk and raises EditDataCompleted here. Any other status goes
        /// to SendBackNoSDCard. On the remote path, a null provider, an id missing from the cache,
        /// an unassigned message id or a failed send raises no event at all.
        /// </summary>
        private void EditThread(object state)
        {
            DeviceConnectionStatus status = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
            EditEBookData value = (EditEBookData)state;
            if (value != null)
            {
                EBook item = CacheEBookSyn.GetInstance().GetEBookItem(value.id);
                if (status == DeviceConnectionStatus.Online_Adb ||
                        status == DeviceConnectionStatus.Online_Wifi)
                {
                    if (mDataProvider != null && item != null)
                    {
                        int messageID = -1;

                        // The new path keeps everything before the last occurrence of the display
                        // name and appends the new name plus the old extension. Example:
                        // "/sdcard/Books/a.epub", "a.epub" and "b" give "/sdcard/Books/b.epub".
                        int index = item.path.LastIndexOf(item.displayName);
                        String newPath = item.path.Substring(0, index) + value.newName + item.extension;
                        byte[] data = mDataProvider.EditEBookItem(item.path, newPath, ref messageID);
                        if (messageID != -1)
                        {
                            // The id is registered in both the list and the map before sending, so
                            // a fast reply already finds them. If the send returns -1, both
                            // entries are removed again.
                            lock (mEditMessageID)
                            {
                                mEditMessageID.Add(messageID);
                            }
                            lock (mEditIdMapSourData)
                            {
                                mEditIdMapSourData.Add(messageID, value);
                            }
                            if (mDataProvider.SendData(data) == -1)
                            {
                                lock (mEditMessageID)
                                {
                                    mEditMessageID.Remove(messageID);
                                }
                                lock (mEditIdMapSourData)
                                {
                                    mEditIdMapSourData.Remove(messageID);
                                }
                            }
                        }
                    }
                }
                else if (status == DeviceConnectionStatus.Online_Local ||
                         status == DeviceConnectionStatus.Offline_ConnectPullOut)
                {
                    if (mLocalDiskModel != null)
                    {
                        EBook newItem = null;
                        bool result = false;
                        // An id no longer in the cache is reported as a failed rename.
                        if (item != null && mLocalDiskModel.Rename(ref item.path, value.newName + item.extension))
                        {
                            result = true;
                            newItem = CacheEBookSyn.GetInstance().UpdateEBookItemName(value);
                        }
                        else
                        {
                            result = false;
                            newItem = CacheEBookSyn.GetInstance().GetEBookItem(value.id);
                        }
                        if (EditDataCompleted != null)
                        {
                            EditDataCompleted.Invoke(this, new EBookStatusEventArgs()
                            {
                                statusCode = result ? FileTransferStatusCode.Success : FileTransferStatusCode.Failed,
                                item = newItem,
                                statusString = null
                            });
                        }
                    }
                }
                else
                {
                    SendBackNoSDCard();
                }
            }
        }

        /// <summary>
        /// Resolves the cache ids to file paths, then either sends a single delete request for all
        /// paths (ADB or Wi-Fi) or deletes each file locally (local or offline). Local deletes
        /// remove the cache entry when the file is gone.
        /// </summary>
        private void DeleteThread(object state)
        {
            string[] value = (string[])state;
            if (value != null)
            {
                DeviceConnectionStatus status =
                         CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                string[] paths = null;
                if (value != null)
                {
                    List<string> pathList = new List<string>();
                    EBook tmpItem = null;
                    // Ids missing from the cache are skipped, so paths can be shorter than value.
                    // The local loop looks each id up again instead of indexing paths.
                    foreach (String item in value)
                    {
                        tmpItem = CacheEBookSyn.GetInstance().GetEBookItem(item);
                        if (tmpItem != null)
                        {
                            pathList.Add(tmpItem.path);
                        }
                    }
                    paths = new string[pathList.Count];
                    pathList.CopyTo(paths);
                }

                {
                    if (status == DeviceConnectionStatus.Online_Adb ||
                            status == DeviceConnectionStatus.Online_Wifi)
                    {
                        if (mDataProvider != null)
                        {
                            if (paths == null) return;
                            int messageID = -1;
                            byte[] data = mDataProvider.DeleteEBookItem(paths, ref messageID);
                            if (messageID == -1)
                            {
                                return;
                            }
                            lock (mDeleteMessageID)
                            {
                                mDeleteMessageID.Add(messageID);
                            }
                            lock (mDeleteIdMapSourData)
                            {
                                // The caller's full id array is stored, not the filtered paths,
                                // because OnData pairs reply columns with these ids.
                                mDeleteIdMapSourData.Add(messageID, value);
                            }
                            if (mDataProvider.SendData(data) == -1)
                            {
                                lock (mDeleteMessageID)
                                {
                                    mDeleteMessageID.Remove(messageID);
                                }
                                lock (mDeleteIdMapSourData)
                                {
                                    mDeleteIdMapSourData.Remove(messageID);
                                }
                            }
                        }
                        else
                        {
                            // A missing provider is reported the same way as a missing SD card,
                            // through QueryDataCompleted.
                            SendBackNoSDCard();
                        }
                    }
                    else
                    {
                        if (status == DeviceConnectionStatus.Online_Local ||
                                status == DeviceConnectionStatus.Offline_ConnectPullOut)
                        {
                            List<EBook> deleteUnsuccessList = null;
                            // Ids missing from the cache, or with a null path, are neither deleted
                            // nor reported as failures.
                            for (int i = 0; i < value.Length; i++)
                            {
                                EBook delItem = CacheEBookSyn.GetInstance().GetEBookItem(value[i]);
                                if (delItem != null && delItem.path != null)
                                {
                                    if (FileUtil.SafeFileDelete(delItem.path))
                                    {
                                        CacheEBookSyn.GetInstance().DeleteBookItem(value[i]);
                                    }
                                    else
                                    {
                                        if (deleteUnsuccessList == null)
                                        {
                                            deleteUnsuccessList = new List<EBook>();
                                        }
                                        deleteUnsuccessList.Add(CacheEBookSyn.GetInstance().GetEBookItem(value[i]));
                                    }
                                }
                            }
                            // Local deletes also always report Success, with failures listed in
                            // deleteUnsuccessList.
                            if (DeleteDataCompleted != null)
                            {
                                EBookDeleteEventArgs args = new EBookDeleteEventArgs()
                                {
                                    statusCode = FileTransferStatusCode.Success,
                                    statusString = null,
                                    deletedUnsuccessList = deleteUnsuccessList
                                };
                                DeleteDataCompleted.Invoke(this, args);
                            }
                        }
                        else
                        {
                            SendBackNoSDCard();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the cached list when there is one and someone is subscribed. Otherwise it starts
        /// a scan, unless the cache is already marked Querying, in which case this call raises
        /// nothing itself. A full cache with no subscribers still triggers a rescan.
        /// </summary>
        private void QueryHandle(object state)
        {
            List<EBook> eBooks = CacheEBookSyn.GetInstance().GetEBooks();
            if (eBooks != null && QueryDataCompleted != null)
            {
                QueryDataCompleted.Invoke(this, new EBookQueryEventArgs()
                {
                    eBookList = eBooks,
                    statusCode = FileTransferStatusCode.Success,
                    statusString = null
                });
            }
            else
            {
                if (CacheEBookSyn.GetInstance().GetCacheStatus() !=
                        CacheWatcher.CacheStatus.Querying)
                {
                    CacheEBookSyn.GetInstance().SetCacheStatus(
                                CacheWatcher.CacheStatus.Querying);
                    QueryThread(state);
                }
            }
        }

        /// <summary>
        /// A remote scan happens only for Online_Adb. Online_Wifi falls through to SendBackNoSDCard
        /// here, although edit and delete accept it. Local and offline statuses scan the disk
        /// synchronously on this thread.
        /// </summary>
        private void QueryThread(object state)
        {
            try
            {
                DeviceConnectionStatus status = mPhoneSys.GetConnectedStatus();
                if (status == DeviceConnectionStatus.Online_Adb)
                {
                    if (mDataProvider != null)
                    {
                        // The cache is cleared before sending, so a QueryHandle call made while
                        // waiting does not serve the old list.
                        CacheEBookSyn.GetInstance().SetEBooks(null);
                        int messageID = -1;
                        String[] scanDir = new String[
                                    DALMEVIA.PCSuit.Consts.MediaFormats.EBook.currentScanDir.Length];
                        // The shared scan-directory array is copied first so the FROYO prefixing
                        // below does not change the constant.
                        DALMEVIA.PCSuit.Consts.MediaFormats.EBook.currentScanDir.CopyTo(scanDir, 0);
                        // On FROYO each directory gets a "/mnt" prefix, so a directory written as
                        // "/sdcard/x/" is sent as "/mnt/sdcard/x/".
                        if (GetApiLevel() == CoreUtils.Consts.AndroidOS.APILevel.FROYO)
                        {
                            for (int i = 0; i < scanDir.Length; i++)
                            {
                                scanDir[i] = "/mnt" + scanDir[i];
                            }
                        }
                        byte[] data = mDataProvider.GetEBooks(scanDir,
                                                DALMEVIA.PCSuit.Consts.MediaFormats.EBook.extensions, ref messageID);
                        // A message id of -1 means no request was built. Nothing is sent and no
                        // event is raised.
                        if (messageID != -1)
                        {
                            lock (mQueryMessageID)
                            {
                                mQueryMessageID.Add(messageID);
                            }
                            if (mDataProvider.SendData(data) == -1)
                            {
                                lock (mQueryMessageID)
                                {
                                    mQueryMessageID.Remove(messageID);
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (status == DeviceConnectionStatus.Online_Local ||
                            status == DeviceConnectionStatus.Offline_ConnectPullOut)
                    {
                        InitLocalQueryList();
                    }
                    else
                    {
                        SendBackNoSDCard();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
                // Any exception while preparing the scan is reported to query listeners as
                // UnknownError with no list.
                if (QueryDataCompleted != null)
                {
                    QueryDataCompleted.Invoke(this, new EBookQueryEventArgs()
                    {
                        statusCode = FileTransferStatusCode.UnknownError,
                        statusString = null,
                        eBookList = null
                    });
                }
            }
        }

        private void SendBackNoSDCard()
        {
            if (QueryDataCompleted != null)
            {
                QueryDataCompleted.Invoke(this, new EBookQueryEventArgs()
                {
                    statusCode = FileTransferStatusCode.NoSDCard,
                    statusString = null,
                    eBookList = null
                });
            }
        }

        /// <summary>
        /// Maps each device-style scan directory to the local disk by replacing "/sdcard/" with the
        /// current disk root and slashes with backslashes. It then collects files with the e-book
        /// extensions. The two true flags are passed to GetFiles as they are. A null array gives an
        /// empty list.
        /// </summary>
        public static List<FileInfo> GetLocalFileList(String[] scanDir)
        {
            LocalDiskModel model = new LocalDiskModel();
            List<FileInfo> fileInfoList = new List<FileInfo>();
            if (scanDir != null)
            {
                for (int i = 0; i < scanDir.Length; i++)
                {
                    String path = scanDir[i].Replace(
                        "/sdcard/",
                            model.GetCurrentDiskRootDirectory())
                            .Replace("/", "\\");
                    List<FileInfo> listTmp = new List<FileInfo>();

                    model.GetFiles(path,
                        DALMEVIA.PCSuit.Consts.MediaFormats.EBook.extensions, true,
                        true, ref listTmp);
                    fileInfoList.AddRange(listTmp);
                }
            }
            return fileInfoList;
        }

        /// <summary>
        /// Builds the cache list from local FileInfo entries. Each _id is the file's index in the
        /// combined list. A file whose fields throw stays in the list partly filled. The result
        /// replaces the cache and is always reported as Success.
        /// </summary>
        private void InitLocalQueryList()
        {
            List<FileInfo> fileInfoList = GetLocalFileList(DALMEVIA.PCSuit.Consts.MediaFormats.EBook.currentScanDir);

            List<EBook> eBooksList = new List<EBook>();
            if (fileInfoList != null)
            {
                for (int i = 0; i < fileInfoList.Count; i++)
                {
                    try
                    {
                        FileInfo item = fileInfoList[i];
                        EBook eBook = new EBook();
                        eBooksList.Add(eBook);
                        eBook._id = i.ToString();
                        eBook.path = item.FullName;
                        eBook.displayName = item.Name;
                        eBook.title = Path.GetFileNameWithoutExtension(eBook.displayName);
                        eBook.extension = Path.GetExtension(eBook.displayName);
                        eBook.sizeLong = item.Length;
                        eBook.size = TypeConvert.SetBytesSizetoSizeString(eBook.sizeLong);
                        eBook.date_modified = item.LastWriteTime.ToString();
                        // Same 14-day Recent rule as for device rows, here based on the file's
                        // LastWriteTime.
                        if (DateTime.Now.Subtract(item.LastWriteTime).Days <= 14)
                        {
                            eBook.type = EBook.Type.Recent;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalException.GetInstance().Handle(ex);
                    }
                }
            }
            CacheEBookSyn.GetInstance().SetEBooks(eBooksList);
            if (QueryDataCompleted != null)
            {
                QueryDataCompleted.Invoke(this, new EBookQueryEventArgs()
                {
                    statusCode = FileTransferStatusCode.Success,
                    eBookList = eBooksList,
                    statusString = null
                });
            }
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Creates a new provider whatever the current status, so the remote paths can be used
        /// after this call.
        /// </summary>
        public override void ReconnectNetwork()
        {
            mDataProvider = new DataProviderParse(this);
        }

        /// <summary>
        /// Stops the provider's connection but keeps the reference, so mDataProvider is still
        /// non-null afterwards.
        /// </summary>
        public override void StopNetworkConnection()
        {
            if (mDataProvider != null)
            {
                mDataProvider.StopConnection();
            }
        }

        /// <summary>
        /// Clearing the cache makes the next Query scan again instead of serving the old list.
        /// </summary>
        public override void Refresh()
        {
            CacheEBookSyn.GetInstance().SetEBooks(null);
        }

        #endregion
    }
}
