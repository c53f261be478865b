/*
 * Turns device-monitor events and portal command-line requests into MainForm states and views.
 * HandleDeviceConnection, OnUsbDeviceArrived and OnUsbDeviceRemoved each take mConnectMutexObject
 * with a 1 ms TryEnter and skip their work when it is held. They mostly ask the form for changes
 * through RelayMsgToForm messages such as CHANGE_STATE, LOAD_WELCOME_VIEW and
 * UPDATE_SWITCHDEVICES_LABEL. ApplyFormState sets tabs, labels, connection mode and views for one
 * MainFormState. ProcessCommandLine consumes one pending request from Portal.CommandLine, opens
 * the matching view and hands it the command's argument.
 */
using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System.Net.Sockets;

using System.Windows.Forms;
using Google.ProtocolBuffers;
using CoreUtils.Common;
using CoreUtils.DeviceMgr.Connection;

using DALMEVIA.PCSuit.Network;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.View.Welcome;
using DALMEVIA.PCSuit.View.Toolbar;
using DALMEVIA.PCSuit.View.Photo;
using DALMEVIA.PCSuit.View.Sms;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.View.EBook;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit.View.Music;
using DALMEVIA.PCSuit.View.Video;
using EBookBridging;
using MusicImport.Models;
using AppInstallation;

