namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// File formats of contact import and export.
    /// </summary>
    public class ContactImportExportHelper
    {
        public enum Type
        {
            NotSet,
            VCARD,
            CSV,
            CSV_GMAIL,
            CSV_GmailToOutlook,
            CSV_MOTORAL,
            CSV_MSOUTLOOK,
            CSV_NOKIA,
            CSV_WINDOWS_MAIL,
            vCard = VCARD,
            Csv = CSV,
            CSV_MSOutLook = CSV_MSOUTLOOK,
            CSV_Nokia = CSV_NOKIA,
            CSV_WindowsMail = CSV_WINDOWS_MAIL
        }
    }
}
