/*
 * Finds where each contact field sits in a CSV row, for four fixed header layouts and one shared
 * layout taken from a file's own header line. GetItemIndexType looks up a MIME type's column
 * groups in Fields and resolves each group's header names against the layout's header. Names are
 * compared case-insensitively after trimming spaces and quotes. A group is kept only if at least
 * one of its names is found. For CSV_OTHERS the header comes from the single CSVOthers instance,
 * so SetHeaders must run before the lookups; until then the header is empty and every lookup
 * returns null.
 */
using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// The contact CSV layouts (Outlook, Gmail-to-Outlook, Windows Mail, Nokia, others): their
    /// header rows and where each contact field sits in a row. A field's columns are found by
    /// their header names, so a file of any of these layouts, or a custom one using the same
    /// names, maps the same way.
    /// </summary>
    internal static class ContactsCSVFormats
    {
        /// <summary>
        /// Column positions of one contact field in one CSV layout: index holds one column group
        /// per value type, type the value type of each group (phone, e-mail or address type).
        /// </summary>
        internal class ItemIndexType
        {
            /// <summary>
            /// Parallel to type: index[i] holds the columns of group i, in the order of that
            /// group's names in Fields rather than header order. For the name field in the Windows
            /// Mail layout this gives [[0, 2, 1], [3]]: First, Middle and Last Name come first,
            /// then the separate "Name" column.
            /// </summary>
            internal int[][] index;
            /// <summary>
            /// One value per entry of index, so both arrays always have the same length.
            /// </summary>
            internal int[] type;
        }

        internal static class MSOutLook
        {
            /// <summary>
            /// GetItemIndexType derives positions from this order, so reordering the array moves
            /// every field's columns.
            /// </summary>
            internal static readonly string[] Header = {
                "Title", "First Name", "Middle Name", "Last Name", "Suffix", "Company", "Department", "Job Title",
                "Business Street", "Business Street 2", "Business Street 3", "Business City", "Business State", "Business Postal Code", "Business Country/Region",
                "Home Street", "Home Street 2", "Home Street 3", "Home City", "Home State", "Home Postal Code", "Home Country/Region",
                "Other Street", "Other Street 2", "Other Street 3", "Other City", "Other State", "Other Postal Code", "Other Country/Region",
                "Assistant's Phone", "Business Fax", "Business Phone", "Business Phone 2", "Callback", "Car Phone", "Company Main Phone", "Home Fax",
                "Home Phone", "Home Phone 2", "ISDN", "Mobile Phone", "Other Fax", "Other Phone", "Pager", "Primary Phone", "Radio Phone",
                "TTY/TDD Phone", "Telex", "Account", "Anniversary", "Assistant's Name", "Billing Information", "Birthday", "Business Address PO Box",
                "Categories", "Children", "Directory Server", "E-mail Address", "E-mail Type", "E-mail Display Name", "E-mail 2 Address", "E-mail 2 Type",
                "E-mail 2 Display Name", "E-mail 3 Address", "E-mail 3 Type", "E-mail 3 Display Name", "Gender", "Government ID Number", "Hobby",
                "Home Address PO Box", "Initials", "Internet Free Busy", "Keywords", "Language", "Location", "Manager's Name", "Mileage", "Notes",
                "Office Location", "Organizational ID Number", "Other Address PO Box", "Priority", "Private", "Profession", "Referred By",
                "Sensitivity", "Spouse", "User 1", "User 2", "User 3", "User 4", "Web Page" };
        }

        internal static class GmailtoOutlook
        {
            /// <summary>
            /// "Home Country" and "Business Country" here are matched as alternative names by the
            /// address groups in Fields.
            /// </summary>
            internal static readonly string[] Header = {
                "First Name", "Middle Name", "Last Name", "Title", "Suffix", "Initials", "Web Page", "Gender", "Birthday", "Anniversary",
                "Location", "Language", "Internet Free Busy", "Notes", "E-mail Address", "E-mail 2 Address", "E-mail 3 Address",
                "Primary Phone", "Home Phone", "Home Phone 2", "Mobile Phone", "Pager", "Home Fax", "Home Address", "Home Street",
                "Home Street 2", "Home Street 3", "Home Address PO Box", "Home City", "Home State", "Home Postal Code", "Home Country",
                "Spouse", "Children", "Manager's Name", "Assistant's Name", "Referred By", "Company Main Phone", "Business Phone",
                "Business Phone 2", "Business Fax", "Assistant's Phone", "Company", "Job Title", "Department", "Office Location",
                "Organizational ID Number", "Profession", "Account", "Business Address", "Business Street", "Business Street 2",
                "Business Street 3", "Business Address PO Box", "Business City", "Business State", "Business Postal Code",
                "Business Country", "Other Phone", "Other Fax", "Other Address", "Other Street", "Other Street 2", "Other Street 3",
                "Other Address PO Box", "Other City", "Other State", "Other Postal Code", "Other Country", "Callback", "Car Phone",
                "ISDN", "Radio Phone", "TTY/TDD Phone", "Telex", "User 1", "User 2", "User 3", "User 4", "Keywords", "Mileage",
                "Hobby", "Billing Information", "Directory Server", "Sensitivity", "Priority", "Private", "Categories" };
        }

        internal static class WindowsMail
        {
            /// <summary>
            /// "Name" is matched by the second name group, so in this layout the name field has two
            /// column groups.
            /// </summary>
            internal static readonly string[] Header = {
                "First Name", "Last Name", "Middle Name", "Name", "Nickname", "E-mail Address", "Home Street", "Home City",
                "Home Postal Code", "Home State", "Home Country/Region", "Home Phone", "Home Fax", "Mobile Phone", "Personal Web Page",
                "Business Street", "Business City", "Business Postal Code", "Business State", "Business Country/Region",
                "Business Web Page", "Business Phone", "Business Fax", "Pager", "Company", "Job Title", "Department",
                "Office Location", "Notes" };
        }

        internal static class Nokia
        {
            /// <summary>
            /// Names here are partly lowercase, for example "First name". Matching ignores case, so
            /// they still resolve against the names in Fields.
            /// </summary>
            internal static readonly string[] Header = {
                "Title", "First name", "Middle name", "Last name", "Suffix", "Nickname", "General phone", "Mobile phone",
                "Home phone", "Business phone", "Fax number", "Pager", "E-mail", "Business e-mail", "Company", "Job title",
                "Street", "City", "State", "Postal code", "Country", "Notes", "Group" };
        }

        /// <summary>
        /// A layout none of the known headers matches: its columns come from the file's own
        /// header line (SetHeaders) and are mapped by name.
        /// </summary>
        internal class CSVOthers
        {
            /// <summary>
            /// The only instance. A header set by one file stays in effect for every later
            /// CSV_OTHERS lookup until SetHeaders is called again.
            /// </summary>
            private static CSVOthers instance = new CSVOthers();
            /// <summary>
            /// Starts empty, so lookups made before SetHeaders find no columns and return null.
            /// </summary>
            internal string[] Header = new string[0];

            internal static CSVOthers GetInstance()
            {
                return instance;
            }

            internal void SetHeaders(List<string> headers)
            {
                // A null list resets the header to empty rather than keeping the previous file's
                // header.
                Header = headers == null ? new string[0] : headers.ToArray();
            }
        }

        private class Field
        {
            /// <summary>
            /// Stored in ItemIndexType.type. Fields with no type distinction pass 0.
            /// </summary>
            internal int type;
            /// <summary>
            /// Candidate header names, kept in this order. Names missing from a layout are skipped,
            /// so one group can cover several layouts, for example "Street" for Nokia and "Home
            /// Street" for Outlook.
            /// </summary>
            internal string[] columns;
            internal Field(int type, params string[] columns)
            {
                this.type = type;
                this.columns = columns;
            }
        }

        /// <summary>
        /// Each contact field (by its data MIME type) with its column groups by header name.
        /// </summary>
        private static readonly Dictionary<string, Field[]> Fields = new Dictionary<string, Field[]>
        {
            { "vnd.android.cursor.item/name", new[] { new Field(0, "First Name", "Middle Name", "Last Name"), new Field(0, "Name") } },
            { "vnd.android.cursor.item/note", new[] { new Field(0, "Notes") } },
            { "vnd.android.cursor.item/organization", new[] { new Field((int)Contact.Company.Type.WORK, "Company", "Department", "Job Title") } },
            { "vnd.android.cursor.item/postal-address_v2", new[] {
                new Field((int)Contact.Address.Type.HOME, "Home Street", "Street", "Home City", "City", "Home State", "State", "Home Postal Code", "Postal code", "Home Country/Region", "Home Country", "Country"),
                new Field((int)Contact.Address.Type.WORK, "Business Street", "Business City", "Business State", "Business Postal Code", "Business Country/Region", "Business Country"),
                new Field((int)Contact.Address.Type.OTHER, "Other Street", "Other City", "Other State", "Other Postal Code", "Other Country/Region", "Other Country") } },
            { "vnd.android.cursor.item/phone_v2", new[] {
                new Field((int)Contact.Phone.Type.MOBILE, "Mobile Phone"),
                new Field((int)Contact.Phone.Type.HOME, "Home Phone", "Home Phone 2"),
                new Field((int)Contact.Phone.Type.WORK, "Business Phone", "Business Phone 2", "Company Main Phone"),
                new Field((int)Contact.Phone.Type.FAX_WORK, "Business Fax", "Fax number"),
                new Field((int)Contact.Phone.Type.FAX_HOME, "Home Fax"),
                new Field((int)Contact.Phone.Type.PAGER, "Pager"),
                new Field((int)Contact.Phone.Type.OTHER, "Other Phone", "Primary Phone", "General phone") } },
            { "vnd.android.cursor.item/email_v2", new[] {
                new Field((int)Contact.Email.Type.HOME, "E-mail Address", "E-mail"),
                new Field((int)Contact.Email.Type.WORK, "E-mail 2 Address", "Business e-mail"),
                new Field((int)Contact.Email.Type.OTHER, "E-mail 3 Address") } },
            { "vnd.android.cursor.item/im", new[] { new Field((int)Contact.InstanceMessage.Type.OTHER, "IM Address") } },
            { "vnd.android.cursor.item/group_membership", new[] { new Field(0, "Categories", "Group") } },
        };

        private static string[] GetHeader(ContactImportExport.FileType csvType)
        {
            // Covers only the four fixed layouts.
            switch (csvType)
            {
                case ContactImportExport.FileType.CSV_GMAIL_TO_OUTLOOK:
                    return GmailtoOutlook.Header;
                case ContactImportExport.FileType.CSV_MS_OUTLOOK:
                    return MSOutLook.Header;
                case ContactImportExport.FileType.CSV_WINDOWS_MAIL:
                    return WindowsMail.Header;
                case ContactImportExport.FileType.CSV_NOKIA:
                    return Nokia.Header;
            }
            // Any other file type falls back to the header given by SetHeaders.
            return CSVOthers.GetInstance().Header;
        }

        /// <summary>
        /// Where the field of the given MIME type sits in the layout, or null when the layout has
        /// none of its columns. Each call returns new arrays: the writers mark the type slots they
        /// have used.
        /// </summary>
        internal static ItemIndexType GetItemIndexType(ContactImportExport.FileType csvType, string mimeType)
        {
            Field[] fields;
            // An unknown MIME type returns null before any header is examined.
            if (!Fields.TryGetValue(mimeType, out fields))
            {
                return null;
            }
            string[] header = GetHeader(csvType);
            List<int[]> index = new List<int[]>();
            List<int> type = new List<int>();
            foreach (Field field in fields)
            {
                List<int> columns = new List<int>();
                foreach (string name in field.columns)
                {
                    // The trim lets names read from a file with surrounding quotes or padding
                    // still match. FindIndex returns the first match, so a name appearing twice in
                    // a header maps only to its first column. Worked example, Nokia phone groups:
                    // Mobile → [7], Home → [8], Work → [9], FAX_WORK ("Fax number") → [10], PAGER
                    // → [11], OTHER ("General phone") → [6]. The FAX_HOME group finds no "Home
                    // Fax" and is dropped.
                    int column = Array.FindIndex(header, h => string.Equals(h.Trim(' ', '"'), name, StringComparison.OrdinalIgnoreCase));
                    if (column >= 0)
                    {
                        columns.Add(column);
                    }
                }
                // A group with no columns is dropped together with its type, which keeps index and
                // type aligned.
                if (columns.Count > 0)
                {
                    index.Add(columns.ToArray());
                    type.Add(field.type);
                }
            }
            // Null when no group of this field appears in the layout, for example the im field,
            // whose "IM Address" is in none of the fixed headers.
            if (index.Count == 0)
            {
                return null;
            }
            // New arrays are built on every call, so marks a writer makes in the result do not
            // carry over to later calls.
            return new ItemIndexType { index = index.ToArray(), type = type.ToArray() };
        }
    }
}