namespace DALMEVIA.PCSuit
{
	public partial class MainForm : System.Windows.Forms.Form, IToolbarImp
	{
        #region Methods
		/// <summary>
		/// Each branch copies the command and argument and clears all three fields before acting,
		/// so the request is used up even if the view never opens or the command is unknown. A
		/// request for the video, SMS, music or e-book view stays pending while that view's button
		/// is disabled, because its branch is not entered; the app manager and current-view
		/// requests have no such check.
		/// </summary>
		private void ProcessCommandLine()
		{
			if ( DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow == "VideoView" && this.buttonVideo.Enabled )
			{
				string strcmd = DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess;
				string strarg = DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess;

				DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = null;
				DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = null;
				DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = null;

				// Opens the view as a click on its button would; the command runs only if
				// mCurrentView is then a VideoView, otherwise it is dropped with the fields
				// already cleared.
				this.OnVideoClick(null, null);

				if ( this.mCurrentView is VideoView )
				{  
					switch( strcmd )
					{
					// The whole argument is queued as the address of an outside internet task.
					case "-videourl":
						{
                            string strurl = strarg;
							if ( !String.IsNullOrEmpty( strurl ))
							{
								( (VideoView)this.mCurrentView ).QueueCommand( "addoutsideinternettask", strurl );
							}

							break;
						}
					case "-videotype":
						{

                            // A url part in the argument wins; a keyword search is queued only
                            // when no url is found.
                            string url = StringUtil.JustAfter(strarg, "&url=", "==");
							if ( !String.IsNullOrEmpty( url ))
							{
								( (VideoView)this.mCurrentView ).QueueCommand( "addoutsideinternettask", url );
							}
							else
							{
								string keyword = StringUtil.JustAfter(strarg, "&keyword=", "==");
								if ( !String.IsNullOrEmpty( keyword ))
								{
									( (VideoView)this.mCurrentView ).QueueCommand( "outsearch", keyword );
								}
							}							
							break;
						}
					// Portal add and delete pass the raw argument straight to the view.
					case "-videoportaladd":
						{
						    string strurl = strarg;
							if ( !String.IsNullOrEmpty( strurl ))
							{
							    ( (VideoView)this.mCurrentView ).AddPortal( strurl );
							}

							break;
						}
					case "-videoportaldelete":
						{
						    string strurl = strarg;
						    if ( !String.IsNullOrEmpty( strurl ))
						    {
						        ( (VideoView)this.mCurrentView ).DeletePortal( strurl );
						    }

						    break;
						}
					}
				}
			}
			else if ( DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow == "SmsView" && this.buttonSMS.Enabled )
			{
				string strcmd = DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess;
				string strarg = DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess;

				DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = null;
				DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = null;
				DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = null;

				this.OnSmsButtonClick( null, null );

				if ( this.mCurrentView is SMSListView )
				{  
					switch( strcmd )
					{
					case "-smssend":
						{						    
                            // The argument is the phone number for the sender; an empty one still
                            // opens the SMS view but queues nothing.
                            string phone = strarg;
						    if ( !String.IsNullOrEmpty( phone ))
						    {
						        ( (SMSListView)this.mCurrentView ).QueueCommand( "showsender", phone );
						    }

						    break;
						}
					}
				}
			}
			else if ( DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow == "AppmanView" )
			{
				string strcmd = DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess;
				string strarg = DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess;

				DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = null;
				DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = null;
				DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = null;

				switch( strcmd )
				{
				case "-appmanurl":
					{
					    // The name is URL-decoded, while the url is kept as given.
					    string strname = HttpUtility.UrlDecode(StringUtil.JustAfter(strarg, "&name=", "&"));
                        string strurl = StringUtil.JustAfter(strarg, "&url=", "==");
						 
						if ( !String.IsNullOrEmpty( strurl ))
						{
						    if ( strurl.StartsWith( "file:///" ) )
						    {
						        String strPath = strurl.Substring( 8 );
						        var tinstalllog = new DALMEVIA.PCSuit.UserLog.Action.AppLocalInstallLog
						            {
						                name = Path.GetFileNameWithoutExtension( strPath ),
						                source = DALMEVIA.PCSuit.UserLog.Action.AppLocalInstallLog.Type.PORTAL
						            };
						        DALMEVIA.PCSuit.CloudServer.InstanceLog.GetInstace().AddLog( new DALMEVIA.PCSuit.UserLog.LogDataItem( tinstalllog.GetClassName(), JsonConvert.SerializeObject( tinstalllog )));

						        AppInstallCoordinator.GetInstance().InstallApkFile(strPath, true, false, 0, true, true);
						    }
						    else
						    {
						        // Any other url is downloaded as an app under the decoded name,
						        // tagged with the portal source.
						        AppInstallCoordinator.GetInstance().DownloadApp(strurl, strname, true, DALMEVIA.PCSuit.UserLog.Action.AppMarketDownloadLog.SourceType.PORTAL);
						    }
						}

						break;
					}
				}
			}
			else if ( DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow == "MusicView" && this.buttonMusic.Enabled )
			{
				string strcmd = DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess;
				string strarg = DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess;

				DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = null;
				DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = null;
				DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = null;

				this.OnMusicButtonClick(null, null);

				if ( this.mCurrentView is MusicView )
				{  
					switch( strcmd )
					{
					case "-musicurl":
						{
							// The -musicurl, -musicurlarray and -musicsearch commands pass the
							// argument to HandlePortalRequest, each under its own request name.
							string strurl = strarg;
							if ( !String.IsNullOrEmpty( strurl ))
							{
								( (MusicView)this.mCurrentView ).HandlePortalRequest( "music_portal_music_url", strurl );
							}

							break;
						}
					case "-musicurlarray":
						{
							string strurl = strarg;
							if ( !String.IsNullOrEmpty( strurl ))
							{
								( (MusicView)this.mCurrentView ).HandlePortalRequest( "music_portal_music_url_array", strurl );
							}

							break;
						}
					case "-musicsearch":
						{
							string strkeyword = strarg;
							if ( !String.IsNullOrEmpty( strkeyword ))
							{
								( (MusicView)this.mCurrentView ).HandlePortalRequest( "music_portal_music_search", strkeyword );
							}

							break;
						}
					case "-musicportaladd":
						{
							string strurl = strarg;
							if ( !String.IsNullOrEmpty( strurl ))
							{
								( (MusicView)this.mCurrentView ).AddPortal( strurl );
							}

							break;
						}
					case "-musicportaldelete":
						{
							string strurl = strarg;
							if ( !String.IsNullOrEmpty( strurl ))
							{
								( (MusicView)this.mCurrentView ).DeletePortal( strurl );
							}

							break;
						}
					case "-musictype":
						{ 
                            // Artist, title and album are URL-decoded and the url is kept raw; the
                            // resulting SongItem JSON goes out under the same request name as
                            // -musicurl.
                            var strjson = JsonConvert.SerializeObject(new SongItem { artist = HttpUtility.UrlDecode(StringUtil.JustAfter(strarg, "&artist=", "&")), title = HttpUtility.UrlDecode(StringUtil.JustAfter(strarg, "&title=", "&")), album = HttpUtility.UrlDecode(StringUtil.JustAfter(strarg, "&album=", "&")), url = StringUtil.JustAfter(strarg, "&url=", "==") });

							if ( !String.IsNullOrEmpty( strjson ))
							{
								( (MusicView)this.mCurrentView ).HandlePortalRequest( "music_portal_music_url", strjson );
							}

							break;
						}
					}
				}
			}
			else if ( DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow == "EBookView" && this.buttonEBook.Enabled )
			{
				string strcmd = DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess;
				string strarg = DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess;

				DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = null;
				DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = null;
				DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = null;

				this.OnEbookClick( null, null );

				if ( this.mCurrentView is EBookView )
				{  
					switch( strcmd )
					{
					case "-ebooktype":
                        {
                            string strTitle = HttpUtility.UrlDecode(StringUtil.JustAfter(strarg, "&title=", "&"));
                            string strURL = StringUtil.JustAfter(strarg, "&url=", "==");
							// Both a title and a url are needed; the import manager downloads the
							// book and names it after the title.
							if ( !String.IsNullOrEmpty( strTitle ) && !String.IsNullOrEmpty( strURL) )
							{
								ImportManager2.GetInstance().AddDownloadWithRename( strTitle, strURL );
							}

							break;
						}
					}
				}
			}
			else if ( DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow == "CurrentView" )
			{
				// The current-view branch does not switch views; it acts on whatever view is
				// shown.
				string strcmd = DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess;
				string strarg = DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess;

				DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = null;
				DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = null;
				DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = null;

				switch( strcmd )
				{
				case "-settoolbar":
					{
						string strjson = strarg;
						if ( !String.IsNullOrEmpty( strjson ))
						{
							if ( this.mCurrentView is MusicView )
							{
								( (MusicView)this.mCurrentView ).CallJS( "portalsettoolbar", strjson );
							}
							else if ( this.mCurrentView is AppManagementView )
							{
								( (AppManagementView)this.mCurrentView ).CallJS( "portalsettoolbar", strjson );
							}
							else
							{
								// Any view other than music and app management gets an error
								// response carrying the JSON instead of a toolbar change.
								this.mCurrentView.ProcessResponse( View.Response.CreateErrorResponse( "portalsettoolbar", strjson ));
							}
						}
						break;
					}
				}
			}
		}

