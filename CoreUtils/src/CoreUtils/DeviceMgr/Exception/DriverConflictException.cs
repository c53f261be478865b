/*
 * Exception type for a driver conflict, carrying an optional message and inner exception straight
 * through to System.Exception.
 */
using System;

namespace CoreUtils.DeviceMgr.Exception
{
    /// <summary>
    /// 驱动冲突异常
    /// </summary>
    public class DriverConflictException : System.Exception
    {
        public DriverConflictException()
        {
        }

        public DriverConflictException(string message)
            : base(message)
        {
        }

        public DriverConflictException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
