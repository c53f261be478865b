using System;
using System.Runtime.CompilerServices;

namespace CoreUtils.Common
{
    public class InvalidHashException : Exception
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InvalidHashException()
        {
        }
    }
}
