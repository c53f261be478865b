/*
 * Exception carrying an error code and message as separate properties, fixed at construction
 * through private setters.
 */
using System;

namespace DALMEVIA.PCSuit
{
    public class RawDataTableException : Exception
    {
        public RawDataTableException(string errCode, string errMessage)
        {
            ErrCode = errCode;
            ErrMessage = errMessage;
        }

        public string ErrCode { get; private set; }

        public string ErrMessage { get; private set; }
    }
}
