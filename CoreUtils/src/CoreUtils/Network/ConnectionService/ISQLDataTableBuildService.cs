using System.Data;

namespace CoreUtils.Network.ConnectionService
{
    /// <summary>
    /// 创建对数据库操作的对象。USB连接的时候，使用handler或者线程的anInvoke执行之后，
    /// 调用本接口对象，调用之后，返回字节数据
    /// </summary>
    public interface ISQLDataTableBuildService
    {
        /// <summary>
        /// 创建查询的指令dt
        /// </summary>
        byte[] BuildQueryRawData(string uri, string[] projection, string selection, string[] args, string order, string[] dataTypes, ref int qID);
        /// <summary>
        /// Overload with startIndex and length, taken as a paged form of the query.
        /// </summary>
        byte[] BuildQueryRawData(string uri, string[] projection, string selection, string[] args, string order, string[] dataTypes, ref int qID,int startIndex,int length);

        /// <summary>
        /// 创建修改指令的dt
        /// </summary>
        /// <param name="keysValue">所有要修改的值</param>
        /// <param name="where">修改条件</param>
        /// <param name="args">条件参数</param>
        /// <param name="dataTypes">各个修改的值的类型</param>
        byte[] BuildUpdateRawData(string uri, DataTable keysValue, string where, DataTable args, DataTable dataTypes,
                        ref int messageID);

        /// <summary>
        /// 删除数据表项目
        /// </summary>
        byte[] BuildDeleteRawData(string uri, string where, string[] selectionArgs,
                         ref int messageID);

        /// <summary>
        /// 生成插入数据的指令
        /// </summary>
        /// <param name="keys">所有要插入的键</param>
        /// <param name="values">所有要插入的值</param>
        /// <param name="dataTypes">所有要插入值的类型字符</param>
        byte[] BuildInsertRawData(string uri, string[] keys, string[] values, string[] dataTypes,
                         ref int messageID);


        /// <summary>
        /// Overload that takes rows and types as DataTables instead of arrays.
        /// </summary>
        byte[] BuildInsertRawData(string uri, DataTable dt, DataTable dataTypes,ref int messageID);


        /// <summary>
        /// 生成修改数据的指令
        /// </summary>
        /// <param name="keys">所有要插入的键</param>
        /// <param name="values">所有要插入的值</param>
        /// <param name="where">修改数据的条件</param>
        /// <param name="selectionArgs">数据条件key的值</param>
        /// <param name="dataTypes">所有要插入值的类型字符</param>
        /// <param name="isRemoveNull">值和key是否去除nul</param>
        byte[] BuildUpdateRawData(string uri, string[] keys, string[] values, string where, string[] selectionArgs, string[] dataTypes,
                        ref int messageID, bool isRemoveNull);
    }
}
