/*
 * Lists, renames and deletes e-books on a connected phone, and keeps the results in the shared
 * CacheEBookSyn cache. In MTP or WPD mode it builds device commands and sends them. In the USB
 * modes it works on the local disk directly. The public Async methods queue work on the thread
 * pool. Remote branches record each command's message id in a per-operation list, plus the
 * original request for edits and deletes, before sending. Replies arrive through OnDataReceived
 * and failures through the error callbacks; the owning list is found, the cache is updated and the
 * matching completion event is raised once through SendCompleteEvent.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using App.FileTransfers;
using CoreUtils.Common;
using DALMEVIA.PCSuit.DataStruct;
using QueryResultArgs = App.Transfer.EBookListEvents.EBookListStatusEventArgs;
using EditResultArgs = App.Transfer.EBookEvents.EBookStatusEventArgs;
using FileTransferStatusEventArgs = App.Transfer.DeletedEBookEvents.DeletedEBookListEventArgs;
using EditRequest = DALMEVIA.PCSuit.View.EBook.EditEBookData;

namespace EBookSync
{
    using CacheStatus = DALMEVIA.PCSuit.CacheWatcher.CacheStatus;
    using CacheEBookSyn = DALMEVIA.PCSuit.CacheEBookSyn;
    using DALMEVIA.PCSuit.Cache;
    using DALMEVIA.PCSuit.UserLog.Data;
    using LogEx = CoreUtils.Common.LogEx;
    using TypeConvert = CoreUtils.Common.TypeConvert;

    class EBookAdapter : AdapterParent
    {
        /// <summary>
        /// Raised for query results. NotConnectedDevice also raises it with NetworkUnavailable,
        /// even when an edit or delete started the work. Handlers run on a thread-pool or
        /// transport-callback thread, not on the caller's thread.
        /// </summary>
        public event EventHandler<QueryResultArgs> QueryCompleted;
        public event EventHandler<FileTransferStatusEventArgs> DeleteCompleted;
        public event EventHandler<EditResultArgs> EditCompleted;
        public event EventHandler<EditResultArgs> NormalActionCompleted;

        /// <summary>
        /// Device-status singleton, read on each query to choose between the remote branch and the
        /// local-disk branch.
        /// </summary>
        CacheMultiDeviceStatus mPhoneSys;
        
        /// <summary>
        /// Performs file renames on the local disk in USB and USB_DK modes.
        /// </summary>
        LocalDiskConnectionHelper mLocalDiskModel;

        /// <summary>
        /// Lazily created by GetInstance and registered with AdapterWatcher when it is created.
        /// </summary>
        static EBookAdapter mInstance;

        /// <summary>
        /// Pending message ids, one list per operation kind. An id is added just before its command
        /// is sent. It is removed when the send fails or when SendCompleteEvent completes it, so
        /// each list holds only requests that are still waiting for a reply.
        /// </summary>
        List<int> mQueryMessageID;
        List<int> mEditMessageID;
        List<int> mDeleteMessageID;
        /// <summary>
        /// Maps a pending edit id to its request so the reply can rename the right cache item.
        /// Entries are removed when the reply or error is handled.
        /// </summary>
        Dictionary<int, EditRequest> mEditIdMapSourData;
        /// <summary>
        /// Maps a pending delete id to the full array of e-book ids the caller asked to delete.
        /// Reply columns are matched to this array by position.
        /// </summary>
        Dictionary<int, string[]> mDeleteIdMapSourData;

        /// <summary>
        /// Creates the adapter on first use and registers it with AdapterWatcher, which is
        /// presumably how the transport callbacks reach it. Later calls return the same object.
        /// </summary>
        public static EBookAdapter GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new EBookAdapter();
                AdapterWatcher.GetInstance().AddAdapterItem(mInstance);
            }
            return mInstance;
        }

        EBookAdapter()
        {
            // Caches the status singleton; the connection mode is read again on every operation,
            // not fixed here.
            mPhoneSys = CacheMultiDeviceStatus.GetInstance();
            if (mPhoneSys.GetConnectedStatus() != DeviceConnectionStatus.USB)
            {
                mPhoneSys.GetConnectedStatus();
            }
            // Every collection is created here, so the later null checks on them never fail for an
            // instance built by this constructor.
            mLocalDiskModel = new LocalDiskConnectionHelper();

            mEditMessageID = new List<int>();
            mDeleteMessageID = new List<int>();
            mQueryMessageID = new List<int>();

            mEditIdMapSourData = new Dictionary<int, EditRequest>();
            mDeleteIdMapSourData = new Dictionary<int, string[]>();
        }

        public override void OnDataReceived(byte[] data)
        {
            // A reply is parsed and routed by ProcessReceivedData on the thread that delivers the
            // callback.
            ProcessReceivedData(data);
        }

        public override void OnDataReceivedError(int messageId)
        {
            // A receive failure is treated as a failure of whichever pending request owns the id.
            ErrorHander(messageId);
        }

        public override void OnDataSent(int messageId)
        {
            LogEx.TRACE("[EBookLocalLog]", "Data sent: " + messageId);
        }

        public override void OnDataSendError(int messageId)
        {
            ErrorHander(messageId);
        }

        /// <summary>
        /// Checks the id against each pending list under that list's own lock. Each flag is set
        /// independently, so an id found in several lists sets several flags. An id found in none
        /// leaves all three false, and the reply is then ignored.
        /// </summary>
        private void SeparateOperationType(int messageId, out bool isQuery, out bool isEdit, out bool isDelete)
        {
            isQuery = false;
            isEdit = false;
            isDelete = false;
            if (mQueryMessageID != null)
                lock (mQueryMessageID)
                {
                    if (mQueryMessageID.Contains(messageId))
                    {
                        isQuery = true;
                    }
                }
            if (mEditMessageID != null)
                lock (mEditMessageID)
                {
                    if (mEditMessageID.Contains(messageId))
                    {
                        isEdit = true;
                    }
                }
            if (mDeleteMessageID != null)
                lock (mDeleteMessageID)
                {
                    if (mDeleteMessageID.Contains(messageId))
                    {
                        isDelete = true;
                    }
                }
            return;
        }

        /// <summary>
        /// A transport error callback for a message id is treated as a failure of whichever request owns
        /// that id.
        /// </summary>
        private void ErrorHander(int messageId)
        {
            // The same warning is logged for receive and send errors alike.
            LogEx.WARN("[EBookLocalLog]", "NotifyError, connection lost");

            bool isQuery;
            bool isEdit;
            bool isDelete;
            SeparateOperationType(messageId, out isQuery, out isEdit, out isDelete);
            // Transport errors are reported with DataTableException, the same code used for an
            // unreadable reply.
            HandleMethodFailure(isQuery, isEdit, isDelete, messageId, FileTransferStatusCode.DataTableException);
        }

        private void HandleMethodFailure(bool isQuery, bool isEdit, bool isDelete,
            int messageId, FileTransferStatusCode statusCode)
        {
            if (isQuery)
            {
                // The query failure carries no list, only the Query_Failed string.
                SendCompleteEvent(ref mQueryMessageID, messageId, statusCode,
                        ResourcesEBook.Query_Failed,
                        null, QueryCompleted, null, null, null, null);
            }

            if (isEdit)
            {
                EBook item = null;
                EditRequest sourData = null;
                // The edit map entry is taken out first, so the reported item is the cache entry
                // with its old name unchanged.
                if (mEditIdMapSourData != null)
                    lock (mEditIdMapSourData)
                    {
                        if (mEditIdMapSourData.ContainsKey(messageId))
                        {
                            sourData = mEditIdMapSourData[messageId];
                            mEditIdMapSourData.Remove(messageId);
                        }
                    }
                if (sourData != null)
                {
                    item = CacheEBookSyn.GetInstance().GetEBookItem(sourData.id);
                }
                SendCompleteEvent(ref mEditMessageID, messageId, statusCode, ResourcesEBook.Edit_Failed,
                        null, null, EditCompleted, item, null, null);
            }

            // On a delete failure, every id in the original request is looked up and reported as
            // not deleted. Nothing is removed from the cache.
            if (isDelete)
            {
                List<EBook> deleteUnsuccessList = null;
                string[] sourData;
                if (mDeleteIdMapSourData != null)
                {
                    sourData = null;
                    lock (mDeleteIdMapSourData)
                    {
                        if (mDeleteIdMapSourData.ContainsKey(messageId))
                        {
                            sourData = mDeleteIdMapSourData[messageId];
                            mDeleteIdMapSourData.Remove(messageId);
                        }
                    }

                    for (int i = 0; i < sourData.Length; i++)
                    {
                        if (deleteUnsuccessList == null)
                        {
                            deleteUnsuccessList = new List<EBook>();
                        }
                        deleteUnsuccessList.Add(CacheEBookSyn.GetInstance().GetEBookItem(sourData[i]));
                    }
                }
                // DeleteCompleted gets Delete_Failed plus the list of all requested items.
                SendCompleteEvent(ref mDeleteMessageID, messageId, statusCode,
                        ResourcesEBook.Delete_Failed,
                        null, null, null, null, DeleteCompleted, deleteUnsuccessList);
            }
        }

        public void ProcessReceivedData(byte[] data)
        {
            DataTable dataTable = null; //this must be dispose
            try
            {
                int messageId = 0;
                int statusCode = 0;
                // Splits the raw reply into its message id, a status code and a DataTable; the id
                // decides which pending operation the table answers.
                TypeConvert.ByteToData(data, out messageId, out statusCode, out dataTable);

                bool isQuery;
                bool isEdit;
                bool isDelete;
                SeparateOperationType(messageId, out isQuery, out isEdit, out isDelete);

                #region // handle DataTable exception
                // A missing table or a status of -1 sends the request down the same failure path
                // as a transport error, and no reply data is used.
                if (dataTable == null)
                {
                    string DataTableDetail = messageId + ":"
                        + Resources.Received_DataTable_Null + "\n";

                    LogEx.ERROR("[EBookLocalLog]", "Trace from Model: "
                        + "Null Table Exception: " + DataTableDetail);

                    HandleMethodFailure(isQuery, isEdit, isDelete, messageId, FileTransferStatusCode.DataTableException);
                    return;
                }
                else if (statusCode == -1)
                {
                    string DataTableDetail = messageId + ": "
                        + Resources.Unsuccess_Operation + " \n";

                    LogEx.ERROR("[EBookLocalLog]", "Trace from Model: "
                        + "DataTableHeaderType.Type.Exception: " + DataTableDetail);

                    // With status -1, cell [0][0] of the first row holds the error type and cell
                    // [0][1] holds the detail; both are only logged.
                    LogEx.ERROR("[EBookLocalLog]", "DataTable Error Type: "
                        + TypeConvert.BinaryObjectToString(dataTable.Rows[0][0]));
                    LogEx.ERROR("[EBookLocalLog]", "DataTable Error Info: "
                        + TypeConvert.BinaryObjectToString(dataTable.Rows[0][1]));
                    HandleMethodFailure(isQuery, isEdit, isDelete, messageId, FileTransferStatusCode.DataTableException);
                    return;
                }
                #endregion

                #region // Add to List
                // Query reply: each row becomes one EBook. The cache is replaced with the new list
                // even when some rows failed to convert.
                if (isQuery)
                {
                    List<EBook> eBookList = null;
                    string statusString;
                    bool state = ConversionDataTableToList(dataTable, out statusString, out eBookList);

                    CacheEBookSyn.GetInstance().SetEBooks(eBookList);
                    if (eBookList != null)
                    {
                        EBookLog eBookLog = DALMEVIA.PCSuit.UserLog.DataLogHelper.GenerateEBookLog(eBookList);
                        DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(
                            eBookLog.GetClassName(), Newtonsoft.Json.JsonConvert.SerializeObject(eBookLog)), false);
                    }
                    // The event reports FileListSuccess only when every row converted. Otherwise
                    // it reports DataTableException, with the concatenated row error messages as
                    // statusString.
                    SendCompleteEvent(ref mQueryMessageID, messageId, state ?
                            FileTransferStatusCode.FileListSuccess : FileTransferStatusCode.DataTableException, 
                            statusString, eBookList, QueryCompleted, null, null, null, null);
                }
                else if (isEdit)
                {
                    EBook item;
                    // Edit reply: a non-null string in the first cell means the rename succeeded
                    // on the device.
                    string rs = TypeConvert.BinaryObjectToString(dataTable.Rows[0][0]);

                    EditRequest sourData = null;
                    if (mEditIdMapSourData != null)
                    {
                        lock (mEditIdMapSourData)
                        {
                            if (mEditIdMapSourData.ContainsKey(messageId))
                            {
                                sourData = mEditIdMapSourData[messageId];
                                mEditIdMapSourData.Remove(messageId);
                            }
                        }
                        item = null;
                        if (sourData != null)
                        {
                            if (rs != null)
                            {
                                // On success the cache entry takes the new name from the stored
                                // request; on failure the unchanged entry is returned.
                                item = CacheEBookSyn.GetInstance().UpdateEBookItemName(sourData);
                            }
                            else
                            {
                                item = CacheEBookSyn.GetInstance().GetEBookItem(sourData.id);
                            }
                        }
                    }
                    else
                    {
                        item = null;
                    }

                    // EditSuccess with no message, or OperationFailed with Edit_Failed; the item
                    // goes to the handler either way.
                    SendCompleteEvent(ref mEditMessageID, messageId,
                            rs != null ? FileTransferStatusCode.EditSuccess
                                    : FileTransferStatusCode.OperationFailed,
                            rs != null ? null
                                    : ResourcesEBook.Edit_Failed,
                            null, null, EditCompleted, item, null, null);
                }
                else if (isDelete)
                {
                    List<EBook> deleteUnsuccessList = null;
                    string[] sourData;
                    if (mDeleteIdMapSourData != null)
                    {
                        sourData = null;
                        lock (mDeleteIdMapSourData)
                        {
                            if (mDeleteIdMapSourData.ContainsKey(messageId))
                            {
                                sourData = mDeleteIdMapSourData[messageId];
                                mDeleteIdMapSourData.Remove(messageId);
                            }
                        }

                        // Column i of the first row answers for id sourData[i], so the column
                        // count must equal the number of ids stored for this request. The stored
                        // array is the caller's full id list, not the filtered path list that was
                        // sent, so ids missing from the cache make the counts differ.
                        if (dataTable != null && dataTable.Columns.Count == sourData.Length)
                        {
                            for (int i = 0; i < dataTable.Columns.Count; i++)
                            {
                                // A null cell means that file was not deleted. The item stays in
                                // the cache and is added to the unsuccessful list, while a
                                // non-null cell removes the item from the cache.
                                if (TypeConvert.BinaryObjectToString(dataTable.Rows[0][i]) == null)
                                {
                                    if (deleteUnsuccessList == null)
                                    {
                                        deleteUnsuccessList = new List<EBook>();
                                    }
                                    deleteUnsuccessList.Add(CacheEBookSyn.GetInstance().GetEBookItem(sourData[i]));
                                }
                                else
                                {
                                    CacheEBookSyn.GetInstance().DeleteBookItem(sourData[i]);
                                }
                            }
                        }
                        else
                        {
                            LogEx.ERROR("[EBookLocalLog]",
                                    "Delete Callback count didn't equal with Sent count!!!");
                        }
                    }
                    // DeleteSuccess is reported even when some files failed; those are in
                    // deleteUnsuccessList. After a count mismatch the list is null.
                    SendCompleteEvent(ref mDeleteMessageID, messageId, FileTransferStatusCode.DeleteSuccess,
                            null, null, null, null, null, DeleteCompleted, deleteUnsuccessList);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Parsing and handler exceptions are passed to the global handler. No completion
                // event is raised for that message, but its id is still removed only if
                // SendCompleteEvent already ran.
                GlobalException.GetInstance().Handle(ex);
            }
            finally
            {
                // The table is disposed on every path, including the early returns.
                if (dataTable != null)
                {
                    dataTable.Dispose();
                }
            }
        }

        /// <summary>
        /// Expects columns in this order: display name, path, size in bytes, and a modified
        /// timestamp parsed as a long. An empty or null table returns true with a null list.
        /// </summary>
        private bool ConversionDataTableToList(DataTable dataTable, out string errorInfo, out List<EBook> eBookList)
        {
            errorInfo = null;
            eBookList = null;
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                eBookList = new List<EBook>();
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    EBook eBook = new EBook();
                    // The book is added before its fields are filled, so a row that throws stays
                    // in the list only partly set.
                    eBookList.Add(eBook);
                    try
                    {
                        // The id is the row index as text; for example, the fourth row gets "3".
                        // Ids are only stable until the next query replaces the list.
                        eBook._id = i.ToString();
                        eBook.displayName = TypeConvert.BinaryObjectToString(dataTable.Rows[i][0]);
                        // For a display name of "Novel.epub", title becomes "Novel" and extension
                        // ".epub".
                        eBook.title = Path.GetFileNameWithoutExtension(eBook.displayName);
                        eBook.extension = Path.GetExtension(eBook.displayName);

                        eBook.path = TypeConvert.BinaryObjectToString(dataTable.Rows[i][1]);

                        string sizeStr = TypeConvert.BinaryObjectToString(dataTable.Rows[i][2]);
                        // If the size text does not parse, sizeLong is left at 0 and size stays
                        // unset.
                        if (long.TryParse(sizeStr, out eBook.sizeLong))
                        {
                            eBook.size = TypeConvert.SetBytesSizetoSizeString(eBook.sizeLong);
                        }

                        string modifiedStr = TypeConvert.BinaryObjectToString(dataTable.Rows[i][3]);
                        if (modifiedStr != null)
                        {
                            DateTime dtModified = TypeConvert.GetStandardLocalTime(long.Parse(modifiedStr));
                            eBook.date_modified = dtModified.ToString();

                            // TimeSpan.Days is truncated, so a file changed 14 days and 23 hours
                            // ago still counts as Recent. So does a timestamp in the future, whose
                            // Days value is negative.
                            if ((DateTime.Now.Subtract(dtModified)).Days <= 14)
                            {
                                eBook.type = EBook.Type.Recent;
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        GlobalException.GetInstance().Handle(ex);
                        // Appending to the null string starts the message text. Any row error
                        // makes the method return false, but the remaining rows are still
                        // converted.
                        errorInfo += ex.Message;
                    }
                }
            }

            if (errorInfo == null) return true;
            else return false;
        }

        /// <summary>
        /// The id is checked and removed in one locked step, so only the first of a reply and an
        /// error for the same id raises an event. Later ones find the id gone and do nothing.
        /// Callers pass one non-null handler matching the list; a handler is null when no one has
        /// subscribed to that event.
        /// </summary>
        private void SendCompleteEvent(ref List<int> idList, int messageId, FileTransferStatusCode statusCode,
            string statusString, List<EBook> eBookList,
            EventHandler<QueryResultArgs> queryEvent, EventHandler<EditResultArgs> editEvent,
            EBook item,
            EventHandler<FileTransferStatusEventArgs> deleteEvent, List<EBook> deletedUnsuccessList)
        {
            bool bProcessed = false;
            lock (idList)
            {
                if (idList != null && idList.Contains(messageId))
                {
                    idList.Remove(messageId);
                    bProcessed = true;
                }
            }
            if (bProcessed)
            {
                if (queryEvent != null)
                {
                    queryEvent(this,
                        new QueryResultArgs { statusCode = statusCode, statusString = statusString, eBookList = eBookList });
                }
                if (editEvent != null)
                {
                    editEvent(this,
                        new EditResultArgs { statusCode = statusCode, statusString = statusString, item = item });
                }
                if (deleteEvent != null)
                {
                    deleteEvent(this,
                         new FileTransferStatusEventArgs { deletedUnsuccessList = deletedUnsuccessList, statusCode = statusCode, statusString = statusString });
                    // Returning here only skips the trace log below.
                    return;
                }
                // This runs when the event chosen by the caller had no subscribers at all.
                if (queryEvent == null && editEvent == null && deleteEvent == null)
                {
                    LogEx.TRACE("[Image]", "DataCompleted function is null");
                }
            }
        }

        public void LoadEBooksAsync()
        {
            // No state is needed; QueryEvent decides between serving from the cache and starting a
            // new scan.
            ThreadPool.QueueUserWorkItem(new WaitCallback(QueryEvent), null);
        }

        public EBook GetEBook(string id)
        {
            return CacheEBookSyn.GetInstance().GetEBookItem(id);
        }

        public void EditEBookAsync(EditRequest request)
        {
            // The request is passed as the work-item state and cast back in EditEvent. Completion
            // arrives later through EditCompleted or, when no device is connected, through
            // QueryCompleted.
            ThreadPool.QueueUserWorkItem(new WaitCallback(EditEvent), request);
        }
        public void DeleteEBooksAsync(string[] id)
        {
            // The id array becomes the work-item state. It is both the list of books to delete
            // and, in remote mode, the stored request used to match reply columns.
            ThreadPool.QueueUserWorkItem(new WaitCallback(DeleteEvent), id);
        }

        /// <summary>
        /// Turns a device path into a local one. For example, "/sdcard/Books/a.txt" becomes the
        /// storage device name followed by "Books\a.txt", and any forward slashes in that name also
        /// become backslashes. With no storage device the name is null, and String.Replace then
        /// just removes "/sdcard/".
        /// </summary>
        private void ChangePathFormat(ref string path)
        {
            if (path.StartsWith("/sdcard"))
            {
                string sdcardName = null;
                IDeviceMonitor monitor = ConnectionMgr.GetInstance().GetDeviceMonitor();
                StorageDevice device = monitor.ConnectedStorageDevice;
                if (device != null)
                {
                    sdcardName = device.name;
                }
                path = path.Replace("/sdcard/", sdcardName);
                path = path.Replace("/", "\\");
            }
        }

        public EBook AddEBook(EBook eBook)
        {
            DeviceConnectionStatus status = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
            // Only the USB modes rewrite paths, because only there does the cache hold local-disk
            // paths. A non-null book must have a non-null path in these modes.
            if (status == DeviceConnectionStatus.USB || status == DeviceConnectionStatus.USB_DK)
            {
                if (eBook != null && eBook.path.StartsWith("/sdcard"))
                {
                    ChangePathFormat(ref eBook.path);
                }
            }

            return CacheEBookSyn.GetInstance().AddEBookItem(eBook);
        }

        public bool ContainsEBook(EBook item)
        {
            // A null item is reported as absent without asking the cache.
            if (item == null) return false;
            return CacheEBookSyn.GetInstance().Contains(item);
        }

        private void EditEvent(object arg)
        {
            // The connection mode is read once, before the request is handled; a mode change
            // during the edit is not seen.
            DeviceConnectionStatus status = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
            EditRequest mBook = (EditRequest)arg;
            if (mBook != null)
            {
                EBook item = CacheEBookSyn.GetInstance().GetEBookItem(mBook.id);
                if (status == DeviceConnectionStatus.WPD || status == DeviceConnectionStatus.MTP)
                {

                    // An id that is not in the cache is dropped with no completion event.
                    if (item == null) return;
                    int messageId = -1;
                    // The new path keeps everything before the last occurrence of the display
                    // name. For example, "/sdcard/Books/old.epub" with display name "old.epub" and
                    // new name "new" becomes "/sdcard/Books/new.epub". The path must contain the
                    // display name, or Substring gets -1 and throws.
                    int lastIndexOf = item.path.LastIndexOf(item.displayName);
                    string path = item.path.Substring(0, lastIndexOf) + mBook.newName + item.extension;

                    byte[] data = CmdBuilder.BuildEditEBookItemCmd(item.path, path, ref messageId);
                    // A message id still at -1 means no command was built, and nothing is sent.
                    if (messageId != -1)
                    {
                        // The id and the request are recorded before sending, so a reply that
                        // arrives at once can already be matched.
                        lock (mEditMessageID)
                        {
                            mEditMessageID.Add(messageId);
                        }
                        lock (mEditIdMapSourData)
                        {
                            mEditIdMapSourData.Add(messageId, mBook);
                        }
                        // When the send fails, both entries are removed and no EditCompleted is
                        // raised for this request.
                        if (!SendData(data))
                        {
                            lock (mEditMessageID)
                            {
                                mEditMessageID.Remove(messageId);
                            }
                            lock (mEditIdMapSourData)
                            {
                                mEditIdMapSourData.Remove(messageId);
                            }
                        }
                    }
                }
                else
                {
                    if (status == DeviceConnectionStatus.USB || status == DeviceConnectionStatus.USB_DK)
                    {
                        if (mLocalDiskModel != null)
                        {
                            EBook localItem = null;
                            bool isModify = false;
                            // The rename gets the cached item's path by reference, so the helper
                            // can update the stored path directly.
                            if (item != null && mLocalDiskModel.Rename(ref item.path, mBook.newName + item.extension))
                            {
                                isModify = true;
                                localItem = CacheEBookSyn.GetInstance().UpdateEBookItemName(mBook);
                            }
                            else
                            {
                                isModify = false;
                                localItem = CacheEBookSyn.GetInstance().GetEBookItem(mBook.id);
                            }
                            // Local edits complete at once, reporting EditSuccess or
                            // OperationFailed with the current cache item.
                            if (EditCompleted != null)
                            {
                                EditCompleted(this,
                                    new EditResultArgs { statusCode = isModify ? FileTransferStatusCode.EditSuccess
                                        : FileTransferStatusCode.OperationFailed, item = localItem, statusString = null });
                            }
                            return;
                        }
                    }

                    // Reached for any other connection mode; it raises QueryCompleted with
                    // NetworkUnavailable, not EditCompleted.
                    NotConnectedDevice();
                }
            }
        }

        private void DeleteEvent(object arg)
        {
            string[] deleteId = (string[])arg;
            if (deleteId != null)
            {
                DeviceConnectionStatus status = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                string[] path = null;
                if (deleteId != null)
                {
                    List<string> pathList = new List<string>();
                    EBook item = null;
                    // Ids not found in the cache add no path, so path can be shorter than
                    // deleteId.
                    foreach (string id in deleteId)
                    {
                        item = CacheEBookSyn.GetInstance().GetEBookItem(id);
                        if (item != null)
                        {
                            pathList.Add(item.path);
                        }
                    }
                    path = new string[pathList.Count];
                    pathList.CopyTo(path);
                }
                if (status == DeviceConnectionStatus.WPD || status == DeviceConnectionStatus.MTP)
                {
                    if (path == null) return;
                    int messageId = -1;
                    // The command lists only the found paths, while the map below stores the whole
                    // id array.
                    byte[] data = CmdBuilder.BuildDeleteEBookItemCmd(path, ref messageId);
                    if (messageId != -1)
                    {
                        lock (mDeleteMessageID)
                        {
                            mDeleteMessageID.Add(messageId);
                        }
                        lock (mDeleteIdMapSourData)
                        {
                            mDeleteIdMapSourData.Add(messageId, deleteId);
                        }
                        // When the send fails, the pending entries are removed and no
                        // DeleteCompleted is raised.
                        if (!SendData(data))
                        {
                            lock (mDeleteMessageID)
                            {
                                mDeleteMessageID.Remove(messageId);
                            }
                            lock (mDeleteIdMapSourData)
                            {
                                mDeleteIdMapSourData.Remove(messageId);
                            }
                        }
                    }
                }
                else if (status == DeviceConnectionStatus.USB || status == DeviceConnectionStatus.USB_DK)
                {
                    List<EBook> deleteUnsuccessList = null;
                    for (int i = 0; i < deleteId.Length; i++)
                    {
                        EBook delItem = CacheEBookSyn.GetInstance().GetEBookItem(deleteId[i]);
                        // Ids missing from the cache or with no path are skipped. They are neither
                        // deleted nor reported as unsuccessful.
                        if (delItem == null || delItem.path == null) continue;
                        if (FileUtil.SafeFileDelete(delItem.path))
                        {
                            CacheEBookSyn.GetInstance().DeleteBookItem(deleteId[i]);
                        }
                        else
                        {
                            if (deleteUnsuccessList == null)
                            {
                                deleteUnsuccessList = new List<EBook>();
                            }
                            deleteUnsuccessList.Add(CacheEBookSyn.GetInstance().GetEBookItem(deleteId[i]));
                        }
                    }

                    // Local deletes complete at once with DeleteSuccess; failed files are listed,
                    // and the list stays null when none failed.
                    if (DeleteCompleted != null)
                    {
                        FileTransferStatusEventArgs msg = new FileTransferStatusEventArgs();
                        msg.statusCode = FileTransferStatusCode.DeleteSuccess;
                        msg.statusString = null;
                        msg.deletedUnsuccessList = deleteUnsuccessList;
                        DeleteCompleted(this, msg);
                        return;
                    }

                }
                else
                {
                    // Other modes report NetworkUnavailable through QueryCompleted.
                    NotConnectedDevice();
                }

            }
        }

        private void QueryEvent(object arg)
        {
            // A cached list is returned straight away, with no device round trip, but only when
            // someone has subscribed to QueryCompleted.
            List<EBook> eBooks = CacheEBookSyn.GetInstance().GetEBooks();
            if (eBooks != null && QueryCompleted != null)
            {
                QueryCompleted(this, new QueryResultArgs { eBookList = eBooks, statusCode = FileTransferStatusCode.FileListSuccess, statusString = null });
                return;
            }
            // DATA_REQUESTING marks a scan as already running. A second call during that time
            // starts nothing, and its caller gets the result from the running scan, because
            // results go to every QueryCompleted subscriber.
            if (CacheEBookSyn.GetInstance().GetCacheStatus() != CacheStatus.DATA_REQUESTING)
            {
                CacheEBookSyn.GetInstance().SetCacheStatus(CacheStatus.DATA_REQUESTING);
                QueryEventWork(arg);
            }   
        }

        private void QueryEventWork(object arg)
        {
            try
            {
                DeviceConnectionStatus status = mPhoneSys.GetConnectedStatus();
                // Only MTP uses the remote scan; WPD falls through to NotConnectedDevice here,
                // though edits and deletes do accept WPD.
                if (status == DeviceConnectionStatus.MTP)
                {
                    // The cache is cleared before the reply arrives, so GetEBooks in the meantime
                    // does not return the previous list.
                    CacheEBookSyn.GetInstance().SetEBooks(null);

                    int messageId = -1;

                    // The scan directories are copied so the prefixing below leaves the shared
                    // constant array unchanged.
                    string[] path = new string[CoreUtils.Consts.MediaFormats.EBook.currentScanDir.Length];
                    CoreUtils.Consts.MediaFormats.EBook.currentScanDir.CopyTo(path, 0);

                    // When GetApiValue() is at least 8 and IsM9DeviceConnected is false, each
                    // directory gets "/mnt" in front; for example, "/Books" becomes "/mnt/Books".
                    if (AdapterParent.GetApiValue() >= 8)
                    {
                        for (int i = 0; i < path.Length; i++)
                        {
                            if (!TypeConvert.IsM9DeviceConnected())
                            {
                                path[i] = "/mnt" + path[i];
                            }
                        }
                    }
                    byte[] data = CmdBuilder.BuildGetEBooksCmd(path, CoreUtils.Consts.MediaFormats.EBook.extensions, ref messageId);

                    if (messageId != -1)
                    {
                        lock (mQueryMessageID)
                        {
                            mQueryMessageID.Add(messageId);
                        }
                        // On a send failure only the id is removed. No QueryCompleted is raised,
                        // and the cache status set by QueryEvent is not changed here.
                        if (!SendData(data))
                        {
                            lock (mQueryMessageID)
                            {
                                mQueryMessageID.Remove(messageId);
                            }
                        }
                    }
                }
                else if (status == DeviceConnectionStatus.USB || status == DeviceConnectionStatus.USB_DK)
                {
                    // USB modes scan the local disk at once and raise QueryCompleted themselves.
                    LocalDiskQueryAccess();
                }
                else
                {
                    NotConnectedDevice();
                }
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
                if (QueryCompleted != null)
                {
                    // Any exception in choosing or sending is reported as DataTableException with
                    // no list.
                    QueryCompleted(this, new QueryResultArgs { statusCode = FileTransferStatusCode.DataTableException, statusString = null, eBookList = null });
                }
            }
        }

        /// <summary>
        /// The single not-connected outcome shared by queries, edits and deletes, always raised as
        /// a query result.
        /// </summary>
        private void NotConnectedDevice()
        {
            if (QueryCompleted != null)
            {
                QueryCompleted(this,
                    new QueryResultArgs { statusCode = FileTransferStatusCode.NetworkUnavailable, statusString = null, eBookList = null });
            }
        }

        public static List<FileInfo> GetLocalEBookFiles(string[] searchPaths)
        {
            // Returns files under the given directories that match the e-book extension list,
            // using the local disk helper.
            List<FileInfo> allMatchedFilesList = LocalDiskConnectionHelper.GetLocalFileList(searchPaths, CoreUtils.Consts.MediaFormats.EBook.extensions);

            return allMatchedFilesList;
        }

        private void LocalDiskQueryAccess()
        {
            // The same scan-directory constants used for MTP are used here directly as local
            // paths, without the "/mnt" prefix.
            List<FileInfo> matchedFilesList = GetLocalEBookFiles(CoreUtils.Consts.MediaFormats.EBook.currentScanDir);
            List<EBook> eBookList = new List<EBook>();
            if (matchedFilesList != null)
            {
                for (int i = 0; i < matchedFilesList.Count; i++)
                {
                    try
                    {
                        FileInfo file = matchedFilesList[i];
                        EBook eBook = new EBook();
                        // The book is added before its fields are set, so a file that throws stays
                        // in the list partly filled and the loop continues.
                        eBookList.Add(eBook);
                        eBook._id = i.ToString();
                        eBook.path = file.FullName;
                        eBook.displayName = file.Name;
                        eBook.title = Path.GetFileNameWithoutExtension(eBook.displayName);
                        eBook.extension = Path.GetExtension(eBook.displayName);

                        eBook.sizeLong = file.Length;
                        eBook.size = TypeConvert.SetBytesSizetoSizeString(eBook.sizeLong);
                        eBook.date_modified = file.LastWriteTime.ToString();
                        // The same 14-day Recent rule as for device rows, measured from the file's
                        // last write time.
                        if ((DateTime.Now.Subtract(file.LastWriteTime)).Days <= 14)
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

            // The cache is replaced with the new list, even an empty one when no files matched.
            CacheEBookSyn.GetInstance().SetEBooks(eBookList);

            // eBookList is created above and never reset, so a user-action log entry is added
            // after every local scan.
            if (eBookList != null)
            {
                EBookLog eBookLog = DALMEVIA.PCSuit.UserLog.DataLogHelper.GenerateEBookLog(eBookList);
                DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(
                    eBookLog.GetClassName(), Newtonsoft.Json.JsonConvert.SerializeObject(eBookLog)), false);
            }

            // Local scans always report FileListSuccess; per-file errors go only to the global
            // handler.
            if (QueryCompleted != null)
            {
                QueryCompleted(this,
                    new QueryResultArgs { statusCode = FileTransferStatusCode.FileListSuccess, eBookList = eBookList, statusString = null });
            }
        }

        /// <summary>
        /// Does nothing; pending message ids stay recorded, so a late reply is still matched and
        /// raised.
        /// </summary>
        public override void DoNetworkTaskCancellation()
        {
            
        }

        /// <summary>
        /// Clears the cached list with the same call the MTP scan uses before a request; QueryEvent
        /// serves from the cache only when GetEBooks returns a list.
        /// </summary>
        public override void Refresh()
        {
            CacheEBookSyn.GetInstance().SetEBooks(null);
        }

    }
}
