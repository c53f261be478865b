/*
 * Delegate types for token-aware work that returns an object, and a simple cancel contract.
 */
using System.Threading;

namespace CoreUtils.Async
{
	public delegate object CancellableAction(CancellationToken token);
	/// <summary>
	/// The typed argument follows the token.
	/// </summary>
	public delegate object CancellableAction<T>(CancellationToken token, T arg);

	public interface ICancellable
	{
		void Cancel();
	}

	public delegate void SimpleAction();
}
