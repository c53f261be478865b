/*
 * Three outcomes of a call log query: Success, Failed, Invalid.
 */
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.Adapter.CallLog
{
    enum CallLogsQueryState
    {
        Success,
        Failed,
        Invalid,
    }
}
