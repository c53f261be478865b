/*
 * Read-only holder for the parameters of a query on one Android data table: a URI,
 * InsertUpdateContents with InsertUpdateContentTypes, QueryProjection with QueryProjectionTypes,
 * and the table type. The arrays are stored as passed, not copied, so later changes the caller
 * makes to them show through the getters.
 */
using System;

using DALMEVIA.PCSuit.Consts;

namespace DALMEVIA.PCSuit.Model
{
    public class TableQueryModel
    {
        private string vURI = null;
        private string[] vInsertUpdateContents = null;
        private string[] vInsertUpdateContentTypes = null;
        private string[] vQueryProjection = null;
        private string[] vQueryProjectionTypes = null;
        private AndroidDataTables.Type vTableType = AndroidDataTables.Type.Invalid;

        public TableQueryModel(string theURI,
            string[] theInsertUpdateContents, string[] theInsertUpdateContentTypes,
            string[] theQueryProjection, string[] theQueryProjectionTypes, AndroidDataTables.Type theTableType)
        {
            vURI = theURI;
            vInsertUpdateContents = theInsertUpdateContents;
            vInsertUpdateContentTypes = theInsertUpdateContentTypes;
            vQueryProjection = theQueryProjection;
            vQueryProjectionTypes = theQueryProjectionTypes;
            vTableType = theTableType;
        }

        public string URI { get { return vURI; } }
        public string[] InsertUpdateContents { get { return vInsertUpdateContents; } }
        public string[] InsertUpdateContentTypes { get { return vInsertUpdateContentTypes; } }
        public string[] QueryProjection { get { return vQueryProjection; } }
        public string[] QueryProjectionTypes { get { return vQueryProjectionTypes; } }
        /// <summary>
        /// The same for every instance regardless of table type: sort by _id ascending.
        /// </summary>
        public string Order { get { return " _id ASC"; } }
        public AndroidDataTables.Type TableType { get { return vTableType; } }
    }
}
