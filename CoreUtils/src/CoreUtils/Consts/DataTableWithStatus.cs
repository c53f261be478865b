/*
 * Bundles a DataTable with a busy flag, query id and table type, and releases the table on
 * Dispose.
 */
using System;
using System.Data;

namespace CoreUtils.Consts
{
    public class DataTableWithStatus : IDisposable
    {
        public DataTable dt;
        public bool isBusy;
        public int queryId;
        public const int WrongQueryID = -1;
        public AndroidDataTables.Type tableType;

        public DataTableWithStatus()
        {
            // WrongQueryID (-1) and Type.Invalid mark a wrapper that holds no query yet.
            queryId = WrongQueryID;
            tableType = AndroidDataTables.Type.Invalid;
        }
        
        public DataTableWithStatus(DataTable theDT, bool ifIsBusy, int theQueryId,
            AndroidDataTables.Type theTableType)
        {
            queryId = WrongQueryID;
            tableType = AndroidDataTables.Type.Invalid;
            
            this.dt = theDT;
            this.isBusy = ifIsBusy;
            this.queryId = theQueryId;
            this.tableType = theTableType;
        }

        #region IDisposable-成员

        public void Dispose()
        {
            if (dt != null)
            {
                dt.Dispose();
            }
            // Clearing the field makes a second Dispose call skip the table, and readers see null
            // rather than a disposed table.
            dt = null;
        }

        #endregion
    }
}