        private void NotifyConnectionReady(string deviceName)
        {
            // The connect succeeded: the form takes the connected state of the device type it reached.
            DeviceInfo.TYPE type = mCurrentDevice != null ? mCurrentDevice.Type : DeviceInfo.TYPE.UNKNOWN;
            // A null current device counts as UNKNOWN, and every type other than Wi-Fi and USB
            // storage, UNKNOWN included, leads to AndroidPhoneConnected; deviceName is not used.
            RelayStateChange(type == DeviceInfo.TYPE.WIFIDEVICE ? MainFormState.WifiPhoneConnected
                : type == DeviceInfo.TYPE.USBSTORAGE ? MainFormState.StorageConnected : MainFormState.AndroidPhoneConnected);
        }

	/// <summary>
	/// The three disconnected states (ConnectGuide, Offline, Connecting) close sub-forms, reset
	/// every view and drop mSmsListView so the next visit rebuilds it. The three connected states
	/// set the connection mode and call RefreshDeviceViews.
	/// </summary>
	private void ApplyFormState(MainFormState pState)
	{
		switch( pState )
		{
            case MainFormState.ConnectGuide:
			{
                CurrentConnectionMode = ConnectionMode.None;
				DeviceConnected = false;
				SetTabEnable( true, true, false, false );
				UpdateSwitchDevicesLabel();
				CloseSubForms();
                ViewFactory.ResetAllViews(); 
				this.mSmsListView = null; 
				this.btnManagerSD.Hide();
				break;
			} 
            case MainFormState.Offline:
			{
                // Same as ConnectGuide except for the fourth tab flag; the network views are also
                // preloaded once the welcome page is ready.
                CurrentConnectionMode = ConnectionMode.None;
				DeviceConnected = false;
                SetTabEnable(true, true, false, true);
				UpdateSwitchDevicesLabel();
				CloseSubForms();
                ViewFactory.ResetAllViews();
				this.mSmsListView = null;
				this.btnManagerSD.Hide();
                if (ViewFactory.WelcomeView != null && ViewFactory.WelcomeView.IsPageReady())
                {
                    PreloadNetViews();
                }
				break;
			}
			case MainFormState.Connecting:
			{
				// Connecting keeps CurrentConnectionMode unchanged and writes the connecting text
				// straight into the label, with Tag "False", instead of calling
				// UpdateSwitchDevicesLabel.
				DeviceConnected = false;
				// An attached storage device whose clusterred flag is false turns the first tab
				// flag off.
				if (ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedStorageDevice != null && !ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedStorageDevice.clusterred )
				{
                    SetTabEnable(false, true, false, false);
				}
				else
				{
                    SetTabEnable(true, true, false, false);
				}
				SwitchDevices.Text = ResourcesMainform.ConnectingText;
				SwitchDevices.Tag = bool.FalseString;
				CloseSubForms();
                ViewFactory.ResetAllViews();
				this.mSmsListView = null;
				this.btnManagerSD.Hide();
				break;
			}
			case MainFormState.StorageConnected:
			{
                CurrentConnectionMode = ConnectionMode.Usb;
				DeviceConnected = true;
				if (ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedStorageDevice != null && !ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedStorageDevice.clusterred )
				{
                    SetTabEnable(false, true, false, true);
				}
				else
				{
                    SetTabEnable(true, true, false, true);
				}
				RefreshDeviceViews();
				UpdateSwitchDevicesLabel();
				this.btnManagerSD.Hide();
				break;
			}
			case MainFormState.AndroidPhoneConnected:
			{
                // The Android and Wi-Fi states do not set DeviceConnected, so the label shows a
                // device name only if it is already true; btnManagerSD is hidden when the cached
                // status is UDISK_Caijing.
                CurrentConnectionMode = ConnectionMode.Android;
				UpdateSwitchDevicesLabel();
                if (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.UDISK_Caijing)
				{
					this.btnManagerSD.Hide();
				}
				else
				{
					this.btnManagerSD.Show();
				}
				RefreshDeviceViews();
				SetTabEnable( true, true, true, true );
				break;
			}
			case MainFormState.WifiPhoneConnected:
			{
                CurrentConnectionMode = ConnectionMode.Wifi;
				SetTabEnable( true, true, true, true );
				UpdateSwitchDevicesLabel();
				if ( CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.UDISK_Caijing )
				{
					this.btnManagerSD.Hide();
				}
				else
				{
					this.btnManagerSD.Show();
				}
				RefreshDeviceViews();
				break;
			}
		}
	}
	
