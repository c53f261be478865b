/*
 * Reports whether the system sees any usable network connection, which does not prove the internet
 * is reachable.
 */
using System.Net.NetworkInformation;
namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Download
{
	internal static class InternetUtils
	{
		public static bool IsNetworkAvailable()
		{
			return NetworkInterface.GetIsNetworkAvailable();
		}
	}
}
