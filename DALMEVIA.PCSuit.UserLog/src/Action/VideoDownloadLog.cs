using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.UserLog.Action
{
    /// <summary>
    /// One video download made of several parts, each part a DownloadLog keyed by its download
    /// id. The cost counts whole seconds of running time; a stop pauses it until ReStart.
    /// </summary>
    public class VideoDownloadLog : UserLogBase
    {
        public String vurl;
        public DownloadStatus vstatus;
        public DateTime start;
        public DateTime end;
        public Int64 downloadCost; //seconds
        public Dictionary<int, DownloadLog> parts = new Dictionary<int, DownloadLog>();
        private bool running;

        public override string GetClassName()
        {
            return LogConstant.Action.VIDEO_DOWNLOAD;
        }

        public Dictionary<int, DownloadLog> GetParts()
        {
            return this.parts;
        }

        public void Start()
        {
            this.start = DateTime.Now;
            this.downloadCost = 0;
            this.running = true;
        }

        public void ReStart()
        {
            this.start = DateTime.Now;
            this.running = true;
        }

        public void Stop()
        {
            if (this.running)
            {
                this.downloadCost += (Int64)(DateTime.Now - this.start).TotalSeconds;
                this.running = false;
            }
        }

        /// <summary>
        /// Used for a retry: the parts stay (they are replaced by id), the outcome is cleared.
        /// </summary>
        public void Reset()
        {
            this.vstatus = 0;
            this.downloadCost = 0;
            this.running = false;
        }

        public void Finish()
        {
            this.Stop();
            this.end = DateTime.Now;
        }
    }
}