	/// <summary>
	/// Changes nothing itself; it only sends the state to the form as its integer value in the Arg
	/// string.
	/// </summary>
	private void RelayStateChange(MainFormState pState)
	{
		CallbackMessageEventArgs e = new CallbackMessageEventArgs(null);
		e.Operation = "CHANGE_STATE";
		e.Arg = ((int)pState).ToString();
		RelayMsgToForm(e);
	}
	
	private void RelayWelcomeView(WelcomeComponent pWelcomeComponent)
	{
		CallbackMessageEventArgs e = new CallbackMessageEventArgs(null);
		e.Operation = "LOAD_WELCOME_VIEW";
		e.Arg = ((int)pWelcomeComponent).ToString();
		RelayMsgToForm(e);
	}
	
	private void RelayShowDeviceGuid()
	{ 
        CallbackMessageEventArgs e = new CallbackMessageEventArgs(null);
		e.Operation = "SHOW_DEVICE_GUID";
		RelayMsgToForm(e);
	}
	     
    /// <summary>
    /// Tag holds bool.TrueString or bool.FalseString ("True" or "False") to record whether the
    /// label names a connected device. The nickname wins over the display name, and if both are
    /// empty the generic switch-devices text appears; for example, an empty nickName and a
    /// displayName of " Tablet 1 " give "Tablet 1". While connected with no device counted, the
    /// label is left as it was.
    /// </summary>
    private void UpdateSwitchDevicesLabel() 
    {
            if (!mDeviceConnected)
            {
                SwitchDevices.Tag = bool.FalseString;
                SwitchDevices.Text = ResourcesMainform.NoConnection;
                return;
            }
     
            if (mDeviceMonitor.DeviceCount >= 1)
            {
                var name = String.Empty; 
                if (ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice != null)
                {
                    name = String.IsNullOrEmpty(ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice.nickName) ? ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice.displayName : ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice.nickName;
                }
                SwitchDevices.Tag = bool.TrueString;
                SwitchDevices.Text = string.IsNullOrEmpty(name) ? ResourcesMainform.SwitchDevices : name.Trim();
            }
    } 
         
