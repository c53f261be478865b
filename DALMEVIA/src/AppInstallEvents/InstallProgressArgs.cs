/*
 * Progress payload for install events, including security-check tips and results.
 */
using System;
using System.Collections.Generic;

namespace AppInstallEvents
{
	internal class InstallProgressArgs : EventArgs
	{
		public AppInstallItems.TaskItem taskItem;

		public double speed;

		public double progress;

		public TimeSpan usedTime;

		public TimeSpan leftTime;

		public string defineMessage;

		public List<DALMEVIA.PCSuit.Model.AppMarketUpgrade.SecurityInfo> secInfo;

		/// <summary>
		/// Numeric fields start at MinValue, so any field a sender leaves unset keeps that value.
		/// </summary>
		public InstallProgressArgs()
		{
			speed = double.MinValue;
			progress = double.MinValue;
			usedTime = TimeSpan.MinValue;
			leftTime = TimeSpan.MinValue;
		}
	}
}
