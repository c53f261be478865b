/*
 * Runs a delegate asynchronously through its BeginInvoke. From the async callback, it calls
 * EndInvoke and then the optional completion callback, passing a result, the caller's state, or
 * nothing. Any exception from the action resurfaces at EndInvoke, so the completion callback is
 * then not reached.
 */
using System;

namespace DALMEVIA.PCSuit.Async
{
    public static class AsyncUtil
    {
        public static void CallAsync(Action<CancellationToken> action, CancellationToken token)
        {
            // The cast makes the null resolve to the SimpleAction overload.
            CallAsync(action, token, (SimpleAction)null);
        }

        public static void CallAsync(Action<CancellationToken> action, CancellationToken token, SimpleAction completionCallback)
        {
            action.BeginInvoke(token, ar =>
            {
                // EndInvoke pairs with BeginInvoke. The lambda uses the captured action, not the
                // state argument passed last.
                action.EndInvoke(ar);

                if (completionCallback != null)
                    completionCallback();
            }, action);
        }

        public static void CallAsync(CancellableAction action, CancellationToken token, Action<object> completionCallback)
        {
            action.BeginInvoke(token, ar =>
            {
                // The action's return value is passed to the callback as object.
                object result = action.EndInvoke(ar);

                if (completionCallback != null)
                    completionCallback(result);
            }, action);
        }
        
        public static void CallAsync<T>(CancellableAction<T> action, CancellationToken token, T arg, Action<object> completionCallback)
        {
            action.BeginInvoke(token, arg, ar =>
            {
                object result = action.EndInvoke(ar);

                if (completionCallback != null)
                    completionCallback(result);
            }, action);
        }

        /// <summary>
        /// This overload has no result, so the caller-supplied state is captured and handed to the
        /// callback instead.
        /// </summary>
        public static void CallAsync(Action<CancellationToken> action, CancellationToken token, Action<object> completionCallback, object state)
        {
            action.BeginInvoke(token, ar =>
            {
                action.EndInvoke(ar);

                if (completionCallback != null)
                    completionCallback(state);
            }, action);
        }
    }
}
