/*
 * Ties one handler to an AsyncEvent so that disposing the registration unsubscribes that handler.
 * Two registrations are equal when they hold the same handler and the same event.
 */
using System;
using System.Security.Permissions;

namespace CoreUtils.Async
{
    [HostProtection(SecurityAction.LinkDemand, Synchronization = true, ExternalThreading = true)]
    public sealed class CancellationTokenRegistration : IEquatable<CancellationTokenRegistration>, IDisposable
    {
        private readonly object mLock;

        private AsyncEvent mCancelListeners;
        private Action<EventArgs> mFunc;

        public CancellationTokenRegistration(AsyncEvent cancelListeners, Action<EventArgs> func)
        {
            mLock = new object();
            mCancelListeners = cancelListeners;
            mFunc = func;
        }

        public bool Equals(CancellationTokenRegistration other)
        {
            bool retVal;
            lock (mLock)
                retVal = other.mFunc == mFunc && other.mCancelListeners == mCancelListeners;
            return retVal;
        }

        public void Dispose()
        {
            lock (mLock)
            {
                // Clearing mCancelListeners makes every later Dispose call do nothing, so the
                // handler is removed at most once.
                if (mCancelListeners != null)
                {
                    mCancelListeners.Event -= mFunc;
                    mCancelListeners = null;
                    mFunc = null;
                }
            }
        }
    }
}
