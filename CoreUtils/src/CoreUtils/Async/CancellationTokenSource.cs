/*
 * Owns the cancellation state: it creates one manual-reset event and one listener event, and hands
 * both to the single token it exposes. Cancel signals the event and then raises the listeners.
 */
using System;
using System.Threading;

namespace CoreUtils.Async
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.Security.Permissions.HostProtection(System.Security.Permissions.SecurityAction.LinkDemand, Synchronization = true, ExternalThreading = true)]
    public sealed class CancellationTokenSource : IDisposable
    {
        readonly ManualResetEvent mCancelEvent;
        readonly AsyncEvent mCancelListeners;

        public CancellationTokenSource()
        {
            mCancelEvent = new ManualResetEvent(false);
            mCancelListeners = new AsyncEvent();
            this.Token = new CancellationToken(this, mCancelEvent, mCancelListeners);
        }
        public bool IsCancellationRequested
        {
            get { return mCancelEvent.WaitOne(0, false); }
        }
        public CancellationToken Token { get; private set; }
        public void Dispose()
        {
        }
        public void Cancel()
        {
            // Signaling first means listeners, and any concurrent Register, already see
            // IsCancellationRequested as true; each further Cancel raises the listeners again.
            this.mCancelEvent.Set();
            this.mCancelListeners.OnEvent(new EventArgs());
        }
    }
}
