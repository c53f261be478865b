/*
 * Encodes and decodes a flat binary table. It starts with a 12-byte header of type, row count and
 * column count. Each cell follows in row-major order as a 4-byte little-endian length and its
 * bytes, and a length of -1 marks a null cell. The sending constructor writes the header and
 * AddData appends cells. The receiving constructor parses the header and builds mIndexTable of
 * cell offsets through MakeIndex; for a DT_ERROR table it then throws with the texts in cells
 * (0,0) and (0,1). AddMessageID and CutMessageID add or strip a 4-byte id in front of a whole
 * table.
 */
namespace DALMEVIA.PCSuit
{
    using System;
    using System.Text;

    /// <summary>
    /// DataTable definition
    /// </summary>
    public class RawDataTable
    {
        /// <summary>
        /// DataTable Type
        /// </summary>
        public int mType = DT_ERROR;
        /// <summary>
        /// Row count
        /// </summary>
        public int mRows = 0;
        /// <summary>
        /// Col count
        /// </summary>
        public int mCols = 0;

        /// <summary>
        /// Total DataTable data
        /// </summary>
        public byte[] mData;

        /// <summary>
        /// Index table for fast return query
        /// </summary>
        public int[,] mIndexTable;

        /// <summary>
        /// DataTable types
        /// </summary>
        public const int DT_SYSTEM = 0;
        public const int DT_TABLE = 1;
        public const int DT_QUERY = 2;
        public const int DT_DELETE = 3;
        public const int DT_INSERT = 4;
        public const int DT_UPDATE = 5;

        public const int DT_DELETE_P = 52;
        public const int DT_INSERT_P = 50;
        public const int DT_UPDATE_P = 51;

        public const int DT_ERROR = -1;
        public const int DT_QUERY_LEN = 8;
        public const int DT_QUERY_PART = 9;

        public const int DT_SENDSMS = 10;
        public const int DT_RECVSMS = 11;

        public const int DT_PHOTO = 80;

        public const int DT_GETAPPLIST = 20;
        public const int DT_APPLIST = 21;

        public const int DT_GETUSRAPPLIST = 35;
        public const int DT_RESULTUSRAPPLIST = 37;

        public const int DT_GETSYSAPPLIST = 34;
        public const int DT_RESULTSYSAPPLIST = 36;

        public const int DT_WPGETDATA = 22;
        public const int DT_WPSETDATA = 23;
        public const int DT_WPDATA = 24;
        public const int DT_WPSETDONE = 24;

        public const int DT_HEARTBEAT = 10001;
        public const int DT_SYSTEM_INFO = 10002;

        public const int DT_GETSETTING = 30;
        public const int DT_SETSETTING = 31;
        public const int DT_RETURN_SETTING = 32;
        public const int DT_RESULT_SETTING = 33;

        public const int DT_SNS_HASPROVIDER = 501;
        public const int DT_SNS_ACCOUNTS = 503;
        public const int DT_SNS_FRIENDS = 505;
        public const int DT_SNS_RELATION = 507;

        public const int DT_SNS_GETHASPROVIDER = 500;
        public const int DT_SNS_GETACCOUNTS = 502;
        public const int DT_SNS_GETFRIENDS = 504;
        public const int DT_SNS_GETRELATION = 506;

        /// <summary>
        /// Offsets of the DataTable header fields, four bytes each
        /// </summary>
        public const int TYPE_INDEX = 0;
        public const int ROWS_INDEX = 4;
        public const int COLS_INDEX = 8;

        /// <summary>
        /// Cells begin right after the three 4-byte header fields, so 12 = 3 × 4.
        /// </summary>
        public const int DATA_START = 12;

        /// <summary>
        /// Error code and message for type not matching
        /// </summary>
        public const int ERR_NUM_TPYENOTMATCH = 100;
        public const string ERR_STR_TPYENOTMATCH = "DataTable type not match";

