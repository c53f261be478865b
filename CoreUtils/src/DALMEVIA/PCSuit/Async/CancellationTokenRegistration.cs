/*
 * Ties one handler to the AsyncEvent it was added to. Dispose unsubscribes it and nulls both
 * fields, so a second Dispose finds mCancelListeners null and does nothing.
 */
using System;
using System.Security.Permissions;

namespace DALMEVIA.PCSuit.Async
{
    [HostProtection(Synchronization = true, ExternalThreading = true)]
    public sealed class CancellationTokenRegistration : IEquatable<CancellationTokenRegistration>, IDisposable
    {
        private readonly object mLock = new object();
        private AsyncEvent mCancelListeners;
        private Action<EventArgs> mFunc;
        
        public CancellationTokenRegistration(AsyncEvent cancelListeners, Action<EventArgs> func)
        {
            mCancelListeners = cancelListeners;
            mFunc = func;
        }
        
        public bool Equals(CancellationTokenRegistration other)
        {
            lock (mLock)
            {
                // Delegate == compares target and method. Two disposed registrations have both
                // fields null, so they compare equal.
                return other.mFunc == mFunc && other.mCancelListeners == mCancelListeners;
            }
        }
        
        public void Dispose()
        {
            lock (mLock)
            {
                if (mCancelListeners != null)
                {
                    // Removal goes through AsyncEvent's locked remove accessor.
                    mCancelListeners.Event -= mFunc;
                    mCancelListeners = null;
                    mFunc = null;
                }
            }
        }
    }
}
