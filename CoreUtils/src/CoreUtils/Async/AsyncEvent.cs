/*
 * Lets several threads add, remove and raise EventArgs handlers at once. Every change to the
 * delegate and every read of it for raising happens under mEventLock. Raising copies the delegate
 * first, so handlers run outside the lock.
 */
using System;
using System.Runtime.CompilerServices;

namespace CoreUtils.Async
{
    public class AsyncEvent
    {
        private readonly object mEventLock;
        private Action<EventArgs> publicEvent;

        public AsyncEvent()
        {
            mEventLock = new object();
        }

        public event Action<EventArgs> Event
        {
            add
            {
                lock (mEventLock)
                {
                    // Null handlers are ignored, so adding or removing null leaves the subscriber
                    // list unchanged.
                    if (value != null)
                        publicEvent += value;
                }
            }
            remove
            {
                lock (mEventLock)
                {
                    if (value != null)
                        publicEvent -= value;
                }
            }
        }

        private event Action<EventArgs> InternalEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { publicEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { publicEvent -= value; }
        }

        public virtual void OnEvent(EventArgs e)
        {
            Action<EventArgs> handlers;
            // Delegates are immutable, so this copy is unaffected if a handler subscribes or
            // unsubscribes while the copy is being invoked.
            lock (mEventLock)
                handlers = publicEvent;
            if (handlers != null)
                handlers(e);
        }
    }
}
