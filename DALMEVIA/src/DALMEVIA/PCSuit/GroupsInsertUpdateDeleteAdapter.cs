/*
 * Sends group insert, update and delete requests to a connected device and turns the device's
 * asynchronous replies into one callback per operation. Each public entry point stores its
 * callback and queues a worker on the thread pool. The worker builds the raw request through
 * SQLBuilder, records the returned message id in that operation's id list and in messageMapID, and
 * then sends it. Replies reach OnData, and send or receive errors reach HandleFailedMessage; both
 * find which list owns the id, update the group cache on success and remove the id. A callback
 * fires when the last id of its list is removed, and a new call of the same kind replaces the
 * stored callback, temporary group and id list.
 */
namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// The adapter for GroupsInsertUpdateDeleteAdapter
    /// </summary>
    public class GroupsInsertUpdateDeleteAdapter : AdapterParent
    {
        /// <summary>
        /// 插入组操作的回调函数
        /// </summary>
        private DALMEVIA.PCSuit.InsertContactCallback insertCallback = null;

        /// <summary>
        /// 修改组操作的回调函数
        /// </summary>
        private DALMEVIA.PCSuit.BasicCallback updateCallback = null;

        /// <summary>
        /// 删除组操作的回调函数
        /// </summary>
        private DALMEVIA.PCSuit.BasicCallback deleteCallback = null;

        /// <summary>
        /// Receives exceptions caught anywhere in the adapter.
        /// </summary>
        private GlobalException globalException;

        /// <summary>
        /// Group cache, updated only when the device answers a message whose id is still a key in
        /// messageMapID.
        /// </summary>
        private DALMEVIA.PCSuit.CacheContactsSyn cacheContactsSyn;

        /// <summary>
        /// These three lists hold the message ids of insert, update and delete requests still
        /// waiting for a reply. Each worker run replaces its list with a new one, and each list
        /// also serves as the lock for its own contents, because workers add ids while replies
        /// remove them on other threads.
        /// </summary>
        private System.Collections.Generic.List<int> insertMessageID;
        private System.Collections.Generic.List<int> updateMessageID;
        private System.Collections.Generic.List<int> deleteMessageID;

        /// <summary>
        /// The group last handed to DoInsertGroup; OnData writes the returned id and a color into
        /// it before caching it.
        /// </summary>
        private DALMEVIA.PCSuit.Group tmpInsertGroup;
        /// <summary>
        /// The group last handed to DoUpdateGroup, pushed to the cache as sent when an update reply
        /// arrives.
        /// </summary>
        private DALMEVIA.PCSuit.Group tmpUpdateGroup;

        /// <summary>
        /// Collects one line per failed reply in the form "id: text \n". Each worker resets it, and
        /// EmptyToNull turns it into null before a success callback, so callers get null when no
        /// reply failed.
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// Maps each sent message id to the group id it concerns; for inserts the value is null,
        /// since the group has no id yet. The presence of a key is what tells OnData to update the
        /// cache, and keys are removed on reply or when sending fails.
        /// </summary>
        private System.Collections.Hashtable messageMapID;

        /// <summary>
        /// 组实例
        /// </summary>
        private static GroupsInsertUpdateDeleteAdapter instance = null;

        /// <summary>
        /// GroupsInsertUpdateDeleteAdapter
        /// </summary>
        private GroupsInsertUpdateDeleteAdapter() 
        {
            errorMessage = "";
            try
            {

                // globalException is obtained before anything else so that the catch below can
                // report failures in the later steps.
                globalException = GlobalException.GetInstance();
                cacheContactsSyn = DALMEVIA.PCSuit.CacheContactsSyn.GetInstance();
                messageMapID = new System.Collections.Hashtable();
            }
            catch (System.Exception err)
            {
                globalException.Handle(err);
            }
        }

        /// <summary>
        /// 单例模式
        /// </summary>
        /// <returns></returns>
        public static GroupsInsertUpdateDeleteAdapter GetInstance()
        {
            // Creates the instance on the first call and registers it with AdapterWatcher; later
            // calls return the same object.
            if (instance == null)
            {
                instance = new GroupsInsertUpdateDeleteAdapter();
                DALMEVIA.PCSuit.AdapterWatcher.GetInstance().AddAdapterItem(instance);
            }
            return instance;
        }

        /// <summary>
        /// 销毁当前实例
        /// </summary>
        ~GroupsInsertUpdateDeleteAdapter()
        {
            try
            {
                // Unregisters the static instance from AdapterWatcher on finalization, and passes
                // errors to globalException so that no exception leaves the finalizer.
                AdapterWatcher.GetInstance().RemoveAdapterItem(instance);
            }
            catch (System.Exception err)
            {
                globalException.Handle(err);
            }
        }

        public override void DoNetworkTaskCancellation()
        {
            // Cancellation from the network layer only releases the waiting callbacks, as
            // CancelCallbacks describes.
            CancelCallbacks();
        }

        public override void OnDataReceived(byte[] data)
        {
            // Every reply, for any operation kind, goes to OnData, which finds the owning
            // operation by message id.
            OnData(data);
        }

        public override void OnDataReceivedError(int messageId)
        {
            // A receive error and a send error are handled alike: the id is dropped, and if it was
            // the last one the failure callback runs.
            HandleFailedMessage(messageId);
        }

        /// <summary>
        /// Sending alone completes nothing; an operation ends only when its reply or an error
        /// removes its id.
        /// </summary>
        public override void OnDataSent(int messageId)
        {



        }

        public override void OnDataSendError(int messageId)
        {
            HandleFailedMessage(messageId);
        }

        /// <summary>
        /// 执行这个方法并不意味着该操作已经被取消 ( 再调用一次应该就可以取消成功了 ), 只不过是你不需要接收这些结果了
        /// </summary>
        private void CancelCallbacks()
        {
            // Each callback is copied to a local and its field cleared before the call, so the
            // same callback cannot fire twice if it starts a new operation or if a reply arrives
            // meanwhile. Id lists and messageMapID are left as they are, so later replies still
            // update the cache but find no callback and only log a warning.
            if (updateCallback != null)
            {
                DALMEVIA.PCSuit.BasicCallback tmpCallback = updateCallback;
                updateCallback = null;
                tmpCallback(DALMEVIA.PCSuit.Properties.ResourcesContact.Error_Network);
            }
            if (deleteCallback != null)
            {
                DALMEVIA.PCSuit.BasicCallback tmpCallback = deleteCallback;
                deleteCallback = null;
                tmpCallback(DALMEVIA.PCSuit.Properties.ResourcesContact.Error_Network);
            }
            if (insertCallback != null)
            {
                DALMEVIA.PCSuit.InsertContactCallback tmpCallback = insertCallback;
                insertCallback = null;
                tmpCallback(DALMEVIA.PCSuit.Properties.ResourcesContact.Error_Network, null);
            }
        }

        private void HandleFailedMessage(int messageId)
        {
            bool containInsert = false;
            bool containUpdate = false;
            bool containDelete = false;

            bool allDone = false;

            // The lookup checks insert, then update, then delete, and only the first match is
            // handled. The fixed failure text is reported only when this id was the last one
            // outstanding. Example: with delete ids 7 and 8 pending, a failure on 7 only removes
            // 7, and a later success on 8 calls the callback with errorMessage.
            FindMessageOwner(messageId, out containInsert, out containUpdate, out containDelete);
            if (containInsert)
            {
                lock (insertMessageID)
                {
                    insertMessageID.Remove(messageId);
                    if (insertMessageID.Count == 0)
                    {
                        allDone = true;
                    }
                }
                // The callback is invoked outside the lock, so the list is not held while caller
                // code runs.
                if (allDone)
                {
                    if (insertCallback != null)
                    {
                        DALMEVIA.PCSuit.InsertContactCallback tmp = insertCallback;
                        insertCallback = null;
                        tmp(DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Add_Group_Failed, null);
                    }
                }
            }
            else if (containUpdate)
            {
                lock (updateMessageID)
                {
                    updateMessageID.Remove(messageId);
                    if (updateMessageID.Count == 0)
                    {
                        allDone = true;
                    }
                }
                if (allDone)
                {
                    if (updateCallback != null)
                    {
                        DALMEVIA.PCSuit.BasicCallback tmp = updateCallback;
                        updateCallback = null;
                        tmp(DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Edit_Group_Failed);
                    }
                }
            }
            else if (containDelete)
            {
                lock (deleteMessageID)
                {
                    deleteMessageID.Remove(messageId);
                    if (deleteMessageID.Count == 0)
                    {
                        allDone = true;
                    }
                }
                if (allDone)
                {
                    if (deleteCallback != null)
                    {
                        DALMEVIA.PCSuit.BasicCallback tmp = deleteCallback;
                        deleteCallback = null;
                        tmp(DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Delete_Group_Failed);
                    }
                }
            }
        }

        /// <summary>
        /// The adapter keeps only the state of pending requests, so there is nothing to reload.
        /// </summary>
        public override void Refresh()
        {
        }

        /// <summary>
        /// 插入组
        /// </summary>
        /// <param name="group">插入的待插入组对象</param>
        /// <param name="func">回调函数</param>
        public void InsertGroup(DALMEVIA.PCSuit.Group group, DALMEVIA.PCSuit.InsertContactCallback func)
        {
            // A null group is answered at once on the calling thread. Otherwise the callback is
            // stored before the worker is queued, and InsertGroup returns before anything is sent.
            if (group != null)
            {
                insertCallback = func;
                System.Threading.ThreadPool.QueueUserWorkItem(DoInsertGroup, group);
            }
            else if (func != null)
            {
                func(DALMEVIA.PCSuit.Properties.Resources.Error_Input_Para, null);
            }
        }

        /// <summary>
        /// write the insert operations to the device
        /// </summary>
        /// <param name="newGroup">the group to be inserted</param>
        private void DoInsertGroup(object newGroup)
        {
            /* add new group */
            try
            {
                DALMEVIA.PCSuit.Group group = (DALMEVIA.PCSuit.Group)newGroup;
                // InsertUpdateGroup receives a null selection. With group._id null it builds an
                // insert, while a group that already has an _id would be sent as an update but
                // still tracked in insertMessageID.
                tmpInsertGroup = group;
                // The new list drops any ids still pending from an earlier insert, so their
                // replies no longer match an owner.
                insertMessageID = new System.Collections.Generic.List<int>();
                errorMessage = "";

                InsertUpdateGroup(group, null, ref insertMessageID);
            }
            catch (System.Exception ex)
            {
                CoreUtils.Common.LogEx.ERROR("[Contact]", "Exception catch from InsertGroup in Contacts Query Adapter");
                globalException.Handle(ex);
            }

        }

        /// <summary>
        /// 更新组
        /// </summary>
        /// <param name="group">更新的组对象</param>
        /// <param name="func">回调函数</param>
        public void UpdateGroup(DALMEVIA.PCSuit.Group group, DALMEVIA.PCSuit.BasicCallback func)
        {
            if (group != null)
            {
                // This follows the same pattern as InsertGroup. DoUpdateGroup calls the same
                // InsertUpdateGroup, which builds an update only when group._id is set, and
                // otherwise an insert that is tracked in updateMessageID.
                updateCallback = func;
                System.Threading.ThreadPool.QueueUserWorkItem(DoUpdateGroup, group);
            }
            else if (func != null)
            {
                func(DALMEVIA.PCSuit.Properties.Resources.Error_Input_Para);
            }
        }

        /// <summary>
        /// write the update operations to the device
        /// </summary>
        /// <param name="changedGroup">the group to be updated</param>
        private void DoUpdateGroup(object changedGroup)
        {
            try
            {
                DALMEVIA.PCSuit.Group group = (DALMEVIA.PCSuit.Group)changedGroup;
                if (group != null)
                {
                    tmpUpdateGroup = group;

                    // As with inserts, a fresh list stops earlier update ids from being matched.
                    updateMessageID = new System.Collections.Generic.List<int>();
                    errorMessage = "";

                    InsertUpdateGroup(group, null, ref updateMessageID);
                }
            }
            catch (System.Exception ex)
            {
                CoreUtils.Common.LogEx.ERROR("[Contact]", "Exception catch from UpdateGroup in Contacts Query Adapter");
                globalException.Handle(ex);
            }

        }

        /// <summary>
        /// 批量删除组
        /// </summary>
        /// <param name="groupID">待删除组的ID数组</param>
        /// <param name="func">回调函数</param>
        public void DeleteGroup(System.Collections.Generic.List<string> groupID, DALMEVIA.PCSuit.BasicCallback func)
        {
            if (groupID != null)
            {
                // A null list is rejected at once. An empty list queues a worker that sends
                // nothing, so its callback stays stored until CancelCallbacks runs or another
                // delete replaces it.
                deleteCallback = func;
                System.Threading.ThreadPool.QueueUserWorkItem(DoDeleteGroup, groupID);
            }
            else if (func != null)
            {
                func(DALMEVIA.PCSuit.Properties.Resources.Error_Input_Para);
            }
        }

        /// <summary>
        /// delete the group
        /// </summary>
        /// <param name="groupIdOrIds">the group to be deleted</param>
        private void DoDeleteGroup(object groupIdOrIds)
        {
            try
            {
                deleteMessageID = new System.Collections.Generic.List<int>();
                errorMessage = "";

                // Both DeleteGroup overloads use this worker, and it tells them apart by the
                // runtime type of the state object.
                if (groupIdOrIds is System.Collections.Generic.List<string>)
                {
                    System.Collections.Generic.List<string> groupIDs = (System.Collections.Generic.List<string>)groupIdOrIds;
                    foreach (string groupId in groupIDs)
                    {
                        // DeleteOneGroup returns false only when it caught an exception. The throw
                        // then stops the loop, leaves requests already sent tracked in
                        // deleteMessageID, and is logged by the catch below without calling the
                        // callback.
                        if (!DeleteOneGroup(groupId, ref deleteMessageID))
                        {
                            throw new System.Exception(DALMEVIA.PCSuit.Properties.Resources.Unsuccess_Operation);
                        }

                    }
                }
                else
                {
                    string groupId = (string)groupIdOrIds;
                    // For a single id the result is not checked, because DeleteOneGroup already
                    // logs its own failures.
                    DeleteOneGroup(groupId, ref deleteMessageID);
                }

            }
            catch (System.Exception ex)
            {
                CoreUtils.Common.LogEx.ERROR("[Contact]", "Exception catch from DeleteGroup<list> in Contacts Query Adapter");
                globalException.Handle(ex);
            }

        }

        /// <summary>
        /// 删除组
        /// </summary>
        /// <param name="groupID">待删除组的ID</param>
        /// <param name="func">回调函数</param>
        public void DeleteGroup(string groupID, DALMEVIA.PCSuit.BasicCallback func)
        {
            if (groupID != null)
            {
                // The single-id form stores the callback and queues the same worker as the list
                // overload.
                deleteCallback = func;
                System.Threading.ThreadPool.QueueUserWorkItem(DoDeleteGroup, groupID);
            }
            else if (func != null)
            {
                func(DALMEVIA.PCSuit.Properties.Resources.Error_Input_Para);
            }
        }

        public void DeleteAllGroups(DALMEVIA.PCSuit.BasicCallback func)
        {
            DeleteGroup((string)null, func);
        }

        private void FindMessageOwner(int messageId, out bool containInsert, out bool containUpdate, out bool containDelete)
        {
            // A list that is still null, because its operation has never run, is skipped. An id
            // found in none of the lists leaves all three flags false.
            containInsert = false;
            containUpdate = false;
            containDelete = false;

            if (insertMessageID != null)
            {
                lock (insertMessageID)
                {
                    if (insertMessageID.Contains(messageId))
                    {
                        containInsert = true;
                    }
                }
            }
            if (updateMessageID != null)
            {
                lock (updateMessageID)
                {
                    if (updateMessageID.Contains(messageId))
                    {
                        containUpdate = true;
                    }
                }
            }
            if (deleteMessageID != null)
            {
                lock (deleteMessageID)
                {
                    if (deleteMessageID.Contains(messageId))
                    {
                        containDelete = true;
                    }
                }
            }


        }

        public void OnData(byte[] data)
        {
            System.Data.DataTable dataTable = null;

            int messageId = 0, outputType = 0;

            try
            {
                // ByteToData splits the reply into the request's message id, a result type and a
                // table. A null or empty table counts as a failure: a line is appended to
                // errorMessage and the id goes through HandleFailedMessage.
                CoreUtils.Common.TypeConvert.ByteToData(data, out messageId, out outputType, out dataTable);
                if (dataTable == null || dataTable.Rows.Count == 0)
                {
                    errorMessage += (messageId + ": " + DALMEVIA.PCSuit.Properties.Resources.Received_DataTable_Null + " \n");
                    CoreUtils.Common.LogEx.ERROR("[Contact]", "dt is null: " + errorMessage);
                    HandleFailedMessage(messageId);
                    return;
                }
                // An exception-typed reply carries the error type in its first cell and its text
                // in its second; both are only logged before the failure path.
                if (outputType == (int)DataTableHeaderType.Type.Exception)
                {
                    errorMessage += (messageId + ": " + DALMEVIA.PCSuit.Properties.Resources.Unsuccess_Operation + " \n");
                    CoreUtils.Common.LogEx.ERROR("[Contact]", "DataTable Error Type: " + CoreUtils.Common.TypeConvert.BinaryObjectToString(dataTable.Rows[0][0]));
                    CoreUtils.Common.LogEx.ERROR("[Contact]", "DataTable Error Info: " + CoreUtils.Common.TypeConvert.BinaryObjectToString(dataTable.Rows[0][1]));
                    HandleFailedMessage(messageId);
                    return;
                }
                bool containInsert;
                bool containUpdate;
                bool containDelete;
                bool allDone = false;

                // An id that no list holds, for example after a newer operation replaced the list,
                // falls through every branch, and only the table is disposed.
                FindMessageOwner(messageId, out containInsert, out containUpdate, out containDelete);

                bool calInMemory = false;
                if (containInsert)
                {
                    // For an insert, the first cell of the first row holds the new row id. It
                    // becomes the group's _id and is also passed to the callback.
                    string contactId = CoreUtils.Common.TypeConvert.BinaryObjectToString(dataTable.Rows[0][0]);
                    lock (messageMapID)
                    {
                        // The entry is removed while the lock is held, so a duplicate reply with
                        // the same id does not cache the group a second time.
                        if (messageMapID.ContainsKey(messageId))
                        {
                            /* cached into memory. */
                            calInMemory = true;

                            tmpInsertGroup._id = contactId;
                            //根据ID填充颜色
                            int index = -1;
                            // A numeric id picks a color by cycling through GROUP_COLOR_RGB: with
                            // id "13" and a table of 8 colors, the index is 13 % 8 = 5. A
                            // non-numeric id leaves color_rgb unchanged.
                            if (int.TryParse(contactId, out index))
                            {
                                tmpInsertGroup.color_rgb = ContactsInfoProvider.GROUP_COLOR_RGB[index % ContactsInfoProvider.GROUP_COLOR_RGB.Length];
                            }

                            messageMapID.Remove(messageId);
                        }
                    }
                    if (calInMemory)
                    {
                        cacheContactsSyn.InsertCacheGroups(tmpInsertGroup);
                    }

                    calInMemory = false;
                    // Only the reply that empties the list triggers the callback, and the callback
                    // reports the id from that last reply.
                    lock (insertMessageID)
                    {
                        insertMessageID.Remove(messageId);
                        if (insertMessageID.Count == 0)
                        {
                            allDone = true;
                            errorMessage = EmptyToNull(errorMessage);
                        }
                    }
                    if (allDone)
                    {
                        if (insertCallback != null)
                        {
                            DALMEVIA.PCSuit.InsertContactCallback tmp = insertCallback;
                            insertCallback = null;
                            // errorMessage is null here unless some reply in this batch failed.
                            tmp(errorMessage, contactId);
                        }
                        else
                        {
                            CoreUtils.Common.LogEx.WARN("[Contact]", "CallbackDelegate function is null");
                        }
                    }


                }
                else if (containUpdate)
                {
                    calInMemory = false;
                    lock (messageMapID)
                    {
                        if (messageMapID.ContainsKey(messageId))
                        {
                            /* cached into memory. */
                            calInMemory = true;
                            messageMapID.Remove(messageId);
                        }
                    }

                    if (calInMemory)
                    {
                        // The cache is refreshed from the values the caller sent, not from the
                        // reply table.
                        cacheContactsSyn.UpdateCacheGroups(tmpUpdateGroup);
                    }
                    calInMemory = false;
                    lock (updateMessageID)
                    {
                        updateMessageID.Remove(messageId);
                        if (updateMessageID.Count == 0)
                        {
                            allDone = true;
                            errorMessage = EmptyToNull(errorMessage);
                        }
                    }
                    if (allDone)
                    {
                        if (updateCallback != null)
                        {
                            DALMEVIA.PCSuit.BasicCallback tmp = updateCallback;
                            updateCallback = null;
                            tmp(errorMessage);
                        }
                        else
                        {
                            CoreUtils.Common.LogEx.WARN("[Contact]", "CallbackDelegate function is null");
                        }
                    }


                }
                else if (containDelete)
                {
                    calInMemory = false;
                    string tmpGroupId = null;
                    lock (messageMapID)
                    {
                        if (messageMapID.ContainsKey(messageId))
                        {
                            /* cached into memory. */
                            calInMemory = true;
                            // For deletes, the map value is the group id that was sent, which the
                            // cache needs in order to find the entry.
                            tmpGroupId = (string)messageMapID[messageId];
                            messageMapID.Remove(messageId);
                        }
                    }

                    if (calInMemory)
                    {
                        // The cached entry is removed by the group MIME type string, the stored id
                        // and apiLevel.
                        cacheContactsSyn.DeleteCacheContacts("vnd.android.cursor.item/group", tmpGroupId, apiLevel);
                    }

                    calInMemory = false;
                    lock (deleteMessageID)
                    {
                        deleteMessageID.Remove(messageId);
                        if (deleteMessageID.Count == 0)
                        {
                            errorMessage = EmptyToNull(errorMessage);
                            allDone = true;
                        }
                    }
                    if (allDone)
                    {
                        if (deleteCallback != null)
                        {
                            DALMEVIA.PCSuit.BasicCallback tmp = deleteCallback;
                            deleteCallback = null;
                            tmp(errorMessage);
                        }
                        else
                        {
                            CoreUtils.Common.LogEx.WARN("[Contact]", "CallbackDelegate function is null");
                        }
                    }


                }
            }
            catch (System.Exception ex)
            {
                CoreUtils.Common.LogEx.ERROR("[Contact]", "Exception catch from OnData in Contacts Query Adapter");
                globalException.Handle(ex);
            }
            finally
            {
                // The table is disposed on every path, including early returns and caught
                // exceptions.
                if (dataTable != null)
                {
                    dataTable.Dispose();
                }
            }
        }

        /// <summary>
        /// Turns an empty error text into null so that success is reported as a null message; any
        /// other value, including null, is returned unchanged.
        /// </summary>
        private string EmptyToNull(string tmp)
        {
            if (tmp == "")
            {
                tmp = null;
            }
            return tmp;
        }

        /// <summary>
        /// 删除一个组
        /// </summary>
        /// <param name="groupID">待删除组ID</param>
        /// <param name="messageIDList"></param>
        private bool DeleteOneGroup(string groupID, ref System.Collections.Generic.List<int> messageIDList)
        {
            try
            {
                // If messageID is still -1 after the build, nothing was produced: nothing is sent
                // or tracked, and true is still returned.
                int messageID = -1;

                CoreUtils.Consts.TableQueryModel tableModel = CoreUtils.Consts.AndroidDataTables.getInstance()
                       .GetTable(GetGroupTable());

                // The row is addressed by appending the id to the table URI after a slash, with no
                // selection or arguments.
                byte[] data = SQLBuilder.BuildDeleteRawData(tableModel.URI + "/" + groupID, null, null, ref messageID);
                if (messageID != -1)
                {
                    // The id is registered in the list and in messageMapID before sending, so a
                    // reply that arrives at once can already be matched.
                    lock (messageIDList)
                    {
                        messageIDList.Add(messageID);
                    }
                    lock (messageMapID)
                    {
                        messageMapID.Add(messageID, groupID);
                    }
                    // When SendData fails, HandleFailedMessage may fire the failure callback if
                    // this was the only outstanding id. The map entry is then dropped, so a late
                    // reply does not touch the cache.
                    if (!SendData(data))
                    {
                        HandleFailedMessage(messageID);
                        lock (messageMapID)
                        {
                            messageMapID.Remove(messageID);
                        }
                    }
                }
                return true;
            }
            catch (System.Exception ex)
            {
                CoreUtils.Common.LogEx.ERROR("[Contact]", "Exception catch from Delete in Contacts Query Adapter");
                globalException.Handle(ex);
                return false;
            }



        }

        /// <summary>
        /// 添加或修改一个组
        /// </summary>
        /// <param name="group">待添加或修改的组</param>
        /// <param name="selection">筛选器</param>
        /// <param name="messageIDList"></param>
        private void InsertUpdateGroup(DALMEVIA.PCSuit.Group group, string selection, ref System.Collections.Generic.List<int> messageIDList)
        {
            try
            {
                if (group != null)
                {
                    /* 判断待插入的记录是否为保留记录 */
                    if ((group.system_id != null && CoreUtils.Consts.AndroidDataTables.UnHandleGroupName.Contains(group.system_id.Trim())) ||
                     CoreUtils.Consts.AndroidDataTables.UnHandleGroupName.Contains(group.name.Trim()))
                    {
                        CoreUtils.Common.LogEx.ERROR("[Contact]", DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Group_Existed);
                        if (insertCallback != null)
                        {
                            DALMEVIA.PCSuit.InsertContactCallback tmpInsert = insertCallback;
                            insertCallback = null;
                            tmpInsert(null, null);
                        }
                        if (updateCallback != null)
                        {
                            DALMEVIA.PCSuit.BasicCallback tmpUpdate = updateCallback;
                            updateCallback = null;
                            tmpUpdate(null);
                        }
                        return;
                    }

                    CoreUtils.Consts.TableQueryModel tableModel = CoreUtils.Consts.AndroidDataTables.getInstance()
                            .GetTable(GetGroupTable());

                    string uri = tableModel.URI;

                    string[] projection = tableModel.InsertUpdateContents;

                    string[] values = null;
                    // Each values array must line up with InsertUpdateContents and
                    // InsertUpdateContentTypes position by position, and the two layouts hold 3
                    // and 7 entries. Any other table type throws NotSupportedException, which the
                    // catch below logs, and no callback runs.
                    if (GetGroupTable() == CoreUtils.Consts.AndroidDataTables.Type.Groups)
                    {
                        values = new string[] {
                        group.name,     //title
                        "1", //group_visible
                        group.system_id        //system_id
                    };
                    }
                    else if (GetGroupTable() == CoreUtils.Consts.AndroidDataTables.Type.GroupsV2)
                    {
                        values = new string[] {
                        group.name,     //title
                        "1", //group_visible
                        group.account_name,     //account_name
                        group.account_type,     //account_type
                        group.system_id,        //system_id
                        "1",     //deleted
                        group.name      //title_res
                    };
                    }
                    else
                    {
                        throw new System.NotSupportedException();
                    }

                    string[] conTypes = tableModel.InsertUpdateContentTypes;


                    int messageId = -1;
                    byte[] data = null;
                    // Only group._id decides between insert and update. A null id builds an
                    // insert; otherwise the id is appended to the URI and an update is built with
                    // the given selection.
                    if (group._id == null)
                    {
                        data = SQLBuilder.BuildInsertRawData(uri, projection, values, conTypes, ref messageId);
                    }
                    else
                    {
                        uri = uri + "/" + group._id;
                        /* This is a update, the parames Filter  must be null */
                        data = SQLBuilder.BuildUpdateRawData(uri, projection, values, selection, null, conTypes, ref messageId, true);
                    }
                    if (messageId != -1)
                    {
                        // The id goes into messageMapID and then the list, both before sending.
                        // The map value is group._id, which is null for an insert.
                        lock (messageMapID)
                        {
                            messageMapID.Add(messageId, group._id);
                        }
                        lock (messageIDList)
                        {
                            messageIDList.Add(messageId);
                        }
                        // Here the map entry is removed before HandleFailedMessage runs, the
                        // reverse of the order in DeleteOneGroup. Either way, the callback
                        // decision rests only on the id list.
                        if (!SendData(data))
                        {
                            lock (messageMapID)
                            {
                                messageMapID.Remove(messageId);
                            }
                            HandleFailedMessage(messageId);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                CoreUtils.Common.LogEx.ERROR("[Contact]", "Exception catch from InsertUpdateGroup in Contacts Query Adapter");
                globalException.Handle(ex);
            }
        }


    }
}
