using System;

namespace ProgressReporting
{
	/// <summary>
	/// File transfer task progress event arg
	/// </summary>
	internal class ProgressEventArgs : EventArgs
	{
		/// <summary>
		/// File transfer task progress
		/// </summary>
		public ProgressEvents.TransferProgressEventArgs progress;
	}
}
