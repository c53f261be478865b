using System;
using System.Collections.Generic;

namespace StatusReporting
{
	/// <summary>
	/// File transfer task status event arg
	/// </summary>
	internal class StatusMapEventArgs : EventArgs
	{
		/// <summary>
		/// File transfer task status
		/// </summary>
		public Dictionary<int, FileTransferEvents.ResourceTaskEventArgs> status;
	}
}
