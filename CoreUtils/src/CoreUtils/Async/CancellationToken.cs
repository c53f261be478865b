/*
 * Lets callers check for and react to a cancellation that a CancellationTokenSource triggers. The
 * token holds the same ManualResetEvent and AsyncEvent instances that the source created. Polling
 * reads the event's signaled state. Register wraps each callback and adds it to the listener event
 * that the source raises on Cancel. A callback registered after cancellation runs at once, on the
 * thread that registers it.
 */
using System;
using System.Threading;

namespace CoreUtils.Async
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.Security.Permissions.HostProtection(System.Security.Permissions.SecurityAction.LinkDemand, Synchronization = true, ExternalThreading = true)]
    public sealed class CancellationToken
    {
        /// <summary>
        /// Shared with the owning source, and nothing here resets it, so once it is set the token
        /// stays cancelled.
        /// </summary>
        readonly ManualResetEvent mCancelEvent;
        readonly AsyncEvent mCancelListeners;

        CancellationTokenSource Source { get; set; }

        public CancellationToken(CancellationTokenSource source, ManualResetEvent cancelEvent, AsyncEvent cancelListeners)
        {
            Source = source;
            mCancelEvent = cancelEvent;
            mCancelListeners = cancelListeners;
        }
        public WaitHandle WaitHandle
        {
            get { return mCancelEvent; }
        }
        public bool IsCancellationRequested
        {
            // A zero timeout makes this a non-blocking poll of the signaled state.
            get { return mCancelEvent.WaitOne(0, false); }
        }
        public CancellationTokenRegistration Register(ICancellable action)
        {
            // The action is captured, and called here only if cancellation already happened; a null
            // action fails only when cancellation fires.
            var actionbox = new Action<EventArgs>(x => action.Cancel());
            // Subscribing before the check means a Cancel that lands between the two steps still
            // reaches the callback through the listener event.
            mCancelListeners.Event += actionbox;
            if (IsCancellationRequested)
                actionbox(EventArgs.Empty);
            // The registration gets the exact wrapper delegate that was subscribed, which is the
            // only reference matching the handler that was added.
            return new CancellationTokenRegistration(mCancelListeners, actionbox);
        }
        public CancellationTokenRegistration Register(SimpleAction action)
        {
            var actionbox = new Action<EventArgs>(x => action());
            mCancelListeners.Event += actionbox;
            if (IsCancellationRequested)
                actionbox(EventArgs.Empty);
            return new CancellationTokenRegistration(mCancelListeners, actionbox);
        }
        public CancellationTokenRegistration Register(Action<object> callback, object state)
        {
            var actionbox = new Action<EventArgs>(x => callback(state));
            mCancelListeners.Event += actionbox;
            if (IsCancellationRequested)
                actionbox(EventArgs.Empty);
            return new CancellationTokenRegistration(mCancelListeners, actionbox);
        }

        /// <summary>
        /// Blocks for up to timeout milliseconds; Timeout.Infinite waits without limit and 0 only
        /// polls. It returns quietly on timeout, and also on cancellation unless throwOnCancel is
        /// true, so callers cannot tell the two apart from the return.
        /// </summary>
        public static void WaitForCancel(CancellationToken token, int timeout, bool throwOnCancel)
        {
            var result = token.mCancelEvent.WaitOne(timeout, false);
            if (result)
            {
                if (throwOnCancel)
                    throw new OperationCanceledException();
            }
        }
    }
}
