/*
 * Wraps a DataTable with a busy flag, a query id and a table type, so one result set carries its
 * status; disposing it releases the table.
 */
using System.Data;
using CoreUtils.Consts;

namespace DALMEVIA.PCSuit
{
	public class DataTableWithStatus : System.IDisposable
	{
		/// <summary>
		/// Default query id, used when an instance is not tied to any query.
		/// </summary>
		public const int WrongQueryID = -1;
		public DataTable                 dt;
		public bool                       isBusy;
		public int                          queryId  = WrongQueryID;
		public AndroidDataTables.Type     tableType                = AndroidDataTables.Type.Invalid;

		public DataTableWithStatus () {}

		public DataTableWithStatus (DataTable theDT, bool ifIsBusy, int theQueryId, AndroidDataTables.Type theTableType)
		{
			dt = theDT;
			isBusy = ifIsBusy;
			queryId = theQueryId;
			tableType = theTableType;
		}

		public void Dispose ()
		{
			if (dt != null) {
				dt.Dispose ();
			}
			// Setting the field to null makes a second Dispose call do nothing.
			dt = null;
		}
	}
}
