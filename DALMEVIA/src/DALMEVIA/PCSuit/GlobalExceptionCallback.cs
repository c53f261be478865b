using System;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Where adapters and the adapter watcher report exceptions (GlobalException.Handle).
    /// </summary>
    public delegate void GlobalExceptionCallback(Exception e);
}
