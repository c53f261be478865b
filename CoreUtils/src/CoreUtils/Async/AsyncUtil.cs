/*
 * Runs a delegate that takes a CancellationToken on a thread-pool thread through the delegate's
 * BeginInvoke. When the delegate finishes, EndInvoke is called and then an optional completion
 * callback. The callback runs on the pool thread, not the caller's thread, and receives the
 * action's result or a caller-supplied state.
 */
using System;
using System.Threading;

namespace CoreUtils.Async
{
    public static class AsyncUtil
    {
        public static void CallAsync(Action<CancellationToken> action, CancellationToken token)
        {
            // Passes a null callback, so only EndInvoke runs when the action finishes.
            CallAsync(action, token, (SimpleAction)null);
        }

        public static void CallAsync(Action<CancellationToken> action, CancellationToken token, SimpleAction completionCallback)
        {
            // The delegate itself is passed as the async state and cast back in the callback to
            // call EndInvoke. EndInvoke completes the call and rethrows any exception the action
            // threw, and in that case the completion callback is not reached.
            action.BeginInvoke(token, ar =>
                                          {
                                              ((Action<CancellationToken>)ar.AsyncState).EndInvoke(ar);
                                              if (completionCallback != null)
                                                  completionCallback();
                                          }, action);
        }

        public static void CallAsync(CancellableAction action, CancellationToken token, Action<object> completionCallback)
        {
            action.BeginInvoke(token, ar =>
                                          {
                                              // EndInvoke returns the action's result, which is
                                              // handed to the callback boxed as object.
                                              object res = ((CancellableAction)ar.AsyncState).EndInvoke(ar);
                                              if (completionCallback != null)
                                                  completionCallback(res);
                                          }, action);
        }

        public static void CallAsync<T>(CancellableAction<T> action, CancellationToken token, T arg,
                                        Action<object> completionCallback)
        {
            // arg is forwarded to the action after the token.
            action.BeginInvoke(token, arg, ar =>
                                               {
                                                   object res = ((CancellableAction<T>)ar.AsyncState).EndInvoke(ar);
                                                   if (completionCallback != null)
                                                       completionCallback(res);
                                               }, action);
        }

        /// <summary>
        /// Action&lt;CancellationToken&gt; returns nothing, so the callback gets the caller's state
        /// object instead of a result.
        /// </summary>
        public static void CallAsync(Action<CancellationToken> action, CancellationToken token, Action<object> completionCallback, object state)
        {
            action.BeginInvoke(token, ar =>
                                          {
                                              ((Action<CancellationToken>)ar.AsyncState).EndInvoke(ar);
                                              if (completionCallback != null)
                                                  completionCallback(state);
                                          }, action);
        }
    }
}
