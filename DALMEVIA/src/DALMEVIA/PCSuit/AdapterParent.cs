/*
 * Base class for adapters that exchange data-table frames with a connected phone and pick Android
 * table types by OS level. SendData passes the connection service this instance's
 * DataTransferStatusCallbak, which sorts each transfer status into one of four overridable hooks,
 * reading the message id from the frame header where needed. The API level, its numeric value and
 * the exception handler are static, so all adapter instances share them.
 * SetGlobalExceptionCallback has to run before replies arrive, or errors raised while a reply is
 * dispatched are dropped. SetAPILevel has to run before the table getters, or they use the default
 * level.
 */
namespace DALMEVIA.PCSuit
{
    using CoreUtils.Consts;
    using DALMEVIA.PCSuit.Network.ConnectionService;
    using CoreUtils.Network.ConnectionService;
    using CoreUtils.Network.TCP;
    using CoreUtils.Network.WDDataTable;
    using System;

    /// <summary>
    /// Base for adapters. The API level is static, so setting it on any adapter changes table
    /// selection for all of them.
    /// </summary>
    public abstract class AdapterParent
    {
        /// <summary>
        /// The default before any SetAPILevel call. It is not one of the listed cases, so every
        /// table getter returns the Android 4 value and apiValue stays 0.
        /// </summary>
        protected static AndroidOS.APILevel apiLevel = AndroidOS.APILevel.IceCreamSandwich;
        /// <summary>
        /// This stays 0 until the first SetAPILevel call. SetApiValue itself only ever writes 3 to
        /// 8 or -1.
        /// </summary>
        protected static int apiValue = 0;

        /// <summary>
        /// The constructor touches no static state, so creating another adapter leaves the current
        /// level and handler as they are.
        /// </summary>
        protected AdapterParent()
        {
        }

        /// <summary>
        /// Errors thrown while a reply is dispatched go to this handler (set by GlobalException).
        /// </summary>
        private static GlobalExceptionCallback globalExceptionCallback;

        /// <summary>
        /// There is only one slot, so a later call replaces the handler for every adapter. Passing
        /// null makes dispatch errors vanish, because the catch only calls a handler that is not
        /// null.
        /// </summary>
        public static void SetGlobalExceptionCallback(GlobalExceptionCallback callback)
        {
            globalExceptionCallback = callback;
        }

        /// <summary>
        /// Command and query builders of the current connection (ConnectionMgr).
        /// </summary>
        protected ICmdDataTableBuildService CmdBuilder
        {
            // Nothing is cached here. Each access asks ConnectionMgr again, so the builder always
            // belongs to whatever connection it holds at that moment.
            get { return ConnectionMgr.GetInstance().GetCmdBuildService(); }
        }

        /// <summary>
        /// This is looked up on each access, the same as CmdBuilder.
        /// </summary>
        protected ISQLDataTableBuildService SQLBuilder
        {
            get { return ConnectionMgr.GetInstance().GetSQLBuildService(); }
        }

        /// <summary>
        /// Adapters without their own link do nothing on reconnect and stop.
        /// </summary>
        public virtual void ReconnectNetwork()
        {
        }

        /// <summary>
        /// Refresh is the only abstract member, so every concrete adapter must supply it.
        /// </summary>
        public abstract void Refresh();

        public virtual void StopNetworkConnection()
        {
        }

        /// <summary>
        /// Sends one frame over the pooled connection; the reply comes back through
        /// DataTransferStatusCallbak. False when no connection service exists.
        /// </summary>
        protected virtual bool SendData(byte[] data)
        {
            // The service is fetched for each send. When it is null, the && stops before any call
            // is made and the method returns false.
            IConnectionService connectionService = ConnectionMgr.GetInstance().GetConnectionService();
            // The callback is bound to this instance, so the reply goes to this adapter's
            // overrides. The result is also false when the service's own SendData returns false.
            return connectionService != null && connectionService.SendData(data, this.DataTransferStatusCallbak);
        }

