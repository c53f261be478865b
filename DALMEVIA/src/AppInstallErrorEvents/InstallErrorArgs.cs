/*
 * Error payload for a failed install: the item and message.
 */
using System;

namespace AppInstallErrorEvents
{
	internal class InstallErrorArgs : EventArgs
	{
		public AppInstallItems.TaskItem taskItem;

		public string errorMessage;
	}
}
