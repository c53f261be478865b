namespace DALMEVIA.PCSuit.Async
{
    /// <summary>
    /// This delegate defines a way that a Cancellation token can be used insight an asyn operation
    /// </summary>
    /// <param name="token"></param>
    /// <returns></returns>
    public delegate object CancellableAction(CancellationToken token);


    /// <summary>
    /// This delegate defines a way that a Cancellation token can be used insight an asyn operation
    /// </summary>
    /// <param name="token"></param>
    /// <returns></returns>
    public delegate object CancellableAction<T>(CancellationToken token, T arg);


    /// <summary>
    /// Provides an object with the means to cancel it self.
    /// </summary>
    public interface ICancellable
    {
        void Cancel();
    }

    /// <summary>
    /// Callback with no arguments and no result.
    /// </summary>
    public delegate void SimpleAction();

}