        /// <summary>
        /// Hands each transfer status to the matching handler: received data as is, the other
        /// states with the message id read from the frame header (-1 if there is none).
        /// </summary>
        public virtual void DataTransferStatusCallbak(IConnectionService.DataTransferStatus status, byte[] data)
        {
            // The try covers the overridden hooks as well as the header parsing. An exception
            // thrown inside an adapter's handler is caught here and does not reach the connection
            // service that called back.
            try
            {
                switch (status)
                {
                    // Only received data is passed on as raw bytes. The other statuses pass only
                    // the id. Any status not listed falls through with no effect.
                    case IConnectionService.DataTransferStatus.DATARECEIVED_OK:
                        OnDataReceived(data);
                        break;
                    case IConnectionService.DataTransferStatus.DATARECEIVED_FAIL:
                        // When the frame is null or empty, GetMessageID gives -1, so handlers must
                        // accept an id of -1.
                        OnDataReceivedError(GetMessageID(data));
                        break;
                    case IConnectionService.DataTransferStatus.DATASEND_OK:
                        OnDataSent(GetMessageID(data));
                        break;
                    case IConnectionService.DataTransferStatus.DATASEND_FAIL:
                        OnDataSendError(GetMessageID(data));
                        break;
                }
            }
            catch (Exception e)
            {
                // When no handler is set, the exception is swallowed and nothing signals the
                // failure.
                if (globalExceptionCallback != null)
                {
                    globalExceptionCallback(e);
                }
            }
        }

        /// <summary>
        /// GetMessageID is called only from inside the dispatcher's try, so anything ParseHeader
        /// throws on a bad header ends up in that catch. The type, row and column it reads are
        /// thrown away.
        /// </summary>
        private static int GetMessageID(byte[] data)
        {
            int messageID = -1, type, row, col;
            // Both null and zero-length input skip parsing and keep the -1 default.
            if (data != null && data.Length > 0)
            {
                DataTableMarshal marshal = new DataTableMarshal();
                marshal.SetBytes(data);
                marshal.ParseHeader(out messageID, out type, out row, out col);
            }
            return messageID;
        }

        /// <summary>
        /// The four hooks do nothing by default, so an adapter overrides only the outcomes it
        /// handles. An event with no override is dropped.
        /// </summary>
        public virtual void OnDataReceived(byte[] data)
        {
        }

        public virtual void OnDataReceivedError(int messageId)
        {
        }

        /// <summary>
        /// The id comes from the header of the bytes that the service hands back with the send
        /// status.
        /// </summary>
        public virtual void OnDataSent(int messageId)
        {
        }

        public virtual void OnDataSendError(int messageId)
        {
        }

        /// <summary>
        /// Called when the device link goes away; adapters with pending work cancel it here.
        /// </summary>
        public virtual void DoNetworkTaskCancellation()
        {
        }

        /// <summary>
        /// Because the fields are static, calling this on any adapter switches the tables for all
        /// of them. For example, SetAPILevel(Froyo) sets apiValue to 5, and GetPhoneTable then
        /// returns Android_2_2_DataList. An override that skips this body leaves apiValue out of
        /// step with apiLevel.
        /// </summary>
        public virtual void SetAPILevel(AndroidOS.APILevel level)
        {
            apiLevel = level;
            // SetApiValue reads apiLevel, so it must run after the assignment above.
            SetApiValue();
        }

        /// <summary>
        /// This instance method writes only the shared static field, so it acts the same whichever
        /// adapter calls it.
        /// </summary>
        protected void SetApiValue()
        {
            // Maps the known older levels to 3–8. Every other level, including the default,
            // becomes -1.
            switch (apiLevel)
            {
                case AndroidOS.APILevel.Eclair:
                    apiValue = 3;
                    return;
                case AndroidOS.APILevel.EclairMr1:
                    apiValue = 4;
                    return;
                case AndroidOS.APILevel.Froyo:
                    apiValue = 5;
                    return;
                case AndroidOS.APILevel.GIngerbread:
                    apiValue = 6;
                    return;
                case AndroidOS.APILevel.GIngerbreadMr1:
                    apiValue = 7;
                    return;
                case AndroidOS.APILevel.Honeycomb:
                    apiValue = 8;
                    return;
            }
            // This line is reached only when no case returned. For example, the default
            // IceCreamSandwich gives -1 here, even though apiValue is 0 before any call.
            apiValue = -1;
        }

