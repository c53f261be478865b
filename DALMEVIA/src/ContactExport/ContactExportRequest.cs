/*
 * Describes a contact export: which contacts to take, from what group or account, and in what file
 * format. Both type and format start at NotSet until a caller chooses.
 */
using System;
using System.Web.Script.Serialization;
using static DALMEVIA.PCSuit.Contact;
using CoreUtils.Common;
using DALMEVIA.PCSuit;

namespace ContactExport
{
    internal class ContactExportRequest
    {
        public Type type = Type.NotSet;
        public String[] contacts;
        public String groupID;
        public String account_name;
        public ContactImportExportHelper.Type format = ContactImportExportHelper.Type.NotSet;
        public enum Type
        {
            NotSet = -1,
            Selected = 0x1,
            All = 0x2,
            FromGroup = 0x3
        }
    };
}
