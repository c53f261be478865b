/*
 * Sends exceptions raised by adapter code to one process-wide handler. The single instance is
 * created lazily, and its constructor registers Handle with both AdapterWatcher and AdapterParent,
 * so GetInstance must run before those callbacks can reach it. A connection failure is logged,
 * added to the user action log, and passed as a show-message event to the handler set through
 * MessageEvent. When no handler is set, it is shown in a message box instead. Other exceptions are
 * only logged and recorded.
 */
using System;
using System.Collections.Generic;
using CoreUtils.Common;
using System.Windows.Forms;
using DALMEVIA.PCSuit.UserLog.Exception;
using DALMEVIA.PCSuit.CloudServer;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit;

namespace DALMEVIA.PCSuit
{
    public class GlobalException
    {
        public event MessageEventHandler eventHandler;

        public MessageEventHandler MessageEvent
        {
            set { this.messageEvent = value; }
        }

        private MessageEventHandler messageEvent;
        private static GlobalException instance;

        private GlobalException()
        {
            AdapterWatcher.SetGlobalExceptionCallback(new DALMEVIA.PCSuit.GlobalExceptionCallback(this.Handle));
            AdapterParent.SetGlobalExceptionCallback(new DALMEVIA.PCSuit.GlobalExceptionCallback(this.Handle));
        }

        public void Handle(Exception ee)
        {
            try
            {
                // The public event field is overwritten with the MessageEvent value on every call.
                // This replaces any subscriptions added with += before the event is raised.
                eventHandler = messageEvent;
                if (ee is CoreUtils.Network.TCP.ConnectionException)
                {
                    LogEx.EXCEPT("[General]", "Connection Fail");
                    LogEx.EXCEPT("[General]", "Stack:" + ee.StackTrace);
                    ExceptionLog log = new ExceptionLog(ee.Message, ee.StackTrace);
                    UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), false);
                    CallbackMessageEventArgs eMsg = new CallbackMessageEventArgs(null);
                    eMsg.ErrCode = ee.Message;
                    eMsg.Operation = "_showMessage_";
                    if (eventHandler != null)
                    {
                        eventHandler(eMsg);
                    }
                    else
                    {
                        LogEx.ERROR("[General]", "eventHandler is null. Stack: " + ee.StackTrace);
                        MessageBox.Show(ee.Message);
                    }
                }
                else if (ee != null)
                {
                    LogEx.ERROR("[General]", "Message: " + ee.Message + "; Stack: " + ee.StackTrace);
                    ExceptionLog log = new ExceptionLog(ee.Message, ee.StackTrace);
                    UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), false);
                    return;
                }
            }
            catch (Exception)
            {
                // A failure while logging or notifying is swallowed here, so Handle does not throw
                // back into the adapter that reported the exception.
                return;
            }
        }
        public static GlobalException GetInstance()
        {
            if (instance == null)
            {
                instance = new GlobalException();
            }
            return instance;
        }
    }
}
