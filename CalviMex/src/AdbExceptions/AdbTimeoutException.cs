/*
 * Exception signalling that adb.exe timed out, with a fixed message.
 */
using System;
namespace AdbExceptions
{
	class AdbTimeoutException:Exception
	{
		internal AdbTimeoutException():base("adb.exe time out")
		{
		}
	}
}