    /// <summary>
    /// The device handlers use this relayed request instead of UpdateSwitchDevicesLabel, which
    /// writes the control directly.
    /// </summary>
    private void RequestSwitchDevicesLabelUpdate() 
    {
        CallbackMessageEventArgs e = new CallbackMessageEventArgs(null);
		e.Operation = "UPDATE_SWITCHDEVICES_LABEL";
		RelayMsgToForm( e );
	}
	                   
    private void HandleDeviceConnection(object o)
    {
            // TryEnter waits only 1 ms, so if another connect or USB handler holds the lock, this
            // call does nothing at all, not even the command-line relay in its finally.
            if (Monitor.TryEnter(mConnectMutexObject, 1))
            {
                try
                {
                    int deviceAmount = mDeviceMonitor.DeviceCount;
                    LogEx.TRACE("[Connection]", "Device Count: " + deviceAmount);
                    // Only a single device is connected automatically; none or several lead to the
                    // device selector and the device guide.
                    if (deviceAmount == 1)
                    {
                        // The form enters Connecting before any connect work, and the connecting
                        // page is shown only when the device type is known.
                        RelayStateChange(MainFormState.Connecting);
                        if (GetCurrentDeviceType() != DeviceInfo.TYPE.UNKNOWN)
                        {
                            RelayWelcomeView(WelcomeComponent.Connecting);
                        }

                        SelectConnectedDevice();
                        // An Android device without a work device falls back to its name when
                        // adbName is empty. If it cannot become the work device, the form goes
                        // offline, the failure is logged, and the return still passes through
                        // finally.
                        if ((mDeviceMonitor.ConnectedAndroidDevice != null) && (mDeviceMgr.GetWorkDevice() == null))
                        {
                            if (string.IsNullOrEmpty(mDeviceMonitor.ConnectedAndroidDevice.adbName))
                            {
                                mDeviceMonitor.ConnectedAndroidDevice.adbName = mDeviceMonitor.ConnectedAndroidDevice.name;
                            }
                            if (!mDeviceMgr.SetWorkDevice(mDeviceMonitor.ConnectedAndroidDevice.adbName))
                            {
                                RelayStateChange(MainFormState.Offline);
                                RelayWelcomeView(WelcomeComponent.DeviceSelector);
                                LogNewConnectFailure(DALMEVIA.PCSuit.UserLog.Action.FailReason.USB_CONNECTION_CHECK,
                                                        mDeviceMonitor.ConnectedAndroidDevice.Type);
                                return;
                            }
                        } 
                        ConnectionResult result = ConnectToDevice(false);
                        // On success the welcome view shows the Android or USB-disk viewer,
                        // depending on which device the monitor holds, and NotifyConnectionReady
                        // then picks the connected state.
                        if (result == ConnectionResult.OK)
                        {
                            if (mDeviceMonitor.ConnectedAndroidDevice != null)
                            {
                                RelayWelcomeView(WelcomeComponent.AndroidDeviceViewer);
                            }
                            else if (mDeviceMonitor.ConnectedStorageDevice != null)
                            {
                                RelayWelcomeView(WelcomeComponent.UDiskDeviceViewer);
                            }
                            NotifyConnectionReady(null);
                        }
                        else if (result == ConnectionResult.OFFLINE)
                        {
                            // OFFLINE marks the welcome view as entered offline and shows the
                            // connection guide.
                            WelcomeView.IsOfflineIn = true; 
                            RelayStateChange(MainFormState.ConnectGuide);
                            RelayWelcomeView(WelcomeComponent.ConnectionGuide);
                        }
                        else if (result == ConnectionResult.INSTALL_APK_FAILED)
                        {
                            // The general failure path runs only when a welcome view exists and
                            // ShowDiagnosis returns false; when the diagnosis is shown, or there
                            // is no welcome view, only the label is refreshed.
                            if ((ViewFactory.WelcomeView != null) &&
                                (!ViewFactory.WelcomeView.ShowDiagnosis(DeviceDiagnostics.DeviceDiagnosis.Problem.INSTALL_APK_FAILED)))
                            {
                                HandleConnectionFailure();
                            }
                            else
                            {
                                RequestSwitchDevicesLabelUpdate();
                            }
                        }
                        else if (result == ConnectionResult.SYSTEM_CONNECTION_FAILED)
                        { 
                            if ((ViewFactory.WelcomeView != null) &&
                                (!ViewFactory.WelcomeView.ShowDiagnosis(DeviceDiagnostics.DeviceDiagnosis.Problem.SYSTEM_CONNECTION_FAILED)))
                            {
                                HandleConnectionFailure();
                            }
                            else
                            {
                                RequestSwitchDevicesLabelUpdate();
                            }
                        }
                        else
                        {
                            // Every other result takes the general failure path.
                            HandleConnectionFailure();
                        }
                    }
                    else
                    {
                        RelayStateChange(MainFormState.Offline);
                        RelayWelcomeView(WelcomeComponent.DeviceSelector);
                        RelayShowDeviceGuid();
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions go to GlobalException and are not rethrown; the lock is still
                    // released below.
                    GlobalException.GetInstance().Handle(ex);
                }
                finally
                {
                    Monitor.Exit(mConnectMutexObject);
                    // The command line is handled after the welcome view this connection loads,
                    // so that load does not switch away from the view the command line opens; with a
                    // phone linked, once its system information is there too (the views read the
                    // phone's status from it): its arrival relays the message again.
                    CacheDeviceSystemSync.GetInstance().AddContentsChangedCallbackEvent(RelayCommandProcessStartup);
                    RelayCommandProcessStartup(null);
                }
            }
    } 

    /// <summary>
    /// The error argument fits the system-information cache's callback and is ignored; the message
    /// carries no error code.
    /// </summary>
    private void RelayCommandProcessStartup(string error)
    {
        CallbackMessageEventArgs e = new CallbackMessageEventArgs(null);
        e.Operation = "commandprocessstartup";
        e.ErrCode = null; 
        RelayMsgToForm(e);
    }
	
	/// <summary>
	/// Always relays Offline first, then picks the welcome page: the device selector when no device
	/// is counted, and the connection guide for an Android device that never connected before.
	/// Otherwise the welcome view gets an "olddeviceconnectfailed" response with the display name,
	/// or the selector is shown if no welcome view exists.
	/// </summary>
	private void HandleConnectionFailure()
    {
            RelayStateChange(MainFormState.Offline);
            if (mDeviceMonitor.DeviceCount == 0)
            {
                RelayWelcomeView(WelcomeComponent.DeviceSelector);
            }
            else if (!mDeviceMonitor.ConnectedAndroidDevice.isEverSuccessConnected)
            {
                RelayWelcomeView(WelcomeComponent.ConnectionGuide);
            }
            else
            {
                if (ViewFactory.WelcomeView != null)
                {
                    ViewFactory.WelcomeView.ProcessResponse(View.Response.CreateNormalResponse("olddeviceconnectfailed", mDeviceMonitor.ConnectedAndroidDevice.displayName));
                }
                else
                {
                    RelayWelcomeView(WelcomeComponent.DeviceSelector);
                }
            }
    }

        private void OnUsbDeviceArrived()
        {
            LogEx.TRACE("[Connection]", "ENTER: OnUsbDeviceArrived");

            // Uses the same 1 ms lock as the connect sequence; when the lock is busy the work is
            // skipped, though both trace lines are still written.
            if (Monitor.TryEnter(mConnectMutexObject, 1))
            {
                try
                {
                    if (ViewFactory.WelcomeView != null)
                    {
                        RequestSwitchDevicesLabelUpdate();
                        // The label stays disabled while the update runs and is re-enabled in
                        // finally, even after an exception.
                        RelayDisableSwitchDevicesLabel();
                        if (!DeviceConnected)
                        {
                            // While disconnected, a connection or Wi-Fi guide on screen is left in
                            // place, and any other page switches to the device selector.
                            if ((WelcomeView.CurrentComponent != WelcomeComponent.ConnectionGuide)
                                && (WelcomeView.CurrentComponent != WelcomeComponent.WifiGuide))
                            {
                                RelayWelcomeView(WelcomeComponent.DeviceSelector);
                            }
                        }
                        else
                        {
                            RequestSwitchDevicesLabelUpdate();
                            // While connected, the selector is reloaded only if it is already the
                            // page on show.
                            if (WelcomeView.CurrentComponent == WelcomeComponent.DeviceSelector)
                            {
                                RelayWelcomeView(WelcomeComponent.DeviceSelector);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    GlobalException.GetInstance().Handle(ex);
                }
                finally
                {
                    RelayEnableSwitchDevicesLabel();
                    Monitor.Exit(mConnectMutexObject);
                }
            }

            LogEx.TRACE("[Connection]", "LEAVE: OnUsbDeviceArrived");
        }

        private void OnUsbDeviceRemoved()
        {
            if (Monitor.TryEnter(mConnectMutexObject, 1))
            {
                try
                {
                    // The outcome depends on whether the monitor still has a current device after
                    // the removal.
                    if (mDeviceMonitor.CurrentDevice == null)
                    {
                        if (mDeviceMonitor.DeviceCount == 0)
                        {
                            // With no devices left, the label is disabled around the switch to the
                            // disconnect view.
                            RelayDisableSwitchDevicesLabel();
                            RelaySwitchToDisconnectView();
                            RelayEnableSwitchDevicesLabel();
                        }
                        else if (((mDeviceMonitor.DeviceCount >= 1)
                                  && (WelcomeView.CurrentComponent != WelcomeComponent.ConnectionGuide)
                                  && (WelcomeView.CurrentComponent != WelcomeComponent.WifiGuide))
                                 )
                        {
                            // Devices remain but none is current; unless a guide is on show, the
                            // form goes offline and shows the selector.
                            RelayStateChange(MainFormState.Offline);
                            RelayWelcomeView(WelcomeComponent.DeviceSelector);
                        }
                    }
                    else
                    {
                        // The current device survived the removal, so only the label and, if it is
                        // on show, the selector are refreshed.
                        RequestSwitchDevicesLabelUpdate();
                        if ((ViewFactory.WelcomeView != null)
                            && (WelcomeView.CurrentComponent == WelcomeComponent.DeviceSelector))
                        {
                            RelayWelcomeView(WelcomeComponent.DeviceSelector);
                        }
                    }
                }
                catch (Exception ex)
                {
                    GlobalException.GetInstance().Handle(ex);
                }
                finally
                {
                    Monitor.Exit(mConnectMutexObject);
                }
            }

            // Written whether or not the lock was taken.
            LogEx.TRACE("[Connection]", "LEAVE: OnUsbDeviceRemoved");
        }
        #endregion
    }
}
