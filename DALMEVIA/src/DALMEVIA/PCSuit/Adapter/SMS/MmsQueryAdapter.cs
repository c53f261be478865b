/*
 * Fetches the phone's MMS list and turns each row of the reply into an SMS object flagged as MMS.
 * The batch goes into the SMS cache, and then the stored callback runs. The one shared instance
 * holds the callback and a copy of the caller's callback list between GetMmsList and the later
 * OnDataReceived, so calling GetMmsList again before the reply replaces both. ShowMmsOnPhone sends
 * a separate command, built here, that carries a thread id. Replies are told apart by header type:
 * 16 is the MMS list, -1 is an error report, and other types are ignored after the table checks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CoreUtils.Common;
using System.Web;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Adapter.SMS;

namespace DALMEVIA.PCSuit.Adapter.SMS {
    /// <summary>
    /// Query all the Calllog and Messages(including SMS or MMS) in phone.
    /// </summary>
    public class MmsQueryAdapter : AdapterParent
    {
        #region nine
        /// <summary>
        /// Receives the list copied in GetMmsList, handed back unchanged once an MMS reply has been
        /// cached.
        /// </summary>
        public delegate void MmsCallback(List<DALMEVIA.PCSuit.GetSMSCallback> callbacks);
        #endregion

        #region field
        /// <summary>
        /// Reply type whose first row carries an error type in column 0 and error info in column 1.
        /// </summary>
        private const int HeaderTypeException = -1;
        /// <summary>
        /// Header type that marks a reply as the MMS list and starts row parsing in OnDataReceived.
        /// </summary>
        private const int HeaderTypeGetMms = 16;
        /// <summary>
        /// Header type written into the command built by BuildShowMmsCmd.
        /// </summary>
        private const int HeaderTypeShowMms = 17;

        /// <summary>
        /// Replaced on each GetMmsList call and invoked only after a header-type-16 reply has been
        /// cached.
        /// </summary>
        private MmsCallback mCallback;
        /// <summary>
        /// Created once and refilled on each GetMmsList call, so the callback receives this
        /// adapter's own list object rather than the caller's.
        /// </summary>
        private List<DALMEVIA.PCSuit.GetSMSCallback> mSmsCallback;
        private static MmsQueryAdapter mInstance;
        #endregion

        #region four
        /// <summary>
        /// Creates the instance on first use and returns the same one afterwards; the private
        /// constructor leaves this as the only way to get one.
        /// </summary>
        public static MmsQueryAdapter GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new MmsQueryAdapter();
            }
            return mInstance;
        }

       

        private MmsQueryAdapter() 
        {
            // Created here so GetMmsList can Clear it without a null check.
            mSmsCallback = new List<DALMEVIA.PCSuit.GetSMSCallback>();
        }
        #endregion

        #region four
        

        /// <summary>
        /// set command to env
        /// </summary>
        private byte[] BuildShowMmsCmd(String threadId, ref int messageID)
        {

            try
            {
                CoreUtils.Network.WDDataTable.DataTableMarshal cmd = new CoreUtils.Network.WDDataTable.DataTableMarshal();
                // AddHeader takes messageID by ref, so the caller sees the id written here;
                // ShowMmsOnPhone compares it with -1 before sending.
                cmd.AddHeader(ref messageID, HeaderTypeShowMms, 1, 1);
                cmd.AddString(threadId);
                return cmd.GetBytes();
            }
            catch (Exception e)
            {
                LogEx.TRACE("[Provider]", e.Message + " stack:" + e.StackTrace);
                // The exception is logged and then rethrown with the same message, so
                // ShowMmsOnPhone's catch still sees it.
                throw new Exception(e.Message, e);
            }
        }

        #endregion

        #region interface

        public void GetMmsList(MmsCallback callback, List<DALMEVIA.PCSuit.GetSMSCallback> smsCallback)
        {
            mCallback = callback;

            // Cleared before copying, so a null smsCallback leaves the list empty instead of
            // keeping the previous call's entries.
            mSmsCallback.Clear();

            if (smsCallback != null)
            {
                mSmsCallback.AddRange(smsCallback);
            }
          
            try
            {
                // -1 serves as an unset marker; because && short-circuits, SendData runs only when
                // the builder replaced it.
                int messageId = -1;
                byte[] buffer = CmdBuilder.BuildGetMMSCmd(ref messageId);
                if ((messageId != -1) && SendData(buffer))
                {
                    LogEx.WARN("[SMS]", " Send Command to request mms Failed...");
                }
            }
            catch (Exception e)
            {
                // A build or send exception is only logged, and mCallback then never fires for
                // this request.
                LogEx.WARN("[SMS]", e.Message + e.StackTrace);

            }
        }

        public void ShowMmsOnPhone(string threadId)
        {
            try
            {
                int messageId = -1;
                byte[] buffer = BuildShowMmsCmd(threadId, ref messageId);
                if ((messageId != -1) && SendData(buffer))
                {
                    LogEx.WARN("[SMS]", " Send Command to request mms Failed...");
                }
            }
            catch (Exception e)
            {
                LogEx.WARN("[SMS]", e.Message + e.StackTrace);
            }
        }

        #endregion

        #region six

        /// <summary>
        /// call back to LibModel and Host
        /// </summary>
        /// <param name="data"></param>
        public override void OnDataReceived(byte[] data)
        {
            int id = 0;
            int type = 0;
            // Declared outside the try so the finally block can dispose it on every path.
            System.Data.DataTable dt = null;
            try
            {
                // Splits the raw reply into its message id, header type and data table.
                CoreUtils.Common.TypeConvert.ByteToData(data, out id, out type, out dt);

                // This check runs before the type check, so an error reply without rows is logged
                // as a null table; the finally block still disposes it.
                if ((dt == null) || (dt.Rows.Count == 0))//the data table have no data mean have errors or wrong
                {
                    string errorMsg = DALMEVIA.PCSuit.Properties.ResourceLibary.App_Retrieve_Failed;
                    LogEx.WARN("[Contact]", "Trace from Model: Null Table Exception: " + errorMsg);
                    return;
                }
                else if (type == HeaderTypeException)
                {
                    string errorMsg = DALMEVIA.PCSuit.Properties.ResourceLibary.App_Retrieve_Failed;
                    LogEx.ERROR("[Contact]", "Trace from Model: DataTableHeaderType.Type.Exception: " + errorMsg);
                    // An error reply's first row holds the error type in column 0 and the error
                    // info in column 1.
                    LogEx.ERROR("[Contact]", "DataTable Error Type: " + CoreUtils.Common.TypeConvert.BinaryObjectToString(dt.Rows[0][0]));
                    LogEx.ERROR("[Contact]", "DataTable Error Info: " + CoreUtils.Common.TypeConvert.BinaryObjectToString(dt.Rows[0][1]));

                }
                else if (type == HeaderTypeGetMms)
                {
                    List<DALMEVIA.PCSuit.SMS> list = new List<DALMEVIA.PCSuit.SMS>();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        try
                        {
                            DALMEVIA.PCSuit.SMS sms = new DALMEVIA.PCSuit.SMS();

                            // The row layout is: 0 id, 1 thread, 2 date, 3 read state, 4 subject,
                            // 5 address, 6 type, 7 person, 8 body, 9 count. The id gets "-mms"
                            // appended, so row id 42 becomes "42-mms".
                            sms.isMMS = true;
                            ((DALMEVIA.PCSuit.IDAttribute)sms)._id = CoreUtils.Common.TypeConvert.BinaryObjectToString(dt.Rows[i][0]) + "-mms";
                            sms.thread_id = CoreUtils.Common.TypeConvert.BinaryObjectToString(dt.Rows[i][1]);
                            // Appending "000" multiplies the value by 1000 as text, e.g.
                            // "1500000000" becomes 1500000000000. A non-numeric value throws and
                            // drops only this row.
                            sms.date = CoreUtils.Common.TypeConvert.GetStandardLocalTime(Int64.Parse(CoreUtils.Common.TypeConvert.BinaryObjectToString(dt.Rows[i][2]) + "000"));
                            // Any integer casts to the enum without a range check; only a
                            // non-numeric string throws and skips the row.
                            sms.read = (DALMEVIA.PCSuit.SMS.ReadState)(Convert.ToInt32(CoreUtils.Common.TypeConvert.BinaryObjectToString(dt.Rows[i][3])));
                            sms.subject = CoreUtils.Common.TypeConvert.BinaryObjectToString(dt.Rows[i][4]);
                            sms.address = CoreUtils.Common.TypeConvert.BinaryObjectToString(dt.Rows[i][5]);
                            sms.type = (DALMEVIA.PCSuit.SMS.Type)(Convert.ToInt32(CoreUtils.Common.TypeConvert.BinaryObjectToString(dt.Rows[i][6])));
                            sms.person = CoreUtils.Common.TypeConvert.BinaryObjectToString(dt.Rows[i][7]);
                            sms.body = CoreUtils.Common.TypeConvert.BinaryObjectToString(dt.Rows[i][8]);

                            int count;
                            // TryParse leaves count at 0 for an unparsable value, so a bad count
                            // does not drop the row.
                            int.TryParse(CoreUtils.Common.TypeConvert.BinaryObjectToString(dt.Rows[i][9]), out count);
                            sms.count = count;
                            // Every MMS row gets the same fixed status string.
                            sms.status = "-1";

                            list.Add(sms);
                        }
                        catch (Exception e)
                        {
                            // A failed row is logged and skipped, and the remaining rows are still
                            // parsed.
                            LogEx.ERROR("[SMS]", "mms parse failed   " + e.Message);
                        }

                    }
                    // The list is inserted even when every row failed and it is empty; the
                    // callback still runs afterwards.
                    DALMEVIA.PCSuit.CacheSMSSyn.GetInstance().InsertMMStoCache(list);
                    if (mCallback != null)
                    {
                        mCallback(mSmsCallback);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures outside row parsing, such as in ByteToData or the cache insert, end up
                // here, and the callback does not run.
                LogEx.TRACE("[MmsQueryAdapter]", "OnData failed " + e.Message);
            }
            finally
            {
                // Runs on the early return paths too, so the table is disposed for every reply.
                if (dt != null)
                {
                    dt.Dispose();
                    dt = null;
                }
            }

        }

        /// <summary>
        /// call back to LibModel and Host
        /// </summary>
        public override void OnDataReceivedError(int messageId)
        {

        }

        /// <summary>
        /// call back to LibModel and Host
        /// </summary>
        public override void OnDataSent(int messageId)
        {

        }

        /// <summary>
        /// call back to LibModel and Host
        /// </summary>
        public override void OnDataSendError(int messageId)
        {

        }
        /// <summary>
        /// Does nothing; the MMS list is requested only through GetMmsList.
        /// </summary>
        public override void Refresh()
        {
        }
        #endregion
    }

}
