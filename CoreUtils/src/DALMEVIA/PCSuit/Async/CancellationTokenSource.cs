/*
 * Cancel sets a manual-reset event, which stays signaled, and then raises the listener event.
 * IsCancellationRequested polls that handle with a zero timeout. The Token is built once and
 * shares both objects.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;

namespace DALMEVIA.PCSuit.Async
{
    [HostProtection(Synchronization = true, ExternalThreading = true)]
    [ComVisible(false)]
    public sealed class CancellationTokenSource : IDisposable
    {
        private readonly ManualResetEvent mCancelEvent = new ManualResetEvent(false);
        private readonly AsyncEvent mCancelListeners = new AsyncEvent();

        public CancellationTokenSource()
        {
            Token = new CancellationToken(this, mCancelEvent, mCancelListeners);
        }

        public bool IsCancellationRequested => mCancelEvent.WaitOne(0, false);

        public CancellationToken Token { get; private set; }

        public void Dispose()
        {
        }

        public void Cancel()
        {
            // The handle is set before listeners run, so a listener reading
            // IsCancellationRequested sees true. Each Cancel call raises the listeners again.
            mCancelEvent.Set();
            mCancelListeners.OnEvent(new EventArgs());
        }
    }
}
