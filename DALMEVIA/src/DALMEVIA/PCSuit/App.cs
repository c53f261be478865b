/*
 * Gathers shared enums and delegates: form, device and search-engine states, search verticals and
 * filter operators, settings pages, and callbacks for messages, screen messages and reconnecting.
 */
using System.Windows.Forms;

namespace DALMEVIA.PCSuit
{
	/// <summary>
	/// Numbered from 1, so a default value of 0 names no state.
	/// </summary>
	public enum MainFormState {
		Offline = 1,
		Connecting  = 2,
		StorageConnected = 3,
		AndroidPhoneConnected = 4,
		WifiPhoneConnected = 5,
		ConnectGuide = 6,
	}

	internal enum CursorState {
		None = 0,
		NW = 1,
		N = 2,
		NE = 3,
		E = 4,
		SE = 5,
		S = 6,
		SW = 7,
		W = 8
	}

	/// <summary>
	/// None is 0 and later members count up implicitly: AndroidPhone 1, UDisk 2, Wifi 3.
	/// </summary>
	internal enum DeviceType {
		None=0,
		AndroidPhone,
		UDisk,
		Wifi,
	}
	
	public enum SearchEngineState {
		NONE = 0,
		READY = 1,
		BUILDINDEX = 2,
		BUSY = 3
	}

	public enum SearchVertical {
		WELCOME = 1,
		GROUP = 2,
		CONTACT = 3,
		SMS = 4,
		MUSIC = 5,
		APP = 6,
		VIDEO = 7,
		EBOOK = 8,
	}
	
	public enum SearchFilterOperator {
		EQ = 1, // equal
		GT = 2, // greater than
		LT = 3, // less than
		GE = 4, // greater than or equals
		LE = 5, // less than or equals
		NEQ = 6 // not equal
	}

	public enum Setting
	{
		GENERAL = 0,
		PRIVACY = 1,
		PROXY	= 2,
		APP		= 3,
		VIDEO	= 4,
		EBOOK	= 5,
		PHOTO	= 6,
	}

	public delegate void MessageEventHandler(CallbackMessageEventArgs e);

	public delegate bool ReconnectDelegate();

	public delegate void ScreenMessageHandler(ScreenCallbackMessageEventArgs e);

    /// <summary>
    /// SUCCESS is 0, so an unset value reads as success.
    /// </summary>
    enum VideoDownloadSearchError
    {
        SUCCESS = 0,
        NULL = 1,
        RESOLVE = 2
    }
}