        /// <summary>
        /// RawDataTable constructor call when sending data
        /// </summary>
        public RawDataTable(int type, int rows, int cols)
        {
            // The header is written in type, rows, cols order to match the offsets the receiving
            // constructor reads back. Cells must then go in through AddData row by row, one per
            // column, rows × cols times in all, because MakeIndex walks them in that order.
            this.mData = RawDataTable.Int2Bytes(type);
            this.mData = RawDataTable.MergeArray(this.mData, RawDataTable.Int2Bytes(rows));
            this.mData = RawDataTable.MergeArray(this.mData, RawDataTable.Int2Bytes(cols));

            this.mType = type;
            this.mRows = rows;
            this.mCols = cols;

            // No index is built here. MakeIndex must run before GetString or GetBytes on a table
            // with rows and columns, because they read mIndexTable directly.
            this.mIndexTable = null;
        }

        /// <summary>
        /// RawDataTable constructor call when receiving data
        /// </summary>
        public RawDataTable(byte[] recvData)
        {
            this.mData = recvData;
            this.mType = GetInt(TYPE_INDEX);
            this.mRows = GetInt(ROWS_INDEX);
            this.mCols = GetInt(COLS_INDEX);

            // The index is built before the error check because the error texts are read through
            // GetString, which needs mIndexTable. A DT_ERROR table without two cells in row 0
            // yields null for the missing text.
            this.MakeIndex();

            if (this.mType == RawDataTable.DT_ERROR)
            {
                string excType = this.GetString(0, 0);
                string excMsg = this.GetString(0, 1);
                throw new RawDataTableException(excType, excMsg);
            }
        }

        public void AddData(string str)
        {
            if (str==null)
            {
                // A null string is stored as a null cell, not an empty one, so it reads back as
                // null.
                AddData((byte[])null); return;                
            }
            AddData(System.Text.UTF8Encoding.UTF8.GetBytes(str));
        }

        public void AddData(byte[] elm)
        {
            if (elm == null)
            {
                // The length -1 is written as FF FF FF FF with no payload. MakeIndex and GetData
                // treat any negative length as a null cell.
                this.mData = RawDataTable.MergeArray(this.mData, RawDataTable.Int2Bytes(-1));
                return;
            }
            // For example, "ab" appends 02 00 00 00 61 62. Each call allocates a new array holding
            // the old content plus the new bytes.
            this.mData = RawDataTable.MergeArray(this.mData, RawDataTable.Int2Bytes(elm.Length));
            this.mData = RawDataTable.MergeArray(this.mData, elm);
        }

        /// <summary>
        /// Byte array merge function
        /// </summary>
        private static byte[] MergeArray(byte[] a, byte[] b)
        {
            byte[] whole = new byte[a.Length + b.Length];
            Array.Copy(a, 0, whole, 0, a.Length);
            Array.Copy(b, 0, whole, a.Length, b.Length);
            return whole;
        }

        /// <summary>
        /// Get 4 Bytes data for RawDataTable index
        /// </summary>
        private int GetInt(int index)
        {
            // Reads the four bytes starting at index. It throws IndexOutOfRangeException when
            // fewer than four remain.
            return Bytes2Int(new byte[] { this.mData[index], this.mData[index + 1], this.mData[index + 2], this.mData[index + 3] });
        }

        private static int GetInt(int index, byte[] sdata)
        {
            return Bytes2Int(new byte[] { sdata[index], sdata[index + 1], sdata[index + 2], sdata[index + 3] });
        }

        /// <summary>
        /// Get element data bytess
        /// </summary>
        private byte[] GetData(int index, int length)
        {
            // A negative length marks a null cell. Array.Copy throws when index + length runs past
            // the end of mData.
            if (length < 0)
            {
                return null;
            }
            byte[] buffer = new byte[length];
            Array.Copy(this.mData, index, buffer, 0, length);
            return buffer;
        }

