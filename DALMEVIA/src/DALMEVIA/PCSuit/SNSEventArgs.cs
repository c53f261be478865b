using System;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Result of an SNS query on the phone; statusString is null on success.
    /// </summary>
    class SNSQueryEventArgs : EventArgs
    {
        public PhoneSNS snsList;
        public string statusString;
    }

    /// <summary>
    /// Result of an SNS update or delete; statusString is null on success.
    /// </summary>
    class SNSNormalEventArgs : EventArgs
    {
        public string statusString;
    }
}
