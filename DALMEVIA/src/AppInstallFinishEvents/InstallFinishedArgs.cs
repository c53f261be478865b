/*
 * Outcome of a finished install: canceled, or via time-out retry.
 */
using System;

namespace AppInstallFinishEvents
{
	internal class InstallFinishedArgs : EventArgs
	{
		public AppInstallItems.TaskItem taskItem;

		public bool isTimeOutRetry;

		public bool isCanceled;
	}
}
