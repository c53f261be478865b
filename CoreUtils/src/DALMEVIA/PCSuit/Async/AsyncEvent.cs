/*
 * Keeps a lock-guarded list of EventArgs handlers. Adding and removing go through the public
 * event, which ignores null, and OnEvent invokes whatever is subscribed at that moment.
 */
using System;

namespace DALMEVIA.PCSuit.Async
{
    public class AsyncEvent
    {
        private readonly object mEventLock = new object();

        public event Action<EventArgs> Event
        {
            add
            {
                lock (mEventLock)
                {
                    if (value != null)
                        InternalEvent += value;
                }
            }
            remove
            {
                lock (mEventLock)
                {
                    if (value != null)
                        InternalEvent -= value;
                }
            }
        }

        private event Action<EventArgs> InternalEvent;

        public virtual void OnEvent(EventArgs e)
        {
            Action<EventArgs> localEvent;
            lock (mEventLock)
            {
                // The handler list is copied under the lock and invoked outside it, so other
                // threads can subscribe or unsubscribe while handlers run. A handler removed after
                // this copy still runs once.
                localEvent = InternalEvent;
            }
            localEvent?.Invoke(e);
        }
    }
}
