/*
 * Exposes cancellation state held in a manual-reset event, plus an AsyncEvent to which cancel
 * callbacks are attached. The constructor receives both objects; the token only polls, waits on or
 * subscribes to them and never signals them itself. Each Register overload wraps its argument as
 * an Action<EventArgs>. It runs the callback at once if cancellation has already happened, or else
 * subscribes it. Either way it returns a registration built from the same wrapper delegate.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;

namespace DALMEVIA.PCSuit.Async
{
    [HostProtection(Synchronization = true, ExternalThreading = true)]
    [ComVisible(false)]
    public sealed class CancellationToken
    {
        private readonly ManualResetEvent mCancelEvent;
        private readonly AsyncEvent mCancelListeners;

        public CancellationToken(CancellationTokenSource source, ManualResetEvent cancelEvent, AsyncEvent cancelListeners)
        {
            Source = source;
            mCancelEvent = cancelEvent;
            mCancelListeners = cancelListeners;
        }

        private CancellationTokenSource Source { get; set; }

        public WaitHandle WaitHandle => mCancelEvent;

        /// <summary>
        /// A zero timeout makes WaitOne a non-blocking poll, true only when the event is already
        /// set.
        /// </summary>
        public bool IsCancellationRequested => mCancelEvent.WaitOne(0, false);

        public CancellationTokenRegistration Register(ICancellable action)
        {
            Action<EventArgs> f = x => action.Cancel();
            // When already cancelled, the callback runs synchronously on the caller's thread and
            // is not added to the listeners. The returned registration still wraps f even though f
            // was never subscribed.
            if (IsCancellationRequested)
            {
                action.Cancel();
                return new CancellationTokenRegistration(mCancelListeners, f);
            }
            mCancelListeners.Event += f;
            return new CancellationTokenRegistration(mCancelListeners, f);
        }

        public CancellationTokenRegistration Register(SimpleAction action)
        {
            Action<EventArgs> f = x => action();
            if (IsCancellationRequested)
            {
                action();
                return new CancellationTokenRegistration(mCancelListeners, f);
            }
            mCancelListeners.Event += f;
            return new CancellationTokenRegistration(mCancelListeners, f);
        }

        public CancellationTokenRegistration Register(Action<object> callback, object state)
        {
            Action<EventArgs> f = x => callback(state);
            if (IsCancellationRequested)
            {
                callback(state);
                return new CancellationTokenRegistration(mCancelListeners, f);
            }
            mCancelListeners.Event += f;
            return new CancellationTokenRegistration(mCancelListeners, f);
        }

        /// <summary>
        /// Blocks for up to timeout milliseconds. It throws OperationCanceledException only when
        /// the event was set within that time and throwOnCancel is true. A timeout, or a cancel
        /// with throwOnCancel false, returns silently.
        /// </summary>
        public static void WaitForCancel(CancellationToken token, int timeout, bool throwOnCancel)
        {
            if (token.mCancelEvent.WaitOne(timeout, false) && throwOnCancel)
                throw new OperationCanceledException();
        }
    }
}
