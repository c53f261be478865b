/*
 * Holds the settings for one contact export: selected contact IDs, all contacts, or a group, plus
 * the account name and the file format, which defaults to CSV.
 */
using System;

namespace ContactExchange
{
    class ContactExportOptions
    {
        public enum Type
        {
            NotSet = -1,
            Selected = 1,
            All = 2,
            FromGroup = 3
        }
        public Type type = Type.NotSet;
        public String[] contacts;
        public String groupID;
        public String account_name;
        public DALMEVIA.PCSuit.ContactImportExportHelper.Type format = DALMEVIA.PCSuit.ContactImportExportHelper.Type.Csv;
    }
}
