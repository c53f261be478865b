/*
 * Builds the binary request messages for a phone-side data provider (query, insert, update and
 * delete requests, plus command messages), and owns the ITCPConnection that ConnectionMgr hands
 * out for the receiver. Every public builder puts a new SerializeAndUnSerialize in the
 * thread-static mTable. Unless it rejects its input, it then writes a header (message id, command
 * code, a flag, a field count), appends its fields in a fixed order and returns the bytes. Nothing
 * is sent until the caller passes those bytes to SendData. The InitSubTable overloads turn string
 * lists, name/value pairs and DataTables into nested byte blocks that builders embed as binary
 * fields, and the ParseSubTable overloads read such blocks back. The constructor connects through
 * CreateConnection, and StopConnection or Close stop the client.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Diagnostics;

using Newtonsoft.Json;

using DALMEVIA.PCSuit.Network.ConnectionService;
using CoreUtils.Network.TCP;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Builds the request messages sent to the phone and owns the connection they travel over; each
    /// builder returns bytes and leaves sending to SendData.
    /// </summary>
    public class DataProviderParse
    {
        #region Fields
        /// <summary>
        /// Set only in the constructor and handed to ConnectionMgr to obtain mClient. A null
        /// receiver makes CreateConnection throw.
        /// </summary>
        private readonly ITCPReceiver mReceiver;
        /// <summary>
        /// The live connection that SendData, StopConnection and Close use. It stays null until
        /// GetConnection returns one, and stopping it does not set it back to null.
        /// </summary>
        private ITCPConnection mClient;
        /// <summary>
        /// Replaced by a fresh serializer in every builder, so messages never share state; one per
        /// thread, so builders running at once on one instance each fill their own table.
        /// </summary>
        [ThreadStatic]
        private static SerializeAndUnSerialize mTable;
        #endregion // Fields

        #region Constructors
        /// <summary>
        /// The connection is made during construction, so a DataProviderParse that exists always
        /// holds a non-null mClient from ConnectionMgr.
        /// </summary>
        public DataProviderParse(ITCPReceiver receiver)
        {
            try
            {
                // Must be assigned before CreateConnection runs, because that method reads
                // mReceiver and rejects null.
                mReceiver = receiver;
                CreateConnection();
            }
            catch (ConnectionException)
            {
                // A half-built connection is stopped before rethrowing so no socket is left open
                // when construction fails.
                if (mClient != null)
                    mClient.Stop();

                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
            catch (System.Configuration.ConfigurationErrorsException)
            {
                // Configuration errors are rethrown unchanged so callers can tell a bad setting
                // apart from a connection failure.
                throw;
            }
            catch (System.Exception ex)
            {
                // A general failure from CreateConnection arrives here already rewrapped with
                // "Stack: " text, so it is wrapped a second time and the final message carries two
                // stack sections.
                if (mClient != null)
                    mClient.Stop();

                // Other failures are rewrapped with the stack folded into the message; the
                // original exception is not kept as the inner exception.
                throw new Exception(ex.Message + "Stack: " + ex.StackTrace);
            }
        }
        #endregion // Constructors

        /// <summary>
        /// Stops the client that CreateConnection obtained. It returns at once if there is none,
        /// and it leaves mClient set, so a later Close calls Stop on the same client again.
        /// </summary>
        public void StopConnection()
        {
            if (mClient == null)
                return;

            // Errors while stopping are only logged, so shutdown always returns normally.
            try
            {
                mClient.Stop();
            }
            catch (Exception ex)
            {
                // Message and stack are joined with no separator before logging.
                TCPLog.e(ex.Message + ex.StackTrace);
            }

        }
        #region CreateConnection
        /// <summary>
        /// Create a connection which running(tcp, usb, net)
        /// </summary>
        private void CreateConnection()
        {
            try
            {
                // Checked before asking the manager, so a null receiver is reported through the
                // same ConnectionException path as a failed connection.
                if (mReceiver == null)
                {
                    throw new ConnectionException("UNknown exception");
                }

                // Null from the manager means no usable transport, which is turned into a
                // ConnectionException below.
                mClient = ConnectionMgr.GetInstance().GetConnection(mReceiver);

                if (mClient == null)
                {
                    throw new ConnectionException("Connection Fail");
                }
            }
            catch (ConnectionException)
            {
                // CreateConnection is only called from the constructor, where mClient starts null.
                // So mClient can be non-null here only if GetConnection succeeded just above.
                if (mClient != null)
                    mClient.Stop();

                throw;
            }
            catch (System.Configuration.ConfigurationErrorsException)
            {
                // Any configuration error in this block comes from ConnectionMgr before mClient is
                // assigned, so there is no client to stop.
                throw;
            }
            catch (System.Exception ex)
            {
                if (mClient != null)
                    mClient.Stop();

                // Becomes a plain Exception, so callers catching ConnectionException do not see it
                // as one.
                throw new Exception(ex.Message + "Stack: " + ex.StackTrace);
            }
        }
        #endregion // CreateConnection



        #region Close
        /// <summary>
        /// Close connection and all relative resources to release.
        /// </summary>
        public void Close()
        {
            // Close is the throwing counterpart of StopConnection. Use it when the caller needs to
            // learn that stopping failed.
            try
            {
                // A null client means there is nothing to release, and Close returns quietly.
                if (mClient != null)
                {
                    mClient.Stop();
                }
            }
            catch (Exception ex)
            {
                // Unlike StopConnection, Close rethrows stop failures, wrapped with the original
                // as the inner exception.
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion // Close

        #region InitiTableSub
        /// <summary>
        /// Header order here is (name flag, value flag, count), so a list of three strings writes
        /// (1, 1, 3); the readers below take the second field as the count.
        /// </summary>
        private byte[] InitSubTable(string[] values)
        {
            // A null list yields a null block, which builders pass straight to AddBinary as that
            // field's value.
            if (values == null)
            {
                return null;
            }

            // Built in a local serializer rather than mTable, because builders call this while
            // mTable holds a half-written message that would otherwise be overwritten.
            SerializeAndUnSerialize Table = new SerializeAndUnSerialize();
            int nExistName = 1;
            int nExistValue = 1;
            // An empty array gives header (1, 1, 0) followed by no strings, which still differs
            // from the null block returned for a null array.
            int nCount = values.Length;
            Table.AddSubTableHeader(nExistName, nExistValue, nCount);
            foreach (string value in values)
            {
                Table.AddString(value);
            }
            return Table.GetBytes();
        }

        /// <summary>
        /// Header order here is (name flag, count, 2) with names and values interleaved; two pairs
        /// write (1, 2, 2) then name0, value0, name1, value1.
        /// </summary>
        private byte[] InitSubTable(string[] names, string[] values)
        {
            // Mismatched lengths yield null rather than a partly filled table.
            if (names == null || values == null || names.Length != values.Length)
            {
                // Callers such as Insert and Update then embed a null block in place of the
                // key/value pairs.
                return null;
            }

            // Separate from mTable for the same reason as the single-list overload.
            SerializeAndUnSerialize Table = new SerializeAndUnSerialize();
            int nExistName = 1;
            int nCount = values.Length;
            int nExistValue = 2;
            Table.AddSubTableHeader(nExistName, nCount, nExistValue);

            // Names and values are read at the same index, which the equal-length check above
            // guarantees is in range for both.
            for (int i = 0; i < nCount; ++i)
            {
                Table.AddString(names[i]);
                Table.AddString(values[i]);
            }
            return Table.GetBytes();
        }

        private bool ParseSubTable(byte[] data, ref string[] names, ref string[] values)
        {
            // A null block, such as one that InitSubTable wrote for a null list, reports false and
            // leaves both ref arrays untouched.
            if (data == null)
            {
                return false;
            }

            SerializeAndUnSerialize Table = new SerializeAndUnSerialize();
            // The Parse calls below must follow the order in which the block was written: header
            // first, then strings in sequence.
            Table.SetBytes(data);
            int nExistName, nCount, nExistValue;
            // Assumes the pair layout written by the two-array InitSubTable: count is the second
            // header field and strings alternate name, value.
            Table.ParseSubTableHeader(out nExistName, out nCount, out nExistValue);

            // The caller's arrays are replaced, not filled, so their old contents are dropped. A
            // count of 0 gives two empty arrays and still returns true.
            names = new string[nCount];
            values = new string[nCount];
            for (int i = 0; i < nCount; ++i)
            {
                Table.ParseString(ref names[i]);
                Table.ParseString(ref values[i]);
            }

            // Null data is the only case that returns false here.
            return true;
        }

        private bool ParseSubTable(byte[] data, ref string[] values)
        {
            // Same contract as the paired overload: false only for null data, with values left as
            // it was.
            if (data == null)
            {
                return false;
            }

            SerializeAndUnSerialize Table = new SerializeAndUnSerialize();
            Table.SetBytes(data);
            int nExistName, nCount, nExistValue;
            // The first two header values are read to move past them and are not used.
            Table.ParseSubTableHeader(out nExistName, out nCount, out nExistValue);
            // Reads the third header field as the number of strings, not the second.
            values = new string[nExistValue];
            for (int i = 0; i < nExistValue; ++i)
            {
                Table.ParseString(ref values[i]);
            }
            return true;
        }

        /// <summary>
        /// Cells are written row by row, each converted to binary; a 2-row, 3-column table writes
        /// header (1, 2, 3) and then 6 cells.
        /// </summary>
        private byte[] InitSubTable(DataTable dt)
        {
            // A null table yields a null block, so Insert and Update send that field as null.
            if (dt == null)
            {
                return null;
            }
            SerializeAndUnSerialize Table = new SerializeAndUnSerialize();
            int nExistName = 1;
            // Row count goes in the second header slot and column count in the third, the order
            // that ParseSubTable(DataTable) reads them back in.
            int nCount = dt.Rows.Count;
            int nExistValue = dt.Columns.Count;
            Table.AddSubTableHeader(nExistName, nCount, nExistValue);

            for (int i = 0; i < nCount; ++i)
            {
                for (int j = 0; j < nExistValue; ++j)
                {
                    // Row-major order: for two columns the cells go [0,0], [0,1], [1,0], [1,1].
                    // Each cell is converted through TypeConvert.BinaryObjectToBytes before being
                    // added.
                    Table.AddBinary(TypeConvert.BinaryObjectToBytes(dt.Rows[i][j]));
                }
            }
            return Table.GetBytes();
        }

        private bool ParseSubTable(byte[] data, ref DataTable dt)
        {
            if (data == null)
            {
                return false;
            }

            SerializeAndUnSerialize Table = new SerializeAndUnSerialize();
            Table.SetBytes(data);
            int nExistName, nCount, nExistValue;
            Table.ParseSubTableHeader(out nExistName, out nCount, out nExistValue);
            // The caller's DataTable is replaced by a new one, so any schema or rows it had are
            // lost.
            dt = new DataTable();

            // Rows and columns are created before filling so every cell index exists; columns get
            // default names and hold the raw binary values.
            for (int i = 0; i < nCount; ++i)
            {
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
            }

            for (int i = 0; i < nExistValue; ++i)
            {
                // DataColumnCollection.Add() with no arguments names the columns Column1, Column2
                // and so on, with no type set.
                dt.Columns.Add();
            }

            for (int i = 0; i < nCount; ++i)
            {
                for (int j = 0; j < nExistValue; ++j)
                {
                    // Read back in the same row-major order in which InitSubTable(DataTable) wrote
                    // the cells.
                    dt.Rows[i][j] = Table.ParseBinary();
                }
            }
            return true;
        }
        #endregion // InitiTableSub

        #region SendData
        /// <summary>
        /// Takes the bytes that any builder returns. Builders return null for rejected input, and
        /// passing that here throws NoNullAllowedException instead of sending anything.
        /// </summary>
        public int SendData(byte[] data)
        {
            if (data == null)
            {
                throw new NoNullAllowedException();
            }
            // A false send is treated as a lost connection rather than returned, so callers see
            // either 1 or an exception.
            bool bSend = mClient.Send(data);
            if (bSend)
            {
                // 1 is the only value this method returns. Failure is reported only by exception.
                return 1;
            }
            else
                throw new ConnectionException("Lost of Connection");
        }
        #endregion // SendData

        #region Query
        /// <summary>
        /// qID goes by reference into AddHeader, so the caller sees whatever id AddHeader leaves in
        /// it. Null projection, args or dataTypes arrays become null blocks rather than errors.
        /// </summary>
        public byte[] Query(string uri, string[] projection, string selection, string[] args, string order, string[] dataTypes, ref int qID)
        {
            try
            {
                // Assigning a new serializer first discards any bytes left in mTable by an earlier
                // message on this thread.
                mTable = new SerializeAndUnSerialize();
                // Header arguments are message id, command code, a field the builders mostly set
                // to 1, and the number of fields that follow; six fields are appended here.
                mTable.AddHeader(ref qID, (int)DataTableHeaderType.Type.Query, 1, 6);
                // Field order is fixed: uri, projection list, selection, args list, order,
                // dataTypes list. The count of 6 in the header must match these appends.
                mTable.AddString(uri);
                mTable.AddBinary(InitSubTable(projection));
                mTable.AddString(selection);
                mTable.AddBinary(InitSubTable(args));
                mTable.AddString(order);
                mTable.AddBinary(InitSubTable(dataTypes));
                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                // Listed ahead of the general handler so a ConnectionException reaches the caller
                // unwrapped and unlogged.
                throw;
            }
            catch (System.Exception ex)
            {
                // Logged before rethrowing so the stack is recorded even if the caller discards
                // the exception.
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                // Unlike the constructor, builders keep the original as the inner exception.
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Same fields as the unpaged Query, sent under the QueryPartData command code with paging
        /// values appended.
        /// </summary>
        public byte[] Query(string uri, string[] projection, string selection, string[] args, string order, string[] dataTypes, ref int qID, int startIndex, int length)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                // Paged query: the same six fields plus start index and length, written as decimal
                // strings, eight in all.
                mTable.AddHeader(ref qID, (int)DataTableHeaderType.Type.QueryPartData, 1, 8);
                mTable.AddString(uri);
                mTable.AddBinary(InitSubTable(projection));
                mTable.AddString(selection);
                mTable.AddBinary(InitSubTable(args));
                mTable.AddString(order);
                mTable.AddBinary(InitSubTable(dataTypes));
                // For example, startIndex 40 and length 20 append the strings "40" then "20" after
                // the dataTypes list.
                mTable.AddString(startIndex.ToString());
                mTable.AddString(length.ToString());
                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion // Query

        #region Update
        /// <summary>
        /// Table-based update: the key/value columns, where arguments and data types each travel as
        /// a DataTable block built by InitSubTable(DataTable).
        /// </summary>
        public byte[] Update(string uri, DataTable keysValue, string where, DataTable args, DataTable dataTypes, ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                // Only an exact empty string is rejected; a null uri or where passes this check.
                if (uri == string.Empty || where == string.Empty)
                {
                    // -1 in messageID with a null result marks a request that was not built.
                    messageID = -1;
                    return null;
                }
                // Five fields in order: uri, keysValue table, where, args table, dataTypes table.
                // A null table becomes a null block.
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.Update, 1, 5);
                mTable.AddString(uri);
                mTable.AddBinary(InitSubTable(keysValue));
                mTable.AddString(where);
                mTable.AddBinary(InitSubTable(args));
                mTable.AddBinary(InitSubTable(dataTypes));
                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion // Update

        #region Delete
        /// <summary>
        /// Unlike Insert and Update, Delete rejects nothing here, so empty or null uri and where
        /// are written as they are.
        /// </summary>
        public byte[] Delete(string uri, string where, string[] selectionArgs, ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                // Three fields: uri, where, and the selection arguments as a string-list block.
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.Delete, 1, 3);
                mTable.AddString(uri);
                mTable.AddString(where);
                mTable.AddBinary(InitSubTable(selectionArgs));
                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion // Delete

        #region Insert
        /// <summary>
        /// remove the null and keep the double value as it is.
        /// </summary>
        /// <param name="values"></param>
        private void RemoveNullValues(ref string[] keys, ref string[] values, ref string[] dataTypes)
        {
            //validate empty value
            int length = 0;
            // values must not be null. keys and dataTypes must be at least as long as values,
            // because they are read at the positions of the non-null values.
            foreach (string s in values)
            {
                if (s != null)
                {
                    length++;
                }
            }
            // The first pass counted the non-null values, so these arrays are sized exactly and
            // the second pass fills them without gaps.
            string[] newTmp = new string[length];
            string[] newVal = new string[length];
            string[] newTypes = new string[length];
            int index = 0;
            // Example: keys {k1,k2,k3}, values {a,null,c}, types {t1,t2,t3} gives length 2 and
            // results {k1,k3}, {a,c}, {t1,t3}, keeping the original order.
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] == null)
                {
                    continue;
                }
                else
                {
                    //实现了相同键的重复保留，所以避免使用Dictionary或直接使用1维数组
                    newTmp[index] = keys[i];
                    newVal[index] = values[i];
                    newTypes[index] = dataTypes[i];
                    index++;
                }
            }
            // Resizes the callers' arrays in place through ref so they see the filtered result; an
            // all-null input leaves three empty arrays.
            Array.Resize(ref keys, length);
            Array.Resize(ref values, length);
            Array.Resize(ref dataTypes, length);
            // After the resize, each caller array is overwritten from index 0 with the kept
            // entries, so any longer keys or dataTypes input is cut to the values' count.
            newTmp.CopyTo(keys, 0);
            newVal.CopyTo(values, 0);
            newTypes.CopyTo(dataTypes, 0);
        }

        /// <summary>
        /// Array-based insert. Null values are dropped together with their keys and types before
        /// the message is built.
        /// </summary>
        public byte[] Insert(string uri, string[] keys, string[] values, string[] dataTypes, ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                // Checked before RemoveNullValues because that method iterates values and would
                // throw on null.
                if (uri == string.Empty || keys == null || values == null)
                {
                    messageID = -1;
                    return null;
                }

                //remove null value
                RemoveNullValues(ref keys, ref values, ref dataTypes);

                // Rejects input that became empty after null removal, so no insert goes out
                // without columns.
                if (keys == null || keys.Length == 0 || values == null || values.Length == 0)
                {
                    messageID = -1;
                    return null;
                }

                // Three fields: uri, the paired key/value block, and the dataTypes list.
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.Insert, 1, 3);
                mTable.AddString(uri);
                // Keys and values go out as one paired sub-table; a key/value length mismatch
                // makes it null.
                mTable.AddBinary(InitSubTable(keys, values));
                mTable.AddBinary(InitSubTable(dataTypes));
                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// DataTable insert. Rows go out as the cell block of InitSubTable(DataTable), and the
        /// dataTypes table is not checked, so a null one becomes a null block.
        /// </summary>
        public byte[] Insert(string uri, DataTable dt, DataTable dataTypes, ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                if (uri == string.Empty || dt == null)
                {
                    messageID = -1;
                    return null;
                }

                // Same command code and field count as the array-based Insert, but the second
                // field holds table cells instead of name/value pairs.
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.Insert, 1, 3);
                mTable.AddString(uri);
                mTable.AddBinary(InitSubTable(dt));
                mTable.AddBinary(InitSubTable(dataTypes));
                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion // Insert

        #region Update
        /// <summary>
        /// Array-based update. With isRemoveNull false, null values are kept and written as null
        /// strings in the paired block. With true, they are dropped along with their keys and
        /// types.
        /// </summary>
        public byte[] Update(string uri, string[] keys, string[] values, string where, string[] selectionArgs, string[] dataTypes, ref int messageID, bool isRemoveNull)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                if (uri == string.Empty || where == string.Empty)
                {
                    messageID = -1;
                    return null;
                }
                //remove null value
                if (isRemoveNull)
                {
                    RemoveNullValues(ref keys, ref values, ref dataTypes);
                }

                // Also rejects input where removing nulls left nothing to update.
                if (keys == null || keys.Length == 0 || values == null || values.Length == 0)
                {
                    messageID = -1;
                    return null;
                }

                // Five fields: uri, paired keys/values, where, selection arguments list, dataTypes
                // list.
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.Update, 1, 5);
                mTable.AddString(uri);
                mTable.AddBinary(InitSubTable(keys, values));
                mTable.AddString(where);
                mTable.AddBinary(InitSubTable(selectionArgs));
                mTable.AddBinary(InitSubTable(dataTypes));
                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion // Update

        #region Command
        /// <summary>
        /// Carries a single fixed text field, with the flag set to 1 and a field count of 1.
        /// </summary>
        public byte[] SendSystemNotification(ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();

                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.SystemNotification, 1, 1);
                mTable.AddString("system connection");
                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }



        /// <summary>
        /// Header-only message: the flag and field count are both 0, and nothing follows the
        /// header.
        /// </summary>
        public byte[] RequestSystemInfo(ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();

                // Commands with no payload declare zero fields.
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.SystemInfo, 0, 0);

                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }
        /// <summary>
        /// Header-only like RequestSystemInfo, differing only in command code.
        /// </summary>
        public byte[] SendServicesStopCommand(ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();

                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.ServicesStop, 0, 0);

                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }

        #region New App
        /// <summary>
        /// One string field holding the path exactly as the caller passed it. It is not checked for
        /// null or empty.
        /// </summary>
        public byte[] SendApkInstallCommand(string path, ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.ApkInstall, 1, 1);
                mTable.AddString(path);
                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Same single-field layout as SendApkInstallCommand, carrying a package name under the
        /// uninstall code.
        /// </summary>
        public byte[] SendApkUnInstallCommand(string packageName, ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.ApkUnInstall, 1, 1);
                mTable.AddString(packageName);
                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion

        #region sdcard scan
        /// <summary>
        /// Single string field holding the file path, under the MediaScan command code.
        /// </summary>
        public byte[] ScanSDCardFile(string filePath, ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.MediaScan, 1, 1);
                mTable.AddString(filePath);
                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion // sdcard scan


        #region SetWallpaper
        /// <summary>
        /// Single string field with the image path, under the ImageSetWallpaper code.
        /// </summary>
        public byte[] SetWallpaper(string path, ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.ImageSetWallpaper, 1, 1);
                mTable.AddString(path);
                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion


        #region GetVideoThumbnail
        /// <summary>
        /// An empty ids array still builds a message, with field count 0 and no strings.
        /// </summary>
        public byte[] GetVideoThumbnail(string[] ids, ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();

                // Reading Length is where a null ids array throws.
                int count = ids.Length;
                // One field per id; a null ids array throws here and surfaces wrapped as a general
                // exception.
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.VideoThumbnail, 1, count);

                foreach (string id in ids)
                {
                    mTable.AddString(id);
                }
                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion // GetVideoThumbnail

        #region GetImageThumbnail
        /// <summary>
        /// Requires both arrays to be non-null. A null ids or paths array throws on Length and
        /// surfaces wrapped.
        /// </summary>
        public byte[] GetImageThumbnail(string[] ids, string[] paths, ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();

                int count = ids.Length;
                // Here the count goes in the third header slot and the field count is 2, unlike
                // the other list builders.
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.ImageThumbnail, count, 2);

                // Stops at the shorter array, so extra ids or paths are dropped although the
                // header still counts all ids.
                for (int i = 0; i < ids.Length && i < paths.Length; i++)
                {
                    mTable.AddString(ids[i]);
                    mTable.AddString(paths[i]);
                }
                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion // GetImageThumbnail

        #region SendNewSMS
        /// <summary>
        /// Only an exact empty address is rejected. A null address, or a null or empty body, is
        /// written as it is.
        /// </summary>
        public byte[] SMSSend(string address, string body, DateTime date, ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                if (address == string.Empty)
                {
                    messageID = -1;
                    return null;
                }
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.SMSSend, 1, 3);
                mTable.AddString(address);
                mTable.AddString(body);
                // Date is sent as milliseconds from the reference time returned by TypeConvert,
                // written as a decimal string that may carry a fraction.
                TimeSpan ts = date - TypeConvert.GetStandardLocalTime();
                // For example, a date 1.5 seconds after the TypeConvert reference time gives a
                // TimeSpan of 1500 ms, written as "1500".
                mTable.AddString(ts.TotalMilliseconds.ToString());
                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Same layout as SMSSend with the message id prepended, so four fields: id, address, body,
        /// date offset.
        /// </summary>
        public byte[] SMSReSend(string id, string address, string body, DateTime date, ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                if (address == string.Empty)
                {
                    messageID = -1;
                    return null;
                }
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.SMSReSend, 1, 4);
                mTable.AddString(id);
                mTable.AddString(address);
                mTable.AddString(body);
                TimeSpan ts = date - TypeConvert.GetStandardLocalTime();
                mTable.AddString(ts.TotalMilliseconds.ToString());
                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion // SendNewSMS

        #region Common
        #region SetPhoto
        /// <summary>
        /// The photo bytes go directly into AddBinary, not wrapped in a sub-table block, so a null
        /// photo passes a null field.
        /// </summary>
        public byte[] SetPhoto(string peopleId, byte[] photo, ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.SetPhoto, 1, 2);
                mTable.AddString(peopleId);
                mTable.AddBinary(photo);

                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion // SetPhoto
        #endregion // Common


        #region EBooks
        /// <summary>
        /// Both lists are built with the single-list InitSubTable, so each nested block has header
        /// (1, 1, count).
        /// </summary>
        public byte[] GetEBooks(string[] scanDirectory, string[] extensions, ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                int fieldCount = 2;
                // Two fields, each a nested list of strings; a null list is added as a null
                // binary.
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.EbookQuery, 1, fieldCount);
                mTable.AddBinary(InitSubTable(scanDirectory));
                mTable.AddBinary(InitSubTable(extensions));

                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Two plain string fields, source path then new path, neither of them checked.
        /// </summary>
        public byte[] EditEBookItem(string sourPath, string newPath, ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                int fieldCount = 2;
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.EbookEdit, 1, fieldCount);
                mTable.AddString(sourPath);
                mTable.AddString(newPath);

                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Header-only message with flag 0 and no fields, like StopFtpServer.
        /// </summary>
        public byte[] StartFtpServer(ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                int fieldCount = 0;
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.FEStart, 0, fieldCount);

                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Identical layout to StartFtpServer, differing only in the FEStop command code.
        /// </summary>
        public byte[] StopFtpServer(ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                int fieldCount = 0;
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.FEStop, 0, fieldCount);

                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// A null sourPath throws when its Length is read. An empty array gives a header with field
        /// count 0 and no strings.
        /// </summary>
        public byte[] DeleteEBookItem(string[] sourPath, ref int messageID)
        {
            try
            {
                mTable = new SerializeAndUnSerialize();
                // One string field per path; the header count must match the number of strings
                // appended.
                int fieldCount = sourPath.Length;
                mTable.AddHeader(ref messageID, (int)DataTableHeaderType.Type.EbookDelete, 1, fieldCount);

                foreach (string path in sourPath)
                {
                    mTable.AddString(path);
                }

                return mTable.GetBytes();
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion // EBooks
        #endregion // Command
    }
}
