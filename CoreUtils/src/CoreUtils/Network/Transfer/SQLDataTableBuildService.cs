/*
 * Builds the request packets for table operations (query, paged query, update, delete, insert) as
 * byte arrays. Each builder creates a fresh DataTableMarshal and writes a header carrying the
 * operation type and the message number. It then appends fields in a fixed order: plain values go
 * through AddString, and arrays or DataTables go through AddBinary once the command-build service
 * from the connection manager singleton has turned them into sub-tables. The update and insert
 * builders reject some empty input by returning null and setting the message number to -1 instead
 * of throwing. Every builder lets ConnectionException pass unchanged and logs and wraps any other
 * exception.
 */
using System;
using CoreUtils.Network.WDDataTable;
using System.Data;
using CoreUtils.Common;
using CoreUtils.Network.ConnectionService;
using CoreUtils.Network.TCP;

namespace CoreUtils.Network.Transfer {
    /// <summary>
    /// 创建数据库配置文件(标识Table操作的具体信息)的SQL请求数据包
    /// </summary>
    public class SQLDataTableBuildService : ISQLDataTableBuildService {
        /// <summary>
        /// 创建查询数据库数据请求命令
        /// </summary>
        /// <param name="uri">统一表路径</param>
        /// <param name="projection">列名数组</param>
        /// <param name="selection">sql选择</param>
        /// <param name="args">sql选择条件参数,个数匹配selection的？数量，如果没有？参数，则该参数为空数组</param>
        /// <param name="order">排序依据</param>
        /// <param name="dataTypes">数据列类型</param>
        /// <param name="qID">信息编号</param>
        /// <returns>构建的byte[]数据，byte[4]-byte[5]为数据类型，其他为数据包</returns>
        public byte[] BuildQueryRawData(string uri, string[] projection, string selection, string[] args, string order, string[] dataTypes, ref int qID) {
            try {
                DataTableMarshal dataTableMarshal = new DataTableMarshal();
                // The header's last argument, 6, equals the number of fields appended after it
                // (uri, projection, selection, args, order, dataTypes). The other builders follow
                // the same rule with 8, 5, 3 and 3.
                dataTableMarshal.AddHeader(ref qID, (int)DataTableHeaderType.Type.Query, 1, 6);
                // The service is fetched from the connection manager singleton on each call, so
                // this class holds no state and the builders share nothing between calls.
                ICmdDataTableBuildService cmdService = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetCmdBuildService();
                // Field order here is the layout of the packet; moving a line changes what sits at
                // each position.
                dataTableMarshal.AddString(uri);
                dataTableMarshal.AddBinary(cmdService.CreateSubTable(projection));
                dataTableMarshal.AddString(selection);
                // AddBinary is called even for an empty args array, so the field count stays 6.
                dataTableMarshal.AddBinary(cmdService.CreateSubTable(args));
                dataTableMarshal.AddString(order);
                dataTableMarshal.AddBinary(cmdService.CreateSubTable(dataTypes));
                return dataTableMarshal.GetBytes();
            } catch (ConnectionException) {
                // ConnectionException is rethrown with its original type and stack, so callers can
                // tell a connection problem apart from a build failure.
                throw;
            } catch (Exception ex) {
                // Any other exception is logged with its stack trace under the [Provider] tag. It
                // is then rethrown as a plain Exception with the same message and the original as
                // InnerException, so a catch for a specific type will not match it at the top
                // level.
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// 创建分页查询数据库数据请求命令
        /// </summary>
        /// <param name="uri">统一表路径</param>
        /// <param name="projection">列名数组</param>
        /// <param name="selection">sql选择</param>
        /// <param name="args">sql选择条件参数,个数匹配selection的？数量，如果没有？参数，则该参数为空数组</param>
        /// <param name="order">排序依据</param>
        /// <param name="dataTypes">数据列类型</param>
        /// <param name="qID">信息编号</param>
        /// <param name="startIndex">查询起始位置</param>
        /// <param name="length">查询结果长度</param>
        /// <returns>构建的byte[]数据，byte[4]-byte[5]为数据类型，其他为数据包</returns>
        public byte[] BuildQueryRawData(string uri, string[] projection, string selection, string[] args, string order, string[] dataTypes, ref int qID, int startIndex, int length) {
            try {
                ICmdDataTableBuildService cmdService = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetCmdBuildService();
                DataTableMarshal dataTableMarshal = new DataTableMarshal();
                // Same layout as the plain query plus two trailing paging fields, hence 8 in the
                // header and the QueryPartData type.
                dataTableMarshal.AddHeader(ref qID, (int)DataTableHeaderType.Type.QueryPartData, 1, 8);
                dataTableMarshal.AddString(uri);
                dataTableMarshal.AddBinary(cmdService.CreateSubTable(projection));
                dataTableMarshal.AddString(selection);
                dataTableMarshal.AddBinary(cmdService.CreateSubTable(args));
                dataTableMarshal.AddString(order);
                dataTableMarshal.AddBinary(cmdService.CreateSubTable(dataTypes));
                // Paging values travel as decimal strings: startIndex 20 and length 10 are
                // appended as "20" and "10".
                dataTableMarshal.AddString(startIndex.ToString());
                dataTableMarshal.AddString(length.ToString());
                return dataTableMarshal.GetBytes();
            } catch (ConnectionException) {
                throw;
            } catch (Exception ex) {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// 创建更新数据库数据请求命令
        /// </summary>
        /// <param name="uri">统一表路径</param>
        /// <param name="keysValue">列名及列值表</param>
        /// <param name="where">sql选择条件</param>
        /// <param name="args">sql选择条件参数值</param>
        /// <param name="dataTypes">数据类型表</param>
        /// <param name="messageID">信息编号</param>
        /// <returns>构建的byte[]数据，byte[4]-byte[5]为数据类型，其他为数据包</returns>
        public byte[] BuildUpdateRawData(string uri, DataTable keysValue, string where, DataTable args,DataTable dataTypes, ref int messageID) {
            try {
                ICmdDataTableBuildService cmdService = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetCmdBuildService();
                DataTableMarshal dataTableMarshal = new DataTableMarshal();
                //判错
                if (uri == string.Empty || where == string.Empty) {
                    messageID = -1;
                    return null;
                }

                // Five fields follow: uri, the keysValue sub-table, where, the args sub-table and
                // the dataTypes sub-table.
                dataTableMarshal.AddHeader(ref messageID, (int)DataTableHeaderType.Type.Update, 1, 5);
                dataTableMarshal.AddString(uri);

                // keysValue, args and dataTypes go through the DataTable overload of
                // CreateSubTable without a null check of their own.
                dataTableMarshal.AddBinary(cmdService.CreateSubTable(keysValue));
                dataTableMarshal.AddString(where);
                dataTableMarshal.AddBinary(cmdService.CreateSubTable(args));
                dataTableMarshal.AddBinary(cmdService.CreateSubTable(dataTypes));
                return dataTableMarshal.GetBytes();
            } catch (ConnectionException) {
                throw;
            } catch (Exception ex) {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// 创建删除数据库数据请求命令
        /// </summary>
        /// <param name="uri">统一表路径</param>
        /// <param name="where">sql选择条件</param>
        /// <param name="selectionArgs">sql选择条件参数</param>
        /// <param name="messageID">信息编号</param>
        /// <returns></returns>
        public byte[] BuildDeleteRawData(string uri, string where, string[] selectionArgs, ref int messageID) {
            try {
                ICmdDataTableBuildService cmdService = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetCmdBuildService();
                DataTableMarshal dataTableMarshal = new DataTableMarshal();
                // Delete runs no input checks: three fields follow, and an empty where is accepted
                // here, unlike in the update builders.
                dataTableMarshal.AddHeader(ref messageID, (int)DataTableHeaderType.Type.Delete, 1, 3);
                dataTableMarshal.AddString(uri);
                dataTableMarshal.AddString(where);
                dataTableMarshal.AddBinary(cmdService.CreateSubTable(selectionArgs));
                return dataTableMarshal.GetBytes();
            } catch (ConnectionException) {
                throw;
            } catch (Exception ex) {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// 创建插入数据库数据请求数据
        /// </summary>
        /// <param name="uri">统一表路径</param>
        /// <param name="keys">列名数组</param>
        /// <param name="values">列名数组匹配的值数组</param>
        /// <param name="dataTypes">数据值类型数组</param>
        /// <param name="messageID">信息编号</param>
        /// <returns></returns>
        public byte[] BuildInsertRawData(string uri, string[] keys, string[] values, string[] dataTypes, ref int messageID) {
            try {
                DataTableMarshal dataTableMarshal = new DataTableMarshal();
                // keys and values are tested for null before pruning; dataTypes is not tested
                // here.
                if (uri == string.Empty || keys == null || values == null) {
                    messageID = -1;
                    return null;
                }

                ICmdDataTableBuildService cmdService = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetCmdBuildService();
                // RemoveNullValues takes all three arrays by ref and may replace them, so the
                // emptiness test below runs on its result. If the arrays come back with length 0,
                // the method returns null with messageID -1 before any header is written.
                cmdService.RemoveNullValues(ref keys, ref values, ref dataTypes);
                if (keys == null || keys.Length == 0 || values == null || values.Length == 0) {
                    messageID = -1;
                    return null;
                }

                dataTableMarshal.AddHeader(ref messageID, (int)DataTableHeaderType.Type.Insert, 1, 3);
                dataTableMarshal.AddString(uri);
                // keys and values go into one sub-table through the two-array overload, matched by
                // index.
                dataTableMarshal.AddBinary(cmdService.CreateSubTable(keys, values));
                dataTableMarshal.AddBinary(cmdService.CreateSubTable(dataTypes));
                return dataTableMarshal.GetBytes();
            } catch (ConnectionException) {
                throw;
            } catch (Exception ex) {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// 通过数据表插入数据库数据
        /// </summary>
        /// <param name="uri">统一表路径</param>
        /// <param name="dt">列名及列值表</param>
        /// <param name="dataTypes">数据值类型表</param>
        /// <param name="messageID">信息编号</param>
        /// <returns></returns>
        public byte[] BuildInsertRawData(string uri, DataTable dt, DataTable dataTypes, ref int messageID) {
            try {
                ICmdDataTableBuildService cmdService = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetCmdBuildService();
                DataTableMarshal dataTableMarshal = new DataTableMarshal();
                // Unlike the array overload, this one does no pruning and no row check, so a
                // non-null dt with no rows still yields a packet.
                if (uri == string.Empty || dt == null) {
                    messageID = -1;
                    return null;
                }

                dataTableMarshal.AddHeader(ref messageID, (int)DataTableHeaderType.Type.Insert, 1, 3);
                dataTableMarshal.AddString(uri);
                // dt carries both column names and values in one sub-table, in place of the
                // keys/values pair used by the array overload.
                dataTableMarshal.AddBinary(cmdService.CreateSubTable(dt));
                dataTableMarshal.AddBinary(cmdService.CreateSubTable(dataTypes));

                return dataTableMarshal.GetBytes();
            } catch (ConnectionException) {
                throw;
            } catch (Exception ex) {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// 创建更新数据库数据请求命令
        /// </summary>
        /// <param name="uri">统一表路径</param>
        /// <param name="keys">列名数组</param>
        /// <param name="values">列名对应的值数组</param>
        /// <param name="where">sql选择条件</param>
        /// <param name="selectionArgs">sql选择条件的参数值</param>
        /// <param name="dataTypes">数据类型数组</param>
        /// <param name="messageID">信息编号</param>
        /// <param name="isRemoveNull">是否除去空值</param>
        /// <returns>构建的byte[]数据，byte[4]-byte[5]为数据类型，其他为数据包</returns>
        public byte[] BuildUpdateRawData(string uri, string[] keys, string[] values, string where, string[] selectionArgs, string[] dataTypes, ref int messageID, bool isRemoveNull) {
            try {
                ICmdDataTableBuildService cmdService = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetCmdBuildService();
                DataTableMarshal dataTableMarshal = new DataTableMarshal();
                if (uri == string.Empty || where == string.Empty) {
                    messageID = -1;
                    return null;
                }
                // With isRemoveNull false the arrays are sent as given, but they must still be
                // non-null and non-empty to pass the next check.
                if (isRemoveNull) {
                    cmdService.RemoveNullValues(ref keys, ref values, ref dataTypes);
                }
                if (keys == null || keys.Length == 0 || values == null || values.Length == 0) {
                    messageID = -1;
                    return null;
                }

                // Same five-field order as the DataTable update overload, so both produce the same
                // layout from different sub-table sources.
                dataTableMarshal.AddHeader(ref messageID, (int)DataTableHeaderType.Type.Update, 1, 5);
                dataTableMarshal.AddString(uri);

                dataTableMarshal.AddBinary(cmdService.CreateSubTable(keys, values));
                dataTableMarshal.AddString(where);
                // selectionArgs is never passed to RemoveNullValues; only keys, values and
                // dataTypes are.
                dataTableMarshal.AddBinary(cmdService.CreateSubTable(selectionArgs));
                dataTableMarshal.AddBinary(cmdService.CreateSubTable(dataTypes));

                return dataTableMarshal.GetBytes();
            } catch (ConnectionException) {
                throw;
            } catch (Exception ex) {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }
    }
}
