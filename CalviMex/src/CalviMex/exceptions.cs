/*
 * Defines connection errors as subclasses of ConnectionException, each with a fixed message, so
 * callers can catch the base type for any of them.
 */
using System;
namespace CalviMex
{
	/// <summary>
	/// Base for the errors below; the text passed here becomes Exception.Message.
	/// </summary>
	public class ConnectionException:Exception
	{
		public ConnectionException(String err):base(err)
		{
		}
	}
	
	public class ConnectionLostException:ConnectionException
	{
		public ConnectionLostException():base("the connection is lost")
		{
		}
	}
	
	public class AdbNotExist:ConnectionException
	{
		public AdbNotExist():base("adb.exe can not be found")
		{
			
		}
	}
	
	public class DeviceOffLine:ConnectionException
	{
		public DeviceOffLine():base("the device is offline")
		{
			
		}
	}
	
	public class NoAvailableDevice:ConnectionException
	{
		public NoAvailableDevice():base("no devices available")
		{
			
		}
	}
	
	public class ADBProblem:ConnectionException
	{
		public ADBProblem():base("adb.exe did not response")
		{
			
		}
	}
	
	/// <summary>
	/// The only error here that includes caller text, prefixing the given command.
	/// </summary>
	public class BadCommand:ConnectionException
	{
		public BadCommand(String cmd):base("bad command: " + cmd)
		{
			
		}
	}
	
}
