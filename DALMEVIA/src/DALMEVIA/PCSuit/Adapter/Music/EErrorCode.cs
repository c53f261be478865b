namespace DALMEVIA.PCSuit.Adapter.Music
{
    /// <summary>
    /// Result codes of a music import task (the same numbers the newer import tasks report).
    /// </summary>
    enum EErrorCode
    {
        OK = 0,
        DOWNLOAD_NETWORK_EXCEPTION = -201,
        DOWNLOAD_ITUNES_ERROR = -203,
        UPDATE_TIMEOUT = -204,
    }
}