        /// <summary>
        /// Make index from DataTable
        /// </summary>
        public void MakeIndex()
        {
            // An empty table gets no index. GetString and GetBytes then return null for every cell
            // through their bounds check.
            if ((this.mRows == 0) || (this.mCols == 0))
            {
                this.mIndexTable = null;
            }
            else
            {
                // Each cell takes at least its 4-byte length, so rows × cols can't exceed (Length
                // − 12) / 4. The product is taken as long so large counts can't overflow. For
                // example, a 2 × 3 table needs at least 12 + 6 × 4 = 36 bytes.
                if ((this.mRows < 0) || (this.mCols < 0) ||
                    ((long)this.mRows * this.mCols > (this.mData.Length - DATA_START) / 4))
                {
                    throw new ArgumentException("DataTable row or column count out of range");
                }
                int offset = DATA_START;
                this.mIndexTable = new int[this.mRows, this.mCols];
                for (int row = 0; row < this.mRows; row++)
                {
                    for (int col = 0; col < this.mCols; col++)
                    {
                        // The stored offset points at the cell's length field, and readers add 4
                        // to reach the payload.
                        this.mIndexTable[row, col] = offset;
                        int len = this.GetInt(offset);
                        if (len < 0)
                        {
                            offset += 4;
                        }
                        else
                        {
                            // Rejects a payload that would run past the end of mData. The test is
                            // written as a subtraction so that offset + len can't overflow.
                            if (len > this.mData.Length - offset - 4)
                            {
                                throw new ArgumentException("DataTable element length out of range");
                            }
                            offset = offset + 4 + len;
                        }
                    }
                }
            }
        }
        // 从row,col指定的位置读出字符串, 第0位为LEN, string可能为NULL
        public string GetString(int row, int col)
        {
            if ((((row < 0) || (col < 0)) || (row >= this.mRows)) || (col >= this.mCols))
            {
                return null;
            }
            // GetData returns null for a negative stored length. A null cell therefore gives null
            // here, just as an out-of-range position does.
            byte[] buffer = this.GetData(this.mIndexTable[row, col] + 4, this.GetInt(this.mIndexTable[row, col]));
            if (buffer == null)
            {
                return null;
            }
           return System.Text.UTF8Encoding.UTF8.GetString(buffer,0,buffer.Length);
        }

        /// <summary>
        /// Uses the same lookup as GetString but returns the raw bytes. It gives null for
        /// out-of-range positions and for null cells.
        /// </summary>
        public byte[] GetBytes(int row, int col)
        {
            if ((((row < 0) || (col < 0)) || (row >= this.mRows)) || (col >= this.mCols))
            {
                return null;
            }
            return this.GetData(this.mIndexTable[row, col] + 4, this.GetInt(this.mIndexTable[row, col]));
        }

        /// <summary>
        /// Int to byte[] convertor
        /// </summary>
        private static byte[] Int2Bytes(int value)
        {
            // Writes little-endian: 258 becomes 02 01 00 00 and -1 becomes FF FF FF FF. The top
            // byte is masked as a long because 0xff000000 doesn't fit in an int.
            return new byte[] { (byte)(0xff & value), (byte)((0xff00 & value) >> 8), (byte)((0xff0000 & value) >> 16), (byte)((0xff000000L & ((long)value)) >> 24) };
        }

        /// <summary>
        /// Byte[] to int convertor
        /// </summary>
        private static int Bytes2Int(byte[] bytes)
        {
            // Inverse of Int2Bytes, with byte 0 the least significant. So 02 01 00 00 gives 258
            // and FF FF FF FF gives -1.
            int addr = bytes[0] & 0xff;
            addr |= (bytes[1] << 8) & 0xff00;
            addr |= (bytes[2] << 16) & 0xff0000;
            addr |= (int)((long)(bytes[3] << 24) & 0xff000000L);
            return addr;
        }

        /// <summary>
        /// Puts messageID in front as four little-endian bytes, and the table data follows
        /// unchanged.
        /// </summary>
        public static byte[] AddMessageID(int messageID, byte[] dtData)
        {
            byte[] fullData = new byte[dtData.Length + 4];

            Array.Copy(RawDataTable.Int2Bytes(messageID), 0, fullData, 0, 4);
            Array.Copy(dtData, 0, fullData, 4, dtData.Length);

            return fullData;
        }

        public static byte[] CutMessageID(ref int messageID, byte[] fullData)
        {
            // Strips the four-byte id written by AddMessageID and returns it through messageID.
            // fullData needs at least four bytes.
            byte[] dtData = new byte[fullData.Length - 4];
            messageID = GetInt(0, fullData);
            Array.Copy(fullData, 4, dtData, 0, dtData.Length);

            return dtData;
        }
    }
}
