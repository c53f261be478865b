/*
 * Packs request fields (a URI, a projection, a selection with its arguments, a sort order, value
 * types and paging numbers) into RawDataTable objects, and reads single-column result tables back
 * into strings or an integer. Each builder creates a table with fixed constructor arguments,
 * appends cells in parameter order with AddData, and calls MakeIndex only after the last cell.
 * Nested tables are flattened by adding their mData, such as tables returned by makeArrayDataTable
 * or makeValuesDataTable. A null Pro, Arg, Values or Types argument throws NullReferenceException
 * when mData is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;

namespace DALMEVIA.PCSuit
{
    public class DataBaseAdapter
    {
        public const string ELM_BYTES = "bytes";
        public const string ELM_STRING = "string";

        public static RawDataTable makeQueryDataTable(string Uri,
            RawDataTable Pro, string Sel, RawDataTable Arg, string Ord, RawDataTable Types)
        {
            // The third constructor argument, 6, matches the six AddData calls below.
            RawDataTable data = new RawDataTable(2, 1, 6);
            data.AddData(Uri);
            data.AddData(Pro.mData);
            data.AddData(Sel);
            data.AddData(Arg.mData);
            data.AddData(Ord);
            data.AddData(Types.mData);
            data.MakeIndex();
            return data;
        }

        /// <summary>
        /// 分段查找的数据表对象
        /// </summary>
        /// <param name="Uri"></param>
        /// <param name="Pro"></param>
        /// <param name="Sel"></param>
        /// <param name="Arg"></param>
        /// <param name="Ord"></param>
        /// <param name="Types"></param>
        /// <param name="Start">查找的起始位置</param>
        /// <param name="Length">查找的长度</param>
        /// <returns></returns>
        public static RawDataTable makePartQueryDataTable(string Uri,
            RawDataTable Pro, string Sel, RawDataTable Arg, string Ord, RawDataTable Types,int Start,int Length)
        {
            // Adds the same six cells as makeQueryDataTable, then Start and Length as decimal
            // strings, which is why the cell count is 8. For example, Start 100 and Length 50
            // become the cells "100" and "50".
            RawDataTable data = new RawDataTable(9, 1, 8);
            data.AddData(Uri);
            data.AddData(Pro.mData);
            data.AddData(Sel);
            data.AddData(Arg.mData);
            data.AddData(Ord);
            data.AddData(Types.mData);
            data.AddData(Start.ToString());
            data.AddData(Length.ToString());
            data.MakeIndex();
            return data;
        }





        public static RawDataTable makeLenQueryDataTable(string Uri, RawDataTable Pro, string Sel, RawDataTable Arg)
        {
            // Carries only the first four query fields; no sort order or types are added.
            RawDataTable data = new RawDataTable(8, 1, 4);
            data.AddData(Uri);
            data.AddData(Pro.mData);
            data.AddData(Sel);
            data.AddData(Arg.mData);
            data.MakeIndex();
            return data;
        }

        public static RawDataTable makeDeleteDataTable(string Uri, string Sel, RawDataTable Arg)
        {
            RawDataTable data = new RawDataTable(3, 1, 3);
            data.AddData(Uri);
            data.AddData(Sel);
            data.AddData(Arg.mData);
            data.MakeIndex();
            return data;
        }

        public static RawDataTable makeInsertDataTable(string Uri, RawDataTable Values, RawDataTable Types)
        {
            RawDataTable data = new RawDataTable(4, 1, 3);
            data.AddData(Uri);
            data.AddData(Values.mData);
            data.AddData(Types.mData);
            data.MakeIndex();
            return data;
        }



        public static RawDataTable makeUpdateDataTable(string Uri,
            RawDataTable Values, string Sel, RawDataTable Arg, RawDataTable Types)
        {
            RawDataTable data = new RawDataTable(5, 1, 5);
            data.AddData(Uri);
            data.AddData(Values.mData);
            data.AddData(Sel);
            data.AddData(Arg.mData);
            data.AddData(Types.mData);
            data.MakeIndex();
            return data;
        }


        public static RawDataTable makeArrayDataTable(string[] items)
        {
            // Adds one cell per item in array order, so an empty array gives a table sized for
            // zero cells.
            RawDataTable data = new RawDataTable(1, 1, items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                data.AddData(items[i]);
            }
            data.MakeIndex();
            return data;
        }

        public static RawDataTable makeArrayDataTable(List<string> list)
        {

            // Uses the same layout as the array overload, with cells in the list's enumeration
            // order.
            RawDataTable data = new RawDataTable(1, 1, list.Count);
            foreach (string item in list)
            {
                data.AddData(item);
            }
            data.MakeIndex();
            return data;
        }

        public static RawDataTable makeValuesDataTable(string[] key, string[] values)
        {
            // The second argument is the pair count and the third is 2, and each pass adds a key
            // and then its value. For example, keys {"a","b"} and values {"1","2"} give the cells
            // a, 1, b, 2. If values is shorter than key, values[i] throws
            // IndexOutOfRangeException; extra values are ignored.
            RawDataTable data = new RawDataTable(1, key.Length, 2);
            for (int i = 0; i < key.Length; i++)
            {
                data.AddData(key[i]);
                data.AddData(values[i]);
            }
            data.MakeIndex();
            return data;
        }
        public static RawDataTable makeValuesDataTable(Hashtable table)
        {
            // Pairs follow Hashtable enumeration order, not insertion order. A key or value that
            // is not a string makes the cast throw InvalidCastException.
            RawDataTable data = new RawDataTable(1, table.Count, 2);
            foreach (DictionaryEntry item in table)
            {
                data.AddData((string)item.Key);
                data.AddData((string)item.Value);
            }
            data.MakeIndex();
            return data;
        }

        public static List<string> getOneColResults(byte[] data)
        {
            List<string> list = new List<string>();
            // Parses the bytes as a table and collects column 0 of each of its mRows rows, so a
            // zero-row table yields an empty list.
            RawDataTable table = new RawDataTable(data);
            for (int i = 0; i < table.mRows; ++i)
                list.Add(table.GetString(i, 0));
            return list;
        }

        public static int getOneColResult(byte[] data)
        {
            // Reads row 0, column 0 and parses it with int.Parse. A non-numeric cell throws
            // FormatException, and a number outside the Int32 range throws OverflowException.
            RawDataTable table = new RawDataTable(data);
            string str = table.GetString(0, 0);
            return int.Parse(str);
        }

      
        
    }
}
