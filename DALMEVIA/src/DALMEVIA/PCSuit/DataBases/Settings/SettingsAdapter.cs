/*
 * Encodes setting get and set requests as RawDataTable buffers and decodes their replies. A get
 * request is table type 30 with one column of names, and its reply must be type 32 with name and
 * value rows; a set request is type 31 with name and value rows, and its reply must be type 33
 * with one boolean text per row. A reply of the wrong type raises RawDataTableException with code
 * "100".
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;

namespace DALMEVIA.PCSuit.DataBases.Settings
{
    internal class SettingsAdapter
    {
        public byte[] makeGetSettingDT(List<string> settings)
        {
            RawDataTable dt = new RawDataTable(30, settings.Count, 1);

            foreach (string s in settings)
            {
                dt.AddData(s);
            }
            return dt.mData;
        }

        public Hashtable solveGetSettingDT(byte[] data)
        {
            RawDataTable dt = new RawDataTable(data);

            if (dt.mType != 32)
            {
                throw new RawDataTableException(100.ToString(), "DataTable type not match");
            }

            Hashtable settings = new Hashtable();
            for (int r = 0; r < dt.mRows; r++)
            {
                // Hashtable.Add throws ArgumentException if a name appears twice in the reply.
                settings.Add(dt.GetString(r, 0), dt.GetString(r, 1));
            }

            return settings;
        }

        public byte[] makeSetSettingDT(Hashtable settings)
        {
            RawDataTable dt = new RawDataTable(31, settings.Count, 2);

            foreach (DictionaryEntry pair in settings)
            {
                // Keys and values must be strings, or these casts throw InvalidCastException.
                dt.AddData((string)pair.Key);
                dt.AddData((string)pair.Value);
            }
            return dt.mData;
        }

        public bool[] solveSetSettingDT(byte[] data)
        {
            RawDataTable dt = new RawDataTable(data);

            if (dt.mType != 33)
            {
                throw new RawDataTableException(100.ToString(), "DataTable type not match");
            }

            bool[] results = new bool[dt.mRows];
            for (int r = 0; r < dt.mRows; r++)
            {
                // bool.Parse accepts "True" or "False" in any case and throws FormatException
                // otherwise; results[r] matches reply row r.
                results[r] = bool.Parse(dt.GetString(r, 0));
            }

            return results;
        }
    }

    public class SettingsInfo
    {
        public string Name;
        public string Value;
    }

    public class SettingsConstant
    {
        public class SettingNames
        {
            public const string DATE_FORMAT = "date_format";
            public const string TIME_12_24 = "time_12_24";
            public const string SCREEN_BRIGHTNESS = "screen_brightness";
            public const string SCREEN_OFF_TIMEOUT = "screen_off_timeout";
        }
    }
}
