/*
 * Converts contacts between CSV files and the in-memory Contact and Group lists. On import,
 * ImportCSV loads the file into a DataTable whose first row holds the header text;
 * ImportCSVtoContactsList then turns each later row into a Contact, asking ContactsCSVFormats for
 * the column groups of each Android data kind. On export, ParseCSVHeaderTable builds a table from
 * the chosen format's fixed header, ParseContactsListToDataTable adds one row per contact through
 * the Set* helpers, and OutputDatatableToCSV writes every row, header included. The Init* helpers
 * join the cells of a column group into one field and the Set* helpers split it back on the same
 * separator.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Text;
using System.IO;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Used to process the csv file. 1. Parse the csv file to csv format data, then convert 
    /// tge csv to client local database XML format.  2. Convert client local database XML format
    /// to csv format.
    /// </summary>
    class ContactsCSV
    {
        //Import 
        internal static void ImportCSV(ContactImportExport.FileType type, string csvFilePath, ref List<Contact> contactsList, ref List<Group> groupsList)
        {

            // A missing file returns at once and leaves both lists as they were.
            if (!File.Exists(csvFilePath))
            {
                return;
            }

            DataTable dt = null;
            List<string> headers = null;
            // Outlook-style files go through the Jet text driver, which handles quoted commas.
            // Every other format goes through the line splitter, which keeps quoted commas too.
            if (type == ContactImportExport.FileType.CSV_MS_OUTLOOK || type == ContactImportExport.FileType.CSV_GMAIL_TO_OUTLOOK)
            {
                //problem, exceed 254 accessible
                dt = ParseCSV(csvFilePath);
            }
            else
            {
                //handle line by line
                dt = ParseCSVByLine(csvFilePath, type, ref headers);
                // Only the free-form format takes its column layout from the file itself, so the
                // header list read here must be handed to CSVOthers before rows are mapped.
                if (type == ContactImportExport.FileType.CSV_OTHERS)
                {
                    ContactsCSVFormats.CSVOthers.GetInstance().SetHeaders(headers);
                }
            }


            // A parse failure gives a null table, and then nothing is added to either list.
            if (dt != null)
            {
                // ImportCSVtoContactsList is an instance method, so a throwaway instance is
                // created to call it.
                ContactsCSV converter = new ContactsCSV();
                converter.ImportCSVtoContactsList(dt, type, ref contactsList, ref groupsList);
            }

            return;
        }

        //Export
        internal static void ExportCSV(StreamWriter writer, ContactImportExport.FileType type, string csvFilePath, List<Contact> contactsList, List<Group> groupsList)
        {
            // A null or empty contact list writes nothing at all, not even the header line.
            if (contactsList != null && contactsList.Count > 0)
            {
                DataTable dt = ParseCSVHeaderTable(type);
                if (dt != null)
                {
                    ParseContactsListToDataTable(ref dt, type, contactsList, groupsList);
                    OutputDatatableToCSV(writer, dt, csvFilePath);
                }
            }
        }

        /// <summary>
        /// Output the main datatable to CSV file
        /// </summary>
        /// <param name="dt">Main Datatable</param>
        private static void OutputDatatableToCSV(StreamWriter writer, DataTable dt, string csvFilePath)
        {
            // Each row becomes one line: every column but the last is wrapped in double quotes and
            // followed by a comma, an empty cell writes a bare comma, and the last column is
            // written without quotes. Line breaks inside values become spaces so no value spans
            // two lines; a row of "Ann", empty and "x" gives "Ann",,x.
            if (dt != null)
            {
                // the first row is header information which store the column name
                foreach (DataRow row in dt.Rows)
                {
                    for (int i = 0; i < dt.Columns.Count - 1; i++)
                    {
                        if (row[i] != null && row[i].ToString() != "")
                        {
                            writer.Write("\"" + row[i].ToString().Replace('\r', ' ').Replace('\n', ' ') + "\",");
                        }
                        else
                        {
                            writer.Write(",");
                        }
                    }
                    // output the last column
                    writer.Write(row[dt.Columns.Count - 1].ToString().Replace('\r', ' ').Replace('\n', ' ') + Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// Parse the Contacts List to main data table according to the user's formats
        /// </summary>
        /// <param name="dt">The main data table is the csv base header datatable</param>
        /// <param name="csvType">To specific the the CSV file type which is determine the 
        /// csv headers</param>
        /// <param name="contactsList">Contacts to export data from</param>
        private static void ParseContactsListToDataTable(ref DataTable dt, ContactImportExport.FileType csvType, List<Contact> contactsList, List<Group> groupsList)
        {
            // Each contact adds one row after the header row; every data kind the format defines a
            // column group for is filled, and kinds the format lacks are skipped.
            if (contactsList != null)
            {
                ContactsCSVFormats.ItemIndexType itemType = null;
                DataRow row;
                //处理每一个联系人，填充一行数据格式。
                foreach (Contact c in contactsList)
                {
                    // The row is added to the table before it is filled; the Set* helpers write
                    // into this same row object.
                    row = dt.NewRow();
                    dt.Rows.Add(row);

                    // formmate name
                    itemType = ContactsCSVFormats.GetItemIndexType(csvType, "vnd.android.cursor.item/name");
                    if (itemType != null)
                    {
                        // Name, note, company, address and group membership use only the first
                        // column group.
                        SetName(ref row, itemType.index[0], c.name);
                    }
                    //notes
                    itemType = ContactsCSVFormats.GetItemIndexType(csvType, "vnd.android.cursor.item/note");
                    if (itemType != null)
                    {
                        SetNote(ref row, itemType.index[0], c.note);
                    }
                    //company
                    itemType = ContactsCSVFormats.GetItemIndexType(csvType, "vnd.android.cursor.item/organization");
                    if (itemType != null)
                    {
                        SetCompany(ref row, itemType.index[0], c.companies);
                    }

                    //address
                    itemType = ContactsCSVFormats.GetItemIndexType(csvType, "vnd.android.cursor.item/postal-address_v2");
                    if (itemType != null)
                    {
                        SetAddress(ref row, itemType.index[0], c.addresses);
                    }

                    //phone
                    itemType = ContactsCSVFormats.GetItemIndexType(csvType, "vnd.android.cursor.item/phone_v2");
                    if (itemType != null)
                    {
                        // Phones, emails and IMs get every column group plus the parallel type
                        // array, so GetTypeIndex can route each entry to the group for its type;
                        // that call overwrites used entries of itemType.type in place.
                        SetPhones(ref row, itemType.index, itemType.type, c.phones);
                    }
                    //emails
                    itemType = ContactsCSVFormats.GetItemIndexType(csvType, "vnd.android.cursor.item/email_v2");
                    if (itemType != null)
                    {
                        SetEmails(ref row, itemType.index, itemType.type, c.emails);
                    }

                    //ims
                    itemType = ContactsCSVFormats.GetItemIndexType(csvType, "vnd.android.cursor.item/im");
                    if (itemType != null)
                    {
                        SetIMs(ref row, itemType.index, itemType.type, c.ims);
                    }
                    //groups
                    itemType = ContactsCSVFormats.GetItemIndexType(csvType, "vnd.android.cursor.item/group_membership");
                    // The length check is needed because index[0] is read; a format with no group
                    // columns skips membership.
                    if (itemType != null && itemType.index.Length > 0)
                    {
                        SetGroupMembers(ref row, itemType.index[0], groupsList, c.groupsMember);
                    }
                }
            }
        }

        /// <summary>
        /// Convert csv header to Datatable according to the csv header decided by type;
        /// </summary>
        private static DataTable ParseCSVHeaderTable(ContactImportExport.FileType csvType)
        {
            // Only four export formats have fixed headers. Any other type throws
            // NotSupportedException, which is caught, passed to the global handler and turned into
            // null, so ExportCSV writes nothing.
            try
            {
                //step 2: Parse the csv to normalized datatable
                string[] headerRow = null;
                switch (csvType)
                {
                    case ContactImportExport.FileType.CSV_GMAIL_TO_OUTLOOK:
                        headerRow = ContactsCSVFormats.GmailtoOutlook.Header;
                        break;
                    case ContactImportExport.FileType.CSV_MS_OUTLOOK:
                        headerRow = ContactsCSVFormats.MSOutLook.Header;
                        break;
                    case ContactImportExport.FileType.CSV_WINDOWS_MAIL:
                        headerRow = ContactsCSVFormats.WindowsMail.Header;
                        break;
                    case ContactImportExport.FileType.CSV_NOKIA:
                        headerRow = ContactsCSVFormats.Nokia.Header;
                        break;
                    default:
                        throw new System.NotSupportedException();
                }

                DataTable dt = null;
                if (headerRow != null)
                {
                    dt = new DataTable();
                    // One column per header keyword; two equal names make Columns.Add throw, which
                    // also ends in null. The keywords are then stored again as the first row, so
                    // OutputDatatableToCSV writes the header line like any other row.
                    foreach (String kwd in headerRow)
                    {
                        dt.Columns.Add(kwd);
                    }
                    //create csv header
                    DataRow row = dt.NewRow();
                    dt.Rows.Add(row);
                    for (int i = 0; i < headerRow.Length; i++)
                    {
                        row[i] = headerRow[i];
                    }
                }
                return dt;
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
                return null;
            }
        }

        /// <summary>
        /// Import transform data table to local contacts
        /// </summary>
        private void ImportCSVtoContactsList(DataTable csvData, ContactImportExport.FileType csvType, ref List<Contact> contactsList, ref List<Group> groupsList)
        {
            // Rows start at index 1 because row 0 of every parsed table holds the header text.
            ContactsCSVFormats.ItemIndexType itemType = null;
            //body
            for (int i = 1; i < csvData.Rows.Count; i++)
            {
                DataRow row = csvData.Rows[i];
                if (row != null)
                {
                    // Every row becomes a contact, even one whose cells are all empty; starred and
                    // times_contacted start at "0".
                    Contact contact = new Contact();
                    contact.person = new Contact.Person();
                    contact.person.starred = "0";
                    contact.person.times_contacted = "0";

                    // A row converted to a contact
                    itemType = ContactsCSVFormats.GetItemIndexType(csvType, "vnd.android.cursor.item/name");
                    // Name and company use only the first column group, while addresses, phones
                    // and emails read every group along with the type that goes with it; a
                    // name's second group, the "Name" column, is read when the first is empty.
                    if (itemType != null && itemType.index != null && itemType.index[0] != null)
                    {
                        InitName(row, itemType.index[0], ref contact.name);
                    }
                    if (contact.name == null && itemType != null && itemType.index.Length > 1)
                    {
                        InitName(row, itemType.index[1], ref contact.name);
                    }

                    itemType = ContactsCSVFormats.GetItemIndexType(csvType, "vnd.android.cursor.item/organization");
                    if (itemType != null && itemType.index != null && itemType.index[0] != null)
                    {
                        InitCompany(row, itemType.index[0], ref contact.companies);
                    }

                    itemType = ContactsCSVFormats.GetItemIndexType(csvType, "vnd.android.cursor.item/postal-address_v2");
                    if (itemType != null && itemType.index != null)
                    {
                        for (int j = 0; j < itemType.index.Length; j++)
                        {
                            if (itemType.index[j] != null)
                            {
                                // The type at the same position as the column group goes with it,
                                // so group j is stored with type[j].
                                InitAddress(row, itemType.index[j], itemType.type[j], ref contact.addresses);
                            }

                        }
                    }

                    itemType = ContactsCSVFormats.GetItemIndexType(csvType, "vnd.android.cursor.item/phone_v2");
                    if (itemType != null && itemType.index != null)
                    {
                        for (int j = 0; j < itemType.index.Length; j++)
                        {
                            if (itemType.index[j] != null)
                            {
                                InitPhones(row, itemType.index[j], itemType.type[j], ref contact.phones);
                            }

                        }
                    }

                    itemType = ContactsCSVFormats.GetItemIndexType(csvType, "vnd.android.cursor.item/email_v2");
                    if (itemType != null && itemType.index != null)
                    {
                        for (int j = 0; j < itemType.index.Length; j++)
                        {
                            if (itemType.index[j] != null)
                            {
                                InitEmails(row, itemType.index[j], itemType.type[j], ref contact.emails);
                            }

                        }
                    }

                    itemType = ContactsCSVFormats.GetItemIndexType(csvType, "vnd.android.cursor.item/note");
                    if (itemType != null && itemType.index != null)
                    {
                        // Each pass reads the first group again and replaces contact.note, so the
                        // note always comes from that group alone.
                        for (int j = 0; j < itemType.index.Length; j++)
                        {
                            if (itemType.index[0] != null)
                            {
                                InitNote(row, itemType.index[0], ref contact.note);
                            }
                        }
                    }

                    itemType = ContactsCSVFormats.GetItemIndexType(csvType, "vnd.android.cursor.item/im");
                    if (itemType != null && itemType.index != null)
                    {
                        for (int j = 0; j < itemType.index.Length; j++)
                        {
                            if (itemType.index[j] != null)
                            {
                                InitIM(row, itemType.index[j], itemType.type[j], ref contact.ims);
                            }
                        }
                    }

                    itemType = ContactsCSVFormats.GetItemIndexType(csvType, "vnd.android.cursor.item/group_membership");
                    if (itemType != null && itemType.index != null)
                    {
                        for (int j = 0; j < itemType.index.Length; j++)
                        {
                            if (itemType.index[j] != null)
                            {
                                // groupsList is passed through so each group name found in the row
                                // is also registered as a group.
                                InitGroupMembers(row, itemType.index[j], ref contact.groupsMember, ref groupsList);
                            }
                        }
                    }
                    contactsList.Add(contact);
                }
            }

        }

        /// <summary>
        /// Returns true when every listed cell holds DBNull, so the group is empty in this row; an
        /// empty index array also gives true. The Init* helpers use it so an empty group leaves the
        /// field null instead of creating an empty object.
        /// </summary>
        private bool IsAllValueNull(DataRow row, int[] index)
        {
            bool isAllValueNull = true;
            for (int i = 0; i < index.Length; i++)
            {
                if (row[index[i]] != System.DBNull.Value)
                {
                    isAllValueNull = false;
                    break;
                }
            }
            return isAllValueNull;
        }

        /// <summary>
        /// name.value starts null, and string concatenation treats null as empty, so cells "Ann",
        /// DBNull, "Lee" give "Ann " then "Ann Lee " and, after trimming, "Ann Lee"; empty cells
        /// add no extra space.
        /// </summary>
        private void InitName(DataRow row, int[] index, ref Contact.Name name)
        {
            if (!IsAllValueNull(row, index))
            {
                name = new Contact.Name();
                for (int i = 0; i < index.Length; i++)
                {

                    if (row[index[i]] != System.DBNull.Value)
                    {
                        // Joins the name parts with spaces. SetName splits on spaces to rebuild
                        // them, so a first name that contains a space puts its second word in
                        // the middle column.
                        name.value = name.value + row[index[i]].ToString() + " ";
                    }
                }

                if (name.value != null)
                {
                    name.value = name.value.TrimEnd(new char[] { ' ' });
                }
            }
        }

        private static void SetName(ref DataRow row, int[] index, Contact.Name name)
        {
            if (name != null && !string.IsNullOrEmpty(name.value))
            {
                // One word per column, the rest of the name in the last column, and the last
                // word of a shorter name in the last column too, so a two-word name fills the
                // first and last name columns and no word is dropped.
                string[] nameArr = name.value.Split(new char[] { ' ' }, index.Length);
                // With three name columns, "Ann Marie Lee" fills first, middle and last; "Ann Lee"
                // splits into two parts, and the second, being last and not first, goes to
                // index[2]; "Ann" alone stays in index[0]. With four words, the split limit keeps
                // the third and fourth together: "A B C D" gives "A", "B", "C D".
                for (int i = 0; i < nameArr.Length; i++)
                {
                    row[index[i > 0 && i == nameArr.Length - 1 ? index.Length - 1 : i]] = nameArr[i];
                }
            }
        }

        /// <summary>
        /// Non-empty cells are joined with commas and the trailing comma trimmed; SetNote splits on
        /// commas, so a note whose own text has a comma spreads over the next columns on export.
        /// </summary>
        private void InitNote(DataRow row, int[] index, ref Contact.Note note)
        {
            if (!IsAllValueNull(row, index))
            {
                note = new Contact.Note();
                for (int i = 0; i < index.Length; i++)
                {

                    if (row[index[i]] != System.DBNull.Value)
                    {
                        note.value = note.value + row[index[i]].ToString() + ",";
                    }
                }

                if (note.value != null)
                {
                    note.value = note.value.TrimEnd(new char[] { ',' });
                }
            }
        }

        private static void SetNote(ref DataRow row, int[] index, Contact.Note note)
        {
            if (note != null && !string.IsNullOrEmpty(note.value))
            {
                string[] noteArr = note.value.Split(new char[] { ',' });
                // Only as many pieces as the group has columns are written; the rest are not
                // written.
                for (int i = 0; i < noteArr.Length && i < index.Length; i++)
                {
                    row[index[i]] = noteArr[i];
                }
            }
        }

        /// <summary>
        /// Builds one Company from the whole group, joined with commas and typed WORK, and replaces
        /// any existing list with a new one holding only it.
        /// </summary>
        private void InitCompany(DataRow row, int[] index, ref List<Contact.Company> company)
        {
            if (!IsAllValueNull(row, index))
            {
                company = new List<Contact.Company>();
                Contact.Company c = new Contact.Company();
                for (int i = 0; i < index.Length; i++)
                {

                    if (row[index[i]] != System.DBNull.Value)
                    {
                        c.name = c.name + row[index[i]].ToString() + ",";
                        c.type = (int)Contact.Company.Type.WORK;
                    }
                }

                if (c.name != null)
                {
                    c.name = c.name.TrimEnd(new char[] { ',' });
                }

                company.Add(c);
            }
        }

        /// <summary>
        /// Each company's name is split on commas across the group's columns; with several
        /// companies, a later one writes over the same columns, and the j &lt; index.Length test
        /// stops after as many companies as there are columns.
        /// </summary>
        private static void SetCompany(ref DataRow row, int[] index, List<Contact.Company> company)
        {
            if (company != null && company.Count > 0)
            {
                for (int j = 0; j < company.Count; j++)
                {
                    Contact.Company c = company[j];
                    if (c != null && !string.IsNullOrEmpty(c.name))
                    {
                        string[] companyArr = c.name.Split(new char[] { ',' });
                        for (int i = 0; i < companyArr.Length && j < index.Length && i < index.Length; i++)
                        {
                            row[index[i]] = companyArr[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike InitCompany, adds to an existing list, creating it only when null, so each
        /// address group in the row adds one address whose cells are joined with commas.
        /// </summary>
        private void InitAddress(DataRow row, int[] index, int type, ref List<Contact.Address> addresses)
        {
            if (!IsAllValueNull(row, index))
            {
                if (addresses == null)
                {
                    addresses = new List<Contact.Address>();
                }
                Contact.Address address = new Contact.Address();

                for (int i = 0; i < index.Length; i++)
                {

                    if (row[index[i]] != System.DBNull.Value)
                    {
                        address.addr = address.addr + row[index[i]].ToString() + ",";
                        address.type = type;
                    }
                }

                if (address.addr != null)
                {
                    address.addr = address.addr.TrimEnd(new char[] { ',' });
                }

                addresses.Add(address);
            }

        }

        /// <summary>
        /// Splits each address on commas into the group's columns, in the same way as SetCompany.
        /// </summary>
        private static void SetAddress(ref DataRow row, int[] index, List<Contact.Address> address)
        {
            if (address != null && address.Count > 0)
            {
                for (int j = 0; j < address.Count; j++)
                {
                    Contact.Address a = address[j];
                    if (a != null && !string.IsNullOrEmpty(a.addr))
                    {
                        string[] addressArr = a.addr.Split(new char[] { ',' });
                        for (int i = 0; i < addressArr.Length && j < index.Length && i < index.Length; i++)
                        {
                            row[index[i]] = addressArr[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one Phone per non-empty cell, all with the group's type. The "{0:0.##}" format
        /// matters when the cell holds a number: 13800138000 is written as plain digits without an
        /// exponent, and fractions keep at most two decimals; a string cell passes through
        /// unchanged.
        /// </summary>
        private void InitPhones(DataRow row, int[] index, int type, ref List<Contact.Phone> phones)
        {

            if (!IsAllValueNull(row, index))
            {
                if (phones == null)
                {
                    phones = new List<Contact.Phone>();
                }

                for (int i = 0; i < index.Length; i++)
                {

                    if (row[index[i]] != System.DBNull.Value)
                    {
                        Contact.Phone phone = new Contact.Phone();
                        phone.number = string.Format("{0:0.##}", row[index[i]]);
                        phone.type = type;

                        phones.Add(phone);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the column group for an entry: first an unused slot whose type equals newType,
        /// otherwise the first unused slot, marking the chosen slot used by writing Int32.MinValue
        /// into the caller's array. When all are used it returns the last group; a null or empty
        /// array throws. With types {1,2,3} and entries of type 2, 2, 9 and 5, the choices are 1,
        /// 0, 2 and 2.
        /// </summary>
        private static int GetTypeIndex(int[] type, int newType)
        {
            if (type != null && type.Length > 0)
            {
                for (int i = 0; i < type.Length; i++)
                {
                    if (type[i] == newType && type[i] != Int32.MinValue)
                    {
                        type[i] = System.Int32.MinValue;
                        return i;
                    }
                }

                for (int i = 0; i < type.Length; i++)
                {
                    if (type[i] != Int32.MinValue)
                    {
                        type[i] = System.Int32.MinValue;
                        return i;
                    }
                }
                return type.Length - 1;//don't care
            }
            else
            {
                throw new ArgumentException("type");
            }
        }

        /// <summary>
        /// Each phone should be stored to the corresponding type column, if the column
        /// is busy, just simply put into the next column straightly
        /// There is no need to care about the number of column since the mainDatatable type
        /// column always has enough count to store multiple phones
        /// </summary>
        /// <param name="indexList">The phone type lists</param>
        private static void SetPhones(ref DataRow row, int[][] indexList, int[] type, List<Contact.Phone> phones)
        {
            // Each phone goes into the first still-empty column of its chosen group; when that
            // group has no empty column left, the phone is not written.
            if (phones != null && phones.Count > 0)
            {
                for (int i = 0; i < phones.Count; i++)
                {
                    Contact.Phone p = phones[i];
                    int index = GetTypeIndex(type, p.type);
                    // The index represent the Phone type
                    int[] columnIndex = indexList[index];

                    for (int column = 0; column < columnIndex.Length; column++)
                    {
                        // Store to the corresponding position
                        if (row[columnIndex[column]] == DBNull.Value)
                        {
                            row[columnIndex[column]] = p.number;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one Email per non-empty cell, all with the group's type, creating the list only
        /// when it is null.
        /// </summary>
        private void InitEmails(DataRow row, int[] index, int type, ref List<Contact.Email> emails)
        {
            if (!IsAllValueNull(row, index))
            {
                if (emails == null)
                {
                    emails = new List<Contact.Email>();
                }
                for (int i = 0; i < index.Length; i++)
                {

                    if (row[index[i]] != System.DBNull.Value)
                    {
                        Contact.Email email = new Contact.Email();
                        email.address = row[index[i]].ToString();
                        email.type = type;
                        emails.Add(email);
                    }
                }
            }
        }

        /// <summary>
        /// Routes each email to a group with GetTypeIndex and fills that group's first empty
        /// column, in the same way as SetPhones.
        /// </summary>
        private static void SetEmails(ref DataRow row, int[][] indexList, int[] type, List<Contact.Email> emails)
        {
            if (emails != null && emails.Count > 0)
            {
                for (int i = 0; i < emails.Count; i++)
                {
                    Contact.Email e = emails[i];

                    int index = GetTypeIndex(type, e.type);
                    //index represent the column index type in the DataTable being stored
                    int[] columnIndex = indexList[index];

                    for (int column = 0; column < columnIndex.Length; column++)
                    {
                        // Store to the position
                        if (row[columnIndex[column]] == DBNull.Value)
                        {
                            row[columnIndex[column]] = e.address;
                            break;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Adds one InstanceMessage per non-empty cell and records the group's type only as text in
        /// aux, so type 3 gives "pre:3".
        /// </summary>
        private void InitIM(DataRow row, int[] index, int type, ref List<Contact.InstanceMessage> ims)
        {
            if (!IsAllValueNull(row, index))
            {
                if (ims == null)
                {
                    ims = new List<Contact.InstanceMessage>();
                }

                for (int i = 0; i < index.Length; i++)
                {

                    if (row[index[i]] != System.DBNull.Value)
                    {
                        Contact.InstanceMessage im = new Contact.InstanceMessage();
                        im.msg = row[index[i]].ToString();
                        im.aux = "pre:" + type.ToString();

                        ims.Add(im);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the group from im.type through GetTypeIndex and fills that group's first empty
        /// column.
        /// </summary>
        private static void SetIMs(ref DataRow row, int[][] indexList, int[] type, List<Contact.InstanceMessage> ims)
        {
            if (ims != null && ims.Count > 0)
            {
                for (int i = 0; i < ims.Count; i++)
                {
                    Contact.InstanceMessage im = ims[i];

                    int index = GetTypeIndex(type, im.type);
                    //index represent the column index type in the DataTable being stored
                    int[] columnIndex = indexList[index];

                    for (int column = 0; column < columnIndex.Length; column++)
                    {
                        // Store to the position
                        if (row[columnIndex[column]] == DBNull.Value)
                        {
                            row[columnIndex[column]] = im.msg;
                            break;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// A cell may list several groups separated by ":::"; empty pieces are dropped, and each
        /// trimmed piece becomes both a membership whose group_id is that text and, through
        /// InitGroups, an entry in groupsList. A cell "Family ::: Work" gives "Family" and "Work".
        /// </summary>
        private void InitGroupMembers(DataRow row, int[] index, ref List<Contact.GroupMember> members, ref List<Group> groupsList)
        {
            if (!IsAllValueNull(row, index))
            {
                if (members == null)
                {
                    members = new List<Contact.GroupMember>();
                }

                for (int i = 0; i < index.Length; i++)
                {
                    if (row[index[i]] != System.DBNull.Value)
                    {
                        string memberString = row[index[i]].ToString();
                        string[] groupsArr = memberString.Split(new string[] { ":::" }, StringSplitOptions.RemoveEmptyEntries);
                        if (groupsArr != null)
                        {
                            for (int j = 0; j < groupsArr.Length; j++)
                            {
                                Contact.GroupMember newMember = new Contact.GroupMember();
                                newMember.group_id = groupsArr[j].Trim();
                                members.Add(newMember);
                                ContactImportExport.InitGroups(ref groupsList, groupsArr[j].Trim());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// i advances only when a name is written, so skipped system groups and IDs without a name
        /// leave no empty columns between names; the loop stops when members or columns run out.
        /// </summary>
        private static void SetGroupMembers(ref DataRow row, int[] index, List<Group> groupsList, List<Contact.GroupMember> members)
        {
            if (members != null && members.Count > 0)
            {
                for (int i = 0, j = 0; j < members.Count && i < index.Length; j++)
                {
                    Contact.GroupMember mb = members[j];
                    //Ignore the system group
                    if (ContactImportExport.GetGroupSystemIDFromID(groupsList,mb.group_id) == "Contacts")
                    {
                        continue;
                    }
                    string groupName = ContactImportExport.GetGroupNameFromID(groupsList,mb.group_id
                        );
                    if (mb != null && !string.IsNullOrEmpty(groupName))
                    {
                        row[index[i]] = groupName;
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Put the CSV into DataSet
        /// </summary>
        internal static DataTable ParseCSV(string csvFilePath)
        {
            // Copies the file to a fixed name in the temp directory and queries it through the Jet
            // 4.0 OLE DB text driver; HDR=No keeps the header line as row 0, as in ParseCSVByLine.
            // An InvalidOperationException from Fill is swallowed and returns whatever rows were
            // loaded, possibly none, while any other exception goes to the global handler and
            // gives null.
            try
            {
                /*
                 * Extended Properties string - the connection string of the text driver.
                   *    HDR=No -- the first row is read as data
                   *    FMT=Delimited -- which sets CSV format
                 */

                String tempFilePath = Path.GetTempPath() + "Temp.csv";
                // Overwrite is true so an existing Temp.csv does not stop the copy.
                File.Copy(csvFilePath, tempFilePath, true);

                string fileName = Path.GetFileName(tempFilePath);
                string fileDir = Path.GetDirectoryName(tempFilePath);

                string connectionString = @"Provider=Microsoft.Jet.OLEDB.4.0; "
                                                + "Data Source=\"" + fileDir + "\\\""
                                                + "; Extended Properties='TEXT;HDR=No;FMT=Delimited'";
                string sql = @"SELECT * FROM [" + fileName + "]";

                DataTable dt = new DataTable();
                OleDbDataAdapter adapter = new OleDbDataAdapter(sql, connectionString);
                try
                {
                    //Problem! Column exceed 255!!!!,will lead InvalidOperationException
                    adapter.Fill(dt);
                }
                catch (InvalidOperationException)
                {
                }
                adapter.Dispose();

                File.Delete(tempFilePath);
                return dt;
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
                return null;
            }
        }

        /// <summary>
        /// Splits on commas outside quotes and keeps the quote characters in each field for
        /// ParseCSVByLine to trim. The line "a,b",c gives the fields "a,b" (with its quotes) and c;
        /// an empty line gives one empty field.
        /// </summary>
        private static string[] SplitCSVLine(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool inQuotes = false;
            for (int i = 0; i < line.Length; i++)
            {
                // A quote opens a field only at its start and closes it only before a comma or
                // the line end, so a lone quote inside a value (the export writes them unescaped)
                // stays text.
                char ch = line[i];
                if (ch == '"' && (inQuotes ? (i + 1 == line.Length || line[i + 1] == ',') : field.Length == 0))
                {
                    inQuotes = !inQuotes;
                }
                else if (ch == ',' && !inQuotes)
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                    continue;
                }
                field.Append(ch);
            }
            fields.Add(field.ToString());
            return fields.ToArray();
        }

        /// <summary>
        /// Splits the first line on plain commas with no quote handling; an empty file gives null.
        /// The encoding from FileEncoding is used unless the file starts with a byte order mark,
        /// which then wins.
        /// </summary>
        internal static string[] GetCSVHeaderStringList(string csvFilePath)
        {

            Encoding en = FileEncoding.GetType(csvFilePath);

            using (StreamReader csvReader = new StreamReader(csvFilePath, en, true))
            {

                string inputLine = csvReader.ReadLine();
                string[] headerStringList = null;

                if (inputLine != null)
                {
                    headerStringList = inputLine.Split(new char[] { ',' });
                    return headerStringList;
                }

                return headerStringList;
            }
        }

        /// <summary>
        /// The header line is split on plain commas; each piece becomes a column and also the text
        /// of row 0. Two equal header names make Columns.Add throw, which the catch turns into
        /// null, and an empty file gives a table with no columns.
        /// </summary>
        internal static DataTable ParseCSVByLine(string csvPath, ContactImportExport.FileType csvType, ref List<string> csvHeaderString)
        {
            try
            {
                Encoding en = FileEncoding.GetType(csvPath);
                using (StreamReader csvReader = new StreamReader(csvPath, en, true))
                {

                    string inputLine = csvReader.ReadLine();

                    DataTable dt = new DataTable();
                    if (inputLine != null)
                    {
                        csvHeaderString = new List<string>();
                        string[] headerStringList = inputLine.Split(new char[] { ',' });

                        //header
                        foreach (String kwd in headerStringList)
                        {
                            dt.Columns.Add(kwd);
                            csvHeaderString.Add(kwd);
                        }

                        DataRow dr = dt.NewRow();
                        dt.Rows.Add(dr);
                        for (int i = 0; i < headerStringList.Length; i++)
                        {
                            dr[i] = headerStringList[i];
                        }
                    }

                    while ((inputLine = csvReader.ReadLine()) != null)
                    {
                        DataRow dr = dt.NewRow();
                        dt.Rows.Add(dr);

                        // A comma inside a quoted field stays part of that field. Values beyond
                        // the header's column count are dropped.
                        string[] dataString = SplitCSVLine(inputLine);
                        for (int i = 0; i < dataString.Length && i < dt.Columns.Count; i++)
                        {
                            // Every leading and trailing quote is removed, so a field with its
                            // quotes, "a,b", becomes a,b; a field that was only quotes becomes
                            // empty and stays DBNull, which the Init* helpers treat as absent.
                            dataString[i] = dataString[i].TrimStart(new char[] { '"' });
                            dataString[i] = dataString[i].TrimEnd(new char[] { '"' });
                            if (!string.IsNullOrEmpty(dataString[i]))
                                dr[i] = dataString[i];
                        }
                    }

                    return dt;
                }
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
                return null;
            }
        }

    }
}