        /// <summary>
        /// These static accessors let code with no adapter instance read the shared level and
        /// value.
        /// </summary>
        internal static int GetApiValue()
        {
            return apiValue;
        }

        internal static AndroidOS.APILevel GetApiLevel()
        {
            return apiLevel;
        }

        /// <summary>
        /// Every table getter below follows one pattern: Eclair levels use the 2.0/1.6 tables,
        /// Froyo through Honeycomb use the 2.2 tables, and any other level returns
        /// Android4CompanyList.
        /// </summary>
        protected AndroidDataTables.Type GetCompanyTable()
        {
            // For example, EclairMr1 gives the 2.0/1.6 company list, and GIngerbread gives the
            // shared 2.2 data list.
            switch (apiLevel)
            {
                case AndroidOS.APILevel.Eclair:
                case AndroidOS.APILevel.EclairMr1:
                    return AndroidDataTables.Type.Android2_0_and_1_6_CompanyList;

                case AndroidOS.APILevel.Froyo:
                case AndroidOS.APILevel.GIngerbread:
                case AndroidOS.APILevel.GIngerbreadMr1:
                case AndroidOS.APILevel.Honeycomb:
                    return AndroidDataTables.Type.Android_2_2_DataList;
            }
            // Later levels all share this one value.
            return AndroidDataTables.Type.Android4CompanyList;
        }

        /// <summary>
        /// From Froyo on, contact methods share the single 2.2 data list with company, group
        /// member, name, notes, phone and photo.
        /// </summary>
        protected AndroidDataTables.Type GetContactMethodsTable()
        {
            switch (apiLevel)
            {
                case AndroidOS.APILevel.Eclair:
                case AndroidOS.APILevel.EclairMr1:
                    return AndroidDataTables.Type.Android2_0_and_1_6_ContactMethodsList;

                case AndroidOS.APILevel.Froyo:
                case AndroidOS.APILevel.GIngerbread:
                case AndroidOS.APILevel.GIngerbreadMr1:
                case AndroidOS.APILevel.Honeycomb:
                    return AndroidDataTables.Type.Android_2_2_DataList;
            }
            return AndroidDataTables.Type.Android4CompanyList;
        }

        protected AndroidDataTables.Type GetGroupMemberTable()
        {
            switch (apiLevel)
            {
                case AndroidOS.APILevel.Eclair:
                case AndroidOS.APILevel.EclairMr1:
                    return AndroidDataTables.Type.Android2_0_and_1_6_GroupMembershipList;

                case AndroidOS.APILevel.Froyo:
                case AndroidOS.APILevel.GIngerbread:
                case AndroidOS.APILevel.GIngerbreadMr1:
                case AndroidOS.APILevel.Honeycomb:
                    return AndroidDataTables.Type.Android_2_2_DataList;
            }
            return AndroidDataTables.Type.Android4CompanyList;
        }

        /// <summary>
        /// Only this getter and GetPersonTable return something other than Android_2_2_DataList for
        /// the Froyo to Honeycomb levels.
        /// </summary>
        protected AndroidDataTables.Type GetGroupTable()
        {
            switch (apiLevel)
            {
                case AndroidOS.APILevel.Eclair:
                case AndroidOS.APILevel.EclairMr1:
                    return AndroidDataTables.Type.Android2_0_and_1_6_GroupList;

                case AndroidOS.APILevel.Froyo:
                case AndroidOS.APILevel.GIngerbread:
                case AndroidOS.APILevel.GIngerbreadMr1:
                case AndroidOS.APILevel.Honeycomb:
                    return AndroidDataTables.Type.Android_2_2_GroupList;
            }
            return AndroidDataTables.Type.Android4CompanyList;
        }

        /// <summary>
        /// At the Eclair levels, names use the same person list as GetPersonTable and
        /// GetNotesTable.
        /// </summary>
        protected AndroidDataTables.Type GetNameTable()
        {
            switch (apiLevel)
            {
                case AndroidOS.APILevel.Eclair:
                case AndroidOS.APILevel.EclairMr1:
                    return AndroidDataTables.Type.Android2_0_and_1_6_PersonList;

                case AndroidOS.APILevel.Froyo:
                case AndroidOS.APILevel.GIngerbread:
                case AndroidOS.APILevel.GIngerbreadMr1:
                case AndroidOS.APILevel.Honeycomb:
                    return AndroidDataTables.Type.Android_2_2_DataList;
            }
            return AndroidDataTables.Type.Android4CompanyList;
        }

