/*
 * Carries an install progress percentage plus an index and count.
 */
using System.Windows.Forms;
using DALMEVIA.PCSuit.Consts;
using CoreUtils.Common;
using System;

namespace DALMEVIA.PCSuit.View.AppMan
{
	class AppInstallProviderProgressArgs : System.EventArgs
	{
		public int precent;
		public int index;
		public int count;
	}
}
