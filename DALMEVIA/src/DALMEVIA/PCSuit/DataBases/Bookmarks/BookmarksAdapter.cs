/*
 * Builds and decodes RawDataTable byte buffers for the browser bookmarks content URI through
 * DataBaseAdapter helpers. Each make method returns a table's mData for sending; each solve method
 * parses a reply buffer into BookmarkInfo objects. The query pairs belong together: the Icon query
 * asks for nine columns, the last typed "bytes", and its solve reads favicon from column 8, while
 * the NoIcon pair uses only the first eight. Both queries select rows where bookmark=1.
 */
using System.Collections.Generic;
using System.Collections;
using System.Text;


namespace DALMEVIA.PCSuit.DataBases.Bookmarks
{
    internal class BookmarksAdapter
    {
        public byte[] makeQueryDT_Icon()
        {
            // Column order fixes the indices solveQueryDT_Icon reads, and typeArr must keep the
            // same length and order as colArr.
            string[] colArr = new string[] { "_id", "title", "url", "visits", "date", "created", "description", "bookmark", "favicon" };
            string[] typeArr = new string[] { "string", "string", "string", "string", "string", "string", "string", "string", "bytes" };
            RawDataTable col = DataBaseAdapter.makeArrayDataTable(colArr);
            RawDataTable type = DataBaseAdapter.makeArrayDataTable(typeArr);

            RawDataTable dt = DataBaseAdapter.makeQueryDataTable("content://mBrowser/bookmarks", col, "bookmark=1",
                                                                 null, null, type);

            return dt.mData;
        }

        /// <summary>
        /// Reads purely by position, so it must only be given a reply to makeQueryDT_Icon; a reply
        /// with zero rows yields an empty list.
        /// </summary>
        public List<BookmarkInfo> solveQueryDT_Icon(byte[] data)
        {
            List<BookmarkInfo> client_bookmark_list = new List<BookmarkInfo>();
            RawDataTable rdata = new RawDataTable(data);

            for (int r = 0; r < rdata.mRows; r++)
            {
                BookmarkInfo client_bookmark = new BookmarkInfo();

                client_bookmark._id = rdata.GetString(r, 0);
                client_bookmark.title = rdata.GetString(r, 1);
                client_bookmark.url = rdata.GetString(r, 2);
                client_bookmark.visits = rdata.GetString(r, 3);
                client_bookmark.date = rdata.GetString(r, 4);
                client_bookmark.created = rdata.GetString(r, 5);
                client_bookmark.description = rdata.GetString(r, 6);
                client_bookmark.bookmark = rdata.GetString(r, 7);
                client_bookmark.favicon = rdata.GetBytes(r, 8);

                client_bookmark_list.Add(client_bookmark);
            }
            return client_bookmark_list;
        }

        public byte[] makeQueryDT_NoIcon()
        {
            string[] colArr = new string[] { "_id", "title", "url", "visits", "date", "created", "description", "bookmark" };
            string[] typeArr = new string[] { "string", "string", "string", "string", "string", "string", "string", "string" };
            RawDataTable col = DataBaseAdapter.makeArrayDataTable(colArr);
            RawDataTable type = DataBaseAdapter.makeArrayDataTable(typeArr);

            RawDataTable dt = DataBaseAdapter.makeQueryDataTable("content://mBrowser/bookmarks", col, "bookmark=1",
                                                                 null, null, type);

            return dt.mData;
        }

        /// <summary>
        /// Mirrors solveQueryDT_Icon without column 8, so favicon keeps its default value.
        /// </summary>
        public List<BookmarkInfo> solveQueryDT_NoIcon(byte[] data)
        {
            List<BookmarkInfo> client_bookmark_list = new List<BookmarkInfo>();
            RawDataTable rdata = new RawDataTable(data);

            for (int r = 0; r < rdata.mRows; r++)
            {
                BookmarkInfo client_bookmark = new BookmarkInfo();

                client_bookmark._id = rdata.GetString(r, 0);
                client_bookmark.title = rdata.GetString(r, 1);
                client_bookmark.url = rdata.GetString(r, 2);
                client_bookmark.visits = rdata.GetString(r, 3);
                client_bookmark.date = rdata.GetString(r, 4);
                client_bookmark.created = rdata.GetString(r, 5);
                client_bookmark.description = rdata.GetString(r, 6);
                client_bookmark.bookmark = rdata.GetString(r, 7);

                client_bookmark_list.Add(client_bookmark);
            }
            return client_bookmark_list;
        }

        /// <summary>
        /// One "string" type is made per entry; e.g. a table holding title and url gives two.
        /// Because every type is the same, the order in which the Hashtable enumerates its entries
        /// cannot mismatch values and types.
        /// </summary>
        public byte[] makeInsertDT(Hashtable valueTable)
        {
            RawDataTable values = DataBaseAdapter.makeValuesDataTable(valueTable);
            string[] typeArr = new string[valueTable.Count];
            for (int i = 0; i < typeArr.Length; i++)
                typeArr[i] = "string";
            RawDataTable type = DataBaseAdapter.makeArrayDataTable(typeArr);
            RawDataTable dt = DataBaseAdapter.makeInsertDataTable("content://mBrowser/bookmarks", values, type);

            return dt.mData;
        }

        /// <summary>
        /// Typed like makeInsertDT; whereStr chooses the rows and is passed on unchanged.
        /// </summary>
        public byte[] makeUpdateDT(Hashtable valueTable, string whereStr)
        {
            RawDataTable values = DataBaseAdapter.makeValuesDataTable(valueTable);
            string[] typeArr = new string[valueTable.Count];
            for (int i = 0; i < typeArr.Length; i++)
                typeArr[i] = "string";
            RawDataTable type = DataBaseAdapter.makeArrayDataTable(typeArr);

            RawDataTable dt = DataBaseAdapter.makeUpdateDataTable("content://mBrowser/bookmarks", values, whereStr,
                                                                  null, type);
            return dt.mData;
        }

        /// <summary>
        /// whereStr alone decides which bookmark rows are targeted and is passed on unchanged.
        /// </summary>
        public byte[] makeDeleteDT(string whereStr)
        {
            RawDataTable d = DataBaseAdapter.makeDeleteDataTable("content://mBrowser/bookmarks", whereStr, null);

            return d.mData;
        }
    }
}
