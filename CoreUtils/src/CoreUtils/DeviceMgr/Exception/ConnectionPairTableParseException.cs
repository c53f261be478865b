/*
 * Exception type for failures while parsing a connection pairing table; its constructors pass an
 * optional message and inner exception straight to System.Exception.
 */
using System;

namespace CoreUtils.DeviceMgr.Exception
{
    /// <summary>
    /// 连接配对表解析异常
    /// </summary>
    public class ConnectionPairTableParseException : System.Exception
    {
        public ConnectionPairTableParseException()
        {
        }

        public ConnectionPairTableParseException(string message)
            : base(message)
        {
        }

        public ConnectionPairTableParseException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
