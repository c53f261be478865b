namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// File formats of contact import and export.
    /// </summary>
    public class ContactImportExportHelper
    {
        /// <summary>
        /// The file readers detect a CSV layout by its header (Gmail's Outlook layout, Outlook,
        /// Windows Mail, Nokia, or none of them); the export page names the same layouts Google,
        /// Outlook, plain CSV and smart phone.
        /// </summary>
        public enum Type
        {
            NotSet = -1,
            VCARD,
            CSV_GMAIL,
            CSV_MOTORAL,
            CSV_MSOUTLOOK,
            CSV_NOKIA,
            CSV_WINDOWS_MAIL,
            INVALID,
            vCard = VCARD,
            Unknown = INVALID,
            CSV_GmailToOutlook = CSV_GMAIL,
            Google_CSV = CSV_GMAIL,
            CSV_None = CSV_MOTORAL,
            CSV_MSOutLook = CSV_MSOUTLOOK,
            Outlook_CSV = CSV_MSOUTLOOK,
            CSV_Nokia = CSV_NOKIA,
            SmartPhone_CSV = CSV_NOKIA,
            CSV_WindowsMail = CSV_WINDOWS_MAIL,
            CSV = CSV_WINDOWS_MAIL,
            Csv = CSV_WINDOWS_MAIL
        }

        /// <summary>
        /// The CSV layout ContactsCSV reads and writes for a format; a CSV that matches no known
        /// header is read by its own header line.
        /// </summary>
        internal static ContactImportExport.FileType ToFileType(Type type)
        {
            switch (type)
            {
                case Type.CSV_GMAIL:
                    return ContactImportExport.FileType.CSV_GMAIL_TO_OUTLOOK;
                case Type.CSV_MSOUTLOOK:
                    return ContactImportExport.FileType.CSV_MS_OUTLOOK;
                case Type.CSV_WINDOWS_MAIL:
                    return ContactImportExport.FileType.CSV_WINDOWS_MAIL;
                case Type.CSV_NOKIA:
                    return ContactImportExport.FileType.CSV_NOKIA;
            }
            return ContactImportExport.FileType.CSV_OTHERS;
        }
    }
}
