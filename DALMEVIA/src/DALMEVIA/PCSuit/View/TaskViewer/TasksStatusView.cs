/*
 * Shows a task toolbar web page inside a panel and forwards task status responses to it as JSON
 * through a message event handler. Responses that arrive before the page is ready (mPageReady) are
 * queued in a locked list. RetrieveData drains that queue and replays each entry through
 * ProcessResponse. Load must run first so the browser navigates to the page. After Quit clears the
 * handler, responses reaching a ready page are only logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DALMEVIA.PCSuit.Network;
using DALMEVIA.PCSuit.Network.ConnectionService;

namespace DALMEVIA.PCSuit.View.TaskViewer
{
    public class TasksStatusView : WebView
    {
        private MessageEventHandler eventHandler = null;
        /// <summary>
        /// Holds responses received while the page is not ready; it is also the lock object shared
        /// by ProcessResponse and RetrieveData.
        /// </summary>
        private List<Response> mPageNotReadyResponseList;

        public TasksStatusView(Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j, String p) : base(f, h, j, p)
        {
            mPageNotReadyResponseList = new List<Response>();
            f.AutoSize = true;
            f.AutoScroll = false;
        }


        public override void SetEventHandler(MessageEventHandler handler)
        {
            // Setting the field to null before combining keeps only the latest handler, so
            // repeated calls never chain several subscribers.
            eventHandler = null;
            eventHandler += handler;
        }

        public override void RetrieveData()
        {
            if (ViewFactory.TasksView != null)
            {
                ViewFactory.TasksView.LoadTotalBandwidth();
            }

            List<Response> responses = null;
            lock (mPageNotReadyResponseList)
            {
                if (mPageNotReadyResponseList != null && mPageNotReadyResponseList.Count > 0)
                {
                    // The list is copied and cleared under the lock, then processed outside it. If
                    // the page is still not ready, ProcessResponse queues each response again, so
                    // none is lost.
                    responses = new List<Response>();
                    responses.AddRange(mPageNotReadyResponseList);
                    mPageNotReadyResponseList.Clear();
                }
            }

            if (responses != null)
            {
                foreach (Response resp in responses)
                {
                    ProcessResponse(resp);
                }
            }
        }

        public override void SynchronizeData()
        {
        }

        public override void PushDataToView()
        {
        }

        public override void Load()
        {
            try
            {
                CoreUtils.Common.LogEx.WARN("[Views]", "Enter task status load function");
                // The page path is mWebpath joined with the relative Task\toolbar.html.
                mBrowser.Url = new Uri(Path.Combine(mWebpath, "Task\\toolbar.html"));
                CoreUtils.Common.LogEx.WARN("[Views]", Path.Combine(mWebpath, "Task\\toolbar.html"));
                CoreUtils.Common.LogEx.TRACE("[Views]", "Load: #toolbar.html #" + DateTime.Now.Ticks / 10000);
                mBrowser.Show();
            }
            catch (Exception e)
            {
                // Navigation failures go to the global exception handler instead of propagating to
                // the caller.
                GlobalException.GetInstance().Handle(e);
            }
        }

        public override void Refresh()
        {
            
        }

        public override void ProcessRequest(string action, string json)
        {
            
        }

        public override void ProcessResponse(Response response)
        {
            // Only a ready page with a handler set receives the serialized response through
            // NotifyMainForm.
            if (eventHandler != null && mPageReady)
            {
                NotifyMainForm(this, eventHandler, null, Newtonsoft.Json.JsonConvert.SerializeObject(response), null);
                return;
            }
            else if (!mPageReady)
            {
                lock (mPageNotReadyResponseList)
                {
                    mPageNotReadyResponseList.Add(response);
                }

                CoreUtils.Common.LogEx.TRACE("[TaskStatusView]", "Page Not Ready" + Newtonsoft.Json.JsonConvert.SerializeObject(response));
                return;
            }

            // This is reached only when the page is ready but no handler is set, for example after
            // Quit, so the response is logged and dropped.
            CoreUtils.Common.LogEx.TRACE("[TaskStatusView]", "EventHandler Not Set" + Newtonsoft.Json.JsonConvert.SerializeObject(response));
        }

        public override void Quit()
        {
            base.Quit();
            eventHandler = null;
        }

        public override void DoSwitchMode(DeviceConnectionStatus mode)
        {
        }
    }
}
