/*
 * Pairs a DataTable with a busy flag, a query id and a table type in public mutable fields.
 * Dispose releases the table and clears the reference, so a second Dispose call does nothing.
 */
using System;
using System.Data;
using System.Windows.Forms;

using DALMEVIA.PCSuit.Consts;

namespace DALMEVIA.PCSuit.Model
{
    public class DataTableWithStatus : IDisposable
    {
        /// <summary>
        /// Sentinel that the parameterless constructor leaves in queryId.
        /// </summary>
        public const int WrongQueryID = -1;

        public DataTable dt = null;
        public bool isBusy = false;
        public int queryId = WrongQueryID;
        public AndroidDataTables.Type tableType = AndroidDataTables.Type.Invalid;

        public DataTableWithStatus()
        {
        }

        public DataTableWithStatus(DataTable theDT, bool ifIsBusy, int theQueryId, AndroidDataTables.Type theTableType)
        {
            dt = theDT;
            isBusy = ifIsBusy;
            queryId = theQueryId;
            tableType = theTableType;
        }

        public void Dispose()
        {
            if (dt != null)
            {
                dt.Dispose();
            }
            dt = null;
        }
    }
}
