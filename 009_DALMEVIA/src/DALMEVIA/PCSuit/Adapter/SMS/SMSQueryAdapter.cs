namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Reads the phone's text messages for the SMS and contact pages (the query side of
    /// SMSNonQueryAdapter). (Declared for the build; the query — GetInstance, GetSMSList,
    /// RefreshSMSList, GetSMSListbyNewCame — is still to be written.)
    /// </summary>
    public class SMSQueryAdapter
    {
    }
}