        /// <summary>
        /// At the old levels, notes come from the person list. From Froyo on, they come from the
        /// shared data list.
        /// </summary>
        protected AndroidDataTables.Type GetNotesTable()
        {
            switch (apiLevel)
            {
                case AndroidOS.APILevel.Eclair:
                case AndroidOS.APILevel.EclairMr1:
                    return AndroidDataTables.Type.Android2_0_and_1_6_PersonList;

                case AndroidOS.APILevel.Froyo:
                case AndroidOS.APILevel.GIngerbread:
                case AndroidOS.APILevel.GIngerbreadMr1:
                case AndroidOS.APILevel.Honeycomb:
                    return AndroidDataTables.Type.Android_2_2_DataList;
            }
            return AndroidDataTables.Type.Android4CompanyList;
        }

        protected AndroidDataTables.Type GetPersonTable()
        {
            switch (apiLevel)
            {
                case AndroidOS.APILevel.Eclair:
                case AndroidOS.APILevel.EclairMr1:
                    return AndroidDataTables.Type.Android2_0_and_1_6_PersonList;

                case AndroidOS.APILevel.Froyo:
                case AndroidOS.APILevel.GIngerbread:
                case AndroidOS.APILevel.GIngerbreadMr1:
                case AndroidOS.APILevel.Honeycomb:
                    // For these levels the raw contact list goes with the "raw_contact" item type
                    // that GetPersonMineType returns.
                    return AndroidDataTables.Type.Android_2_2_RawContactList;
            }
            return AndroidDataTables.Type.Android4CompanyList;
        }

        /// <summary>
        /// Returns a URI for the old levels, a MIME item type for 2.2 through Honeycomb, and the
        /// literal "Invalid" for others. Callers must check for "Invalid".
        /// </summary>
        protected string GetPersonMineType()
        {
            switch (apiLevel)
            {
                case AndroidOS.APILevel.Eclair:
                case AndroidOS.APILevel.EclairMr1:
                    return "content://contacts/people";

                case AndroidOS.APILevel.Froyo:
                case AndroidOS.APILevel.GIngerbread:
                case AndroidOS.APILevel.GIngerbreadMr1:
                case AndroidOS.APILevel.Honeycomb:
                    return "vnd.android.cursor.item/raw_contact";
            }
            // Unlike the table getters, this one does not fall back to an Android 4 value. It
            // returns a marker string instead.
            return "Invalid";
        }

        protected AndroidDataTables.Type GetPhoneTable()
        {
            switch (apiLevel)
            {
                case AndroidOS.APILevel.Eclair:
                case AndroidOS.APILevel.EclairMr1:
                    return AndroidDataTables.Type.Android2_0_and_1_6_PhoneList;

                case AndroidOS.APILevel.Froyo:
                case AndroidOS.APILevel.GIngerbread:
                case AndroidOS.APILevel.GIngerbreadMr1:
                case AndroidOS.APILevel.Honeycomb:
                    return AndroidDataTables.Type.Android_2_2_DataList;
            }
            return AndroidDataTables.Type.Android4CompanyList;
        }

        /// <summary>
        /// Photos follow the same split as phones: their own list at the Eclair levels and the
        /// shared data list from Froyo to Honeycomb.
        /// </summary>
        protected AndroidDataTables.Type GetPhotoTable()
        {
            switch (apiLevel)
            {
                case AndroidOS.APILevel.Eclair:
                case AndroidOS.APILevel.EclairMr1:
                    return AndroidDataTables.Type.Android2_0_and_1_6_PhotoList;

                case AndroidOS.APILevel.Froyo:
                case AndroidOS.APILevel.GIngerbread:
                case AndroidOS.APILevel.GIngerbreadMr1:
                case AndroidOS.APILevel.Honeycomb:
                    return AndroidDataTables.Type.Android_2_2_DataList;
            }
            return AndroidDataTables.Type.Android4CompanyList;
        }
    }
}
