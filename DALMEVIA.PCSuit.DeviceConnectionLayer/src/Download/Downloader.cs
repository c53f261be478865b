/*
 * Downloads one remote HTTP resource into a local file on background threads and reports progress
 * through a state machine. Start sets STARTING and spawns a main thread that fetches remote file
 * info, allocates the local file, splits the byte range into segments and runs each segment on its
 * own thread; an instance built from a saved DownloadFile instead reopens the temp file and
 * continues from the received position in one segment. Segment threads read 8192-byte chunks into
 * the shared DownloadFile and poll the download State, so Stop and Pause only set STOPING or
 * PAUSING and the threads wind down by themselves. Once every segment thread has ended, the main
 * thread aggregates the segment states and finishes, stops, pauses or retries. Each change made
 * through the State setter is published to StateListener asynchronously.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Utilities;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Download
{
    /// <summary>
    /// Download file from url to local file path
    /// 
    /// Usage: 
    /// Downloader s = new Downloader(url, "./files/i.mp3");
    /// s.StateListener += Hello;
    /// s.Start();
    /// 
    /// Hello must be defined as: public void Hello(object sender, EventArgs e)
    /// 
    /// In Hello, check Downloader.State to determine current state.
    /// 
    /// </summary>    
    public class Downloader
    {
        /// <summary>
        /// Remote resource metadata filled by HttpService; HttpResponse holds the open response
        /// whose body stream feeds the first segment and which CleanUpSegments closes.
        /// </summary>
        public class RemoteFileInfo
        {
            public HttpWebResponse HttpResponse;
            public bool AcceptRanges;
            public long Length;
            public DateTime LastModified = DateTime.MinValue;
            public string MimeType;

        }

        /// <summary>
        /// Static counter shared by all instances, incremented under SessionLock in every
        /// constructor so each Downloader gets a distinct Sid, 1, 2, 3 and so on in creation order.
        /// </summary>
        private static readonly object SessionLock=new object();
        private static int mGlobalSessionId = 0;
        /// <summary>
        /// Raised asynchronously from the State setter on each transition and synchronously from
        /// OnDownloadingProceeding while downloading; handlers receive null EventArgs and must read
        /// State themselves.
        /// </summary>
        public event EventHandler StateListener;
        /// <summary>
        /// Upper bound on automatic retries after a failed run; mRetriedTimes counts them for the
        /// life of the instance, since only its field initializer sets it to zero.
        /// </summary>
        private const int DEFAULT_RETRY_TIMES = 20;
        private int mRetriedTimes = 0;
        /// <summary>
        /// Accumulates segment error codes after the "ERROR:" prefix, each code followed by ";".
        /// </summary>
        string mErrorCode = "ERROR:";
        /// <summary>
        /// True only for the DownloadFile constructor; makes DownloadMainThread continue the saved
        /// file instead of fetching headers and allocating a new one.
        /// </summary>
        bool mIsRestoredFromFile;
        DownloadState mState;

        /// <summary>
        /// Number of segments a fresh run is split into; 1 unless SetFragmentsCount changes it.
        /// Resumed runs always use a single segment.
        /// </summary>
        int mDefaultSegmentCount = 1;
        List<Segment> mSegments;
        Thread mMainThread;
        /// <summary>
        /// Segment worker threads; StartSegment adds them and WaitAllThreadStoped removes them as
        /// they are joined, both under a lock on the list.
        /// </summary>
        List<Thread> mThreads;
        /// <summary>
        /// Set only by the three-argument constructor and passed on to
        /// DownloadFile.AllocateLocalFile; null for the other constructors.
        /// </summary>
        private string mOriginalUrl;

        /// <summary>
        /// Reason for the last failure detected by the main thread; it is only assigned on failure
        /// paths, so it keeps its value across later retries and restarts.
        /// </summary>
        public string ErrorMsg;
        public int Sid;

        #region interface
        /// <param name="url">file url</param>
        /// <param name="fileName">where to save</param>
        public Downloader(string url, string fileName)
        {
            // Fresh-download constructor; mOriginalUrl stays null. Title is the file name without
            // extension, e.g. "i" for "./files/i.mp3".
            mResourceUrl = url;
            mLocalFile = fileName;
            mIsRestoredFromFile = false;

            Title = Path.GetFileNameWithoutExtension(fileName);
            lock (SessionLock)
            {
                ++mGlobalSessionId;
                Sid = mGlobalSessionId;
            }
            LogD("Enter: Downloader ctor#0: url, filename" + url + " " + fileName);
            mThreads = new List<Thread>();
            mSegments = new List<Segment>();
            LogD(" url:" + url);
        }
        /// <summary>
        /// Same as the two-argument constructor, but also records originalUrl for the local file
        /// allocation.
        /// </summary>
        public Downloader(string resourceUrl, string originalUrl, string fileName)
        {
            mResourceUrl = resourceUrl;
            mLocalFile = fileName;
            mOriginalUrl = originalUrl;
            mIsRestoredFromFile = false;

            Title = Path.GetFileNameWithoutExtension(fileName);
            lock (SessionLock)
            {
                ++mGlobalSessionId;
                Sid = mGlobalSessionId;
            }
            LogD("Enter: Downloader ctor#0: url, filename" + resourceUrl + " " + fileName);
            mThreads = new List<Thread>();
            mSegments = new List<Segment>();
            LogD(" url:" + resourceUrl);
        }
        /// <summary>
        /// Wraps a saved DownloadFile; every Start of this instance continues it from its received
        /// position rather than fetching headers anew.
        /// </summary>
        public Downloader(DownloadFile df)
        {
            mResourceUrl = df.ResourceUrl;
            mLocalFile = df.DestFileName;
            mIsRestoredFromFile = true;

            mDownloadFile = df;

            Title = Path.GetFileNameWithoutExtension(mLocalFile);
            lock (SessionLock)
            {
                ++mGlobalSessionId;
                Sid = mGlobalSessionId;
            }
            
            
            LogD("Enter: Downloader ctor #1");
            mThreads = new List<Thread>();
            mSegments = new List<Segment>();
        }

        /// <summary>
        /// Read only by the fresh-run CreateSegments, so it must be set before Start to take
        /// effect.
        /// </summary>
        public virtual void SetFragmentsCount(int n)
        {
            mDefaultSegmentCount = n;
        }

        public void Start()
        {
            LogD("Enter: Start()");
            // Start is allowed only from READY or STOPPED; Restart sets READY first.
            if ((State != DownloadState.READY) && (State != DownloadState.STOPPED))
            {
                DownloadLog.E("Can not start because the current mState is:" + State);
                return;
            }

            
                // On a missing url or path the field is assigned directly, bypassing the State
                // setter, so no StateListener notification is raised.
                if ((mResourceUrl == null) || (mLocalFile == null))
                {
                    mState = DownloadState.ERROR;
                    return;
                }
            
            // STARTING is set on the caller's thread before the main thread exists, so a Stop
            // issued right after Start still finds an active state and is handled cooperatively.
            OnDownloadingStarting();

            // A background thread does not keep the process alive; Start returns without waiting
            // for any network work.
            mMainThread = new Thread(DownloadMainThread);
            mMainThread.IsBackground = true;
            mMainThread.Start();
        }

        public void Stop()
        {
            LogD("Enter: Stop(), current mState is " + State);
            {
                // From STARTING or DOWNLOADING only STOPING is set; segment threads see it in
                // their loop condition and the main thread then calls OnDownloadingStopped. Every
                // other listed state is stopped at once on the calling thread, so even FINISHED or
                // ERROR becomes STOPPED.
                switch (State)
                {
                    case DownloadState.STARTING:
                    case DownloadState.DOWNLOADING:
                        State = DownloadState.STOPING;
                        break;
                    case DownloadState.READY:
                    case DownloadState.PAUSING:
                    case DownloadState.PAUSED:
                    case DownloadState.STOPING:
                    case DownloadState.STOPPED:
                    case DownloadState.FINISHED:
                    case DownloadState.ERROR:
                        OnDownloadingStopped();
                        break;
                    default:
                        break;
                }
            }
        }

        public void Pause()
        {
            LogD("Enter: Pause()");
            {
                // Pause is cooperative like Stop: PAUSING makes segment threads leave their read
                // loops and the main thread ends with OnDownloadingPaused, giving PAUSED or ERROR.
                switch (State)
                {
                    case DownloadState.STARTING:
                    case DownloadState.DOWNLOADING:
                        State = DownloadState.PAUSING;
                        break;
                    case DownloadState.READY:
                    case DownloadState.STOPING:
                    case DownloadState.STOPPED:
                    case DownloadState.FINISHED:
                    case DownloadState.ERROR:
                    case DownloadState.PAUSING:
                    case DownloadState.PAUSED:
                        LogE("Can not pause in current status:" + State);
                        break;
                    default:
                        break;
                }
            }
        }

        public void Restart()
        {
            LogD("Enter: Restart()");
            {
                // READY is set first because Start refuses every state but READY and STOPPED.
                // Since Restart goes through Start, a restored instance resumes, while a fresh one
                // fetches headers and allocates the file again.
                switch (State)
                {

                    case DownloadState.PAUSED:
                    case DownloadState.STOPPED:
                    case DownloadState.FINISHED:
                    case DownloadState.ERROR:
                        State = DownloadState.READY;
                        Start();
                        break;
                    case DownloadState.READY:
                    case DownloadState.STARTING:
                    case DownloadState.DOWNLOADING:
                    case DownloadState.PAUSING:
                    case DownloadState.STOPING:
                        LogE("Can not Resume in current status:" + State);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region callback
        protected void OnDownloadingStarting()
        {
            LogD("    Downloading is starting...");
                State = DownloadState.STARTING;
        }

        /// <summary>
        /// StartDownloadingSegments sets DOWNLOADING again right after this, once its own Stop
        /// check passes.
        /// </summary>
        protected void OnDownloadingStarted()
        {
            LogD("    Downloading is starting...");
                State = DownloadState.DOWNLOADING;
        }

        /// <summary>
        /// End(true) on the DownloadFile decides the outcome: a true result gives FINISHED, which
        /// also pins Progress at 100, and false gives ERROR. CleanUpSegments then closes the HTTP
        /// response.
        /// </summary>
        protected void OnDownloadingFinished()
        {
            LogD("    Downloading is finished...");
            if (mDownloadFile.End(true))
            {
                State = DownloadState.FINISHED;
            }
            else
            {
                State = DownloadState.ERROR;
            }

            CleanUpSegments();
        }

        /// <summary>
        /// Called from segment threads, so the handler runs synchronously on a worker thread; any
        /// exception from it is caught and logged, and the segment's read loop goes on.
        /// </summary>
        protected void OnDownloadingProceeding()
        {
            try
            {
                if (State == DownloadState.DOWNLOADING)
                {
                    StateListener(this, null);
                }
            }
            catch (Exception e)
            { LogE("Exception from StateListener!! " + e.Message); }
        }

        protected void OnDownloadingStopped()
        {
            // Locks the same monitor the State property uses, so closing the file, the STOPPED
            // transition and the cleanup form one step. mDownloadFile is null when Stop arrives
            // before any run has created it.
            lock (this)
            {
                LogD("    OnDownloadingStopped... current state:" + State);
                if (mDownloadFile!=null)
                {
                    mDownloadFile.End(false);
                }
                State = DownloadState.STOPPED;
                CleanUpSegments();
            }
        }

        private void OnDownloadingPaused()
        {
            LogD("    OnDownloadingPaused...current state:" + State);
            {
                // A pause closes the DownloadFile with End(false); if there is no DownloadFile or
                // closing fails, the result is ERROR instead of PAUSED.
                if (mDownloadFile == null || !mDownloadFile.End(false))
                    State = DownloadState.ERROR;
                else
                    State = DownloadState.PAUSED;

                CleanUpSegments();
            }
        }

        /// <summary>
        /// retry is true only when StartDownloadingSegments found failed segments; setup failures
        /// pass false and go straight to ERROR.
        /// </summary>
        protected void OnDownloadingError(bool retry)
        {
            LogD("    OnDownloadingError...current state:" + State);

            // A pending Stop or Pause takes priority over error handling, so a segment failing
            // while STOPING still ends in STOPPED.
            switch (State)
            {
                case DownloadState.STOPING:
                    OnDownloadingStopped();
                    break;
                case DownloadState.PAUSING:
                    OnDownloadingPaused();
                    break;
                default:

                    if (mDownloadFile != null)
                        mDownloadFile.End(false);

                    CleanUpSegments();

                    // A retry runs ContinueDownloading on this same thread and then returns; a
                    // failed retry run calls back into this method, so retries nest until
                    // mRetriedTimes reaches 20 or a step fails without retry. After the 20th
                    // failed retry mRetriedTimes is 20, the check fails and State becomes ERROR.
                    if (retry)
                    {
                        // Without network the method calls itself with retry false, which repeats
                        // the cleanup in the default branch and sets ERROR without spending a
                        // retry.
                        if (InternetUtils.IsNetworkAvailable())
                        {
                            LogD("mRetriedTimes:" + mRetriedTimes + " DEFAULT_RETRY_TIMES:" + DEFAULT_RETRY_TIMES);
                            if (mRetriedTimes < DEFAULT_RETRY_TIMES)
                            {
                                ++mRetriedTimes;
                                RetryDownloading();
                                return;
                            }
                        }
                        else
                        {
                            LogE("The internet is not available !!");
                            OnDownloadingError(false);
                            return;
                        }
                    }
                    // Reached when retry is false or when the retry budget is used up.
                    if (State != DownloadState.ERROR)
                    State = DownloadState.ERROR;
                    break;
            }
        }
        #endregion

        #region downloading callback
        /// <summary>
        /// Marks the segment DOWNLOADING before its read loop starts; a segment that never gets
        /// here stays NOT_STARTED, which CheckSegmentsState counts as an error.
        /// </summary>
        protected void OnSegmentStarted(Segment s)
        {
                s.State = Segment.SegmentState.DOWNLOADING;
            LogD("    A segment started. segment index:" + s.Index);
            s.TraceOut();
        }

        protected void OnSegmentDownloading(ref Segment segment, int readSize)
        {
            LogP("StartPos:" + segment.StartPos+" CurrentPos: " +segment.CurrentPos+" EndPos:"+segment.EndPos,segment.Index);
            

            // The listener fires only when the counter equals ProgressReportFrequence exactly;
            // this method never resets the counter, so any further reporting depends on Segment.
            segment.ProgressReported++;
            if (segment.ProgressReported == segment.ProgressReportFrequence)
            {
                OnDownloadingProceeding();
            }
        }

        protected void OnSegmentFinished(Segment s)
        {
            LogD("    A segment is finished");
                s.State = Segment.SegmentState.FINISHED;
        }

        protected void OnSegmentStopped(Segment s)
        {
            LogD("    A segment stopped");
                s.State = Segment.SegmentState.STOPED;
        }

        /// <summary>
        /// Marks the segment ERROR, which CheckSegmentsState turns into a download-wide ERROR, and
        /// releases its input stream. Two failing segments leave "ERROR:" followed by both codes,
        /// each ending in ";".
        /// </summary>
        protected void OnSegmentError(Segment s)
        {
            LogE("    A segment went error. segment index:" + s.Index+ " error:"+s.ErrorCode);
                s.State = Segment.SegmentState.ERROR;
            s.ReleaseInputStream();

            lock (mErrorCode)
            {
                mErrorCode += s.ErrorCode + ";";
            }
        }

        protected void OnSegmentPaused(Segment s)
        {
            LogD("    A segment is stopping. segment index:" + s.Index);
                s.State = Segment.SegmentState.PAUSED;
        }
        #endregion

        /// <summary>
        /// Runs on the background thread started by Start and blocks until every segment thread has
        /// ended, because StartDownloadingSegments waits for them.
        /// </summary>
        protected virtual void DownloadMainThread()
        {
            LogD("Enter: DownloadMainThread()");

            // An instance built from a saved DownloadFile continues it; a fresh run creates a new
            // DownloadFile and fetches the headers.
            if (mIsRestoredFromFile && mDownloadFile != null)
            {
                ContinueDownloading();
                return;
            }
            mDownloadFile = new DownloadFile();
            // The remote info is stored both on the DownloadFile and in mRemoteFileInfo; its
            // response stays open, and its body becomes segment 0's stream.
            mRemoteFileInfo = mDownloadFile.RemotFileInfo = HttpService.GetRemoteFileInfo(mResourceUrl, 0);
            if (mRemoteFileInfo == null)
            {
                ErrorMsg = "Get File head failed";
                LogE(ErrorMsg);
                OnDownloadingError(false);
                return;
            }

            // Needs mRemoteFileInfo.Length, so it has to follow the header fetch.
            if (!AllocateLocalFile())
            {
                ErrorMsg = "Allocate local file failed";
                LogE(ErrorMsg);
                OnDownloadingError(false);
                return;
            }

            // Stop may have arrived while headers were being fetched; this check keeps segments
            // from being created for a stopped download.
            if (State == DownloadState.STOPING)
            {
                OnDownloadingStopped();
                return;
            }
            if (CreateSegments()<1)
            {
                ErrorMsg = "No segment created";
                LogE(ErrorMsg);
                OnDownloadingError(false);
                return;
            }
            OnDownloadingStarted();
            StartDownloadingSegments();
        }

        /// <summary>
        /// Both entry points just delegate to ContinueDownloading; RestartThread is the one
        /// RetryDownloading uses.
        /// </summary>
        protected virtual void ResumeMainThread()
        {
            LogD("Enter: ResumeMainThread()");

            ContinueDownloading();
        }
        protected virtual void RestartThread()
        {
            LogD("Enter: RestartThread()");
            ContinueDownloading();
        }
        

        /// <summary>
        /// Resumes from the DownloadFile's saved state. AddressingStratege supplies a url with
        /// Offset and RcvPos and then a new remote info whose response is read from there. The temp
        /// file is reopened at RcvPos, and a single segment is built whose CurrentPos also starts
        /// at RcvPos.
        /// </summary>
        protected void ContinueDownloading()
        {
            if (mDownloadFile == null)
            {
                ErrorMsg = "Can not resume downloading";
                LogE(ErrorMsg);
                OnDownloadingError(false);
                return;
            }
            DownloadUrlInfo info = AddressingStratege.GetNewUrlInformation(mDownloadFile);
            if (info == null)
            {
                ErrorMsg = "Can not create download url information";
                LogE(ErrorMsg);
                OnDownloadingError(false);
                return;
            }

            mRemoteFileInfo = AddressingStratege.GetNewRemoteFileInfo(mDownloadFile, info);
            if(mRemoteFileInfo==null)
            {
                ErrorMsg="mRemoteFileInfo == null";
                LogE(ErrorMsg);
                OnDownloadingError(false);
                return;
            }
            LogD("DownloadFile: filelen: "+mDownloadFile.FileLength+" recved: "+mDownloadFile.ReceivedBytes);
            LogD("Download info: url:" + info.Url + " offset: " +
                        info.Offset + " rcvPos: " + info.RcvPos + " headsize:" + info.HeadSize);
            if (!mDownloadFile.ReopenFile(mDownloadFile.TempFile, info.RcvPos))
            {
                ErrorMsg = "Can not ReopenFile temprary download file";
                LogE(ErrorMsg);
                OnDownloadingError(false);
                return;
            }
            if (CreateSegments(info) < 1)
            {
                ErrorMsg = "CreateSegments(info) failed";
                LogE(ErrorMsg);
                OnDownloadingError(false);
                return;
            }
            OnDownloadingStarted();
            StartDownloadingSegments();
        }
        /// <summary>
        /// Splits the remote length evenly, and the last segment ends at Length, absorbing the
        /// remainder. Example: Length 1000 with 3 segments gives segLen 333 and ranges 0-333,
        /// 333-666 and 666-1000.
        /// </summary>
        private int CreateSegments()
        {
           
            LogD("Enter: CreateSegments()");
            mSegments.Clear();

            int segLen = (int)(mRemoteFileInfo.Length / mDefaultSegmentCount);
            int pos = 0;
            for (int i = 0; i < mDefaultSegmentCount; i++)
            {
                Segment s = new Segment();
                s.StartPos = pos;
                s.CurrentPos = s.StartPos;

                if (mDefaultSegmentCount - 1 == i)
                {
                    s.EndPos = (int)mRemoteFileInfo.Length;
                }
                else
                {
                    s.EndPos = s.StartPos + segLen;
                }

                // Only segment 0 reads the header response that is already open. The others start
                // without a stream, and VerifySegment opens a ranged request for each, which
                // requires AcceptRanges.
                if (i == 0)
                {
                    s.InputStream = mRemoteFileInfo.HttpResponse.GetResponseStream();
                }


                s.OutFile = mDownloadFile;
                s.Index = i;
                pos += segLen;
                mSegments.Add(s);
            }

            return mSegments.Count;
        }

        /// <summary>
        /// Addressing Segmen.
        /// Segment is a subset of a url.
        /// 
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private int CreateSegments(DownloadUrlInfo info)
        {
            LogD("Enter: CreateSegments(DownloadUrlInfo)");
            mSegments.Clear();

            Segment s = new Segment();

            s.StartPos = 0;

            s.Offset = (int)info.Offset;

            // The segment covers the rest of the file, so its read loop ends once CurrentPos,
            // starting at the received position, reaches FileLength.
            s.CurrentPos = (int)info.RcvPos;

            s.EndPos = (int)mDownloadFile.FileLength;

            // If the body stream can't be obtained, the method returns 0, which
            // ContinueDownloading reports as an error without retry.
            try
            {
                s.InputStream = mRemoteFileInfo.HttpResponse.GetResponseStream();
            }
            catch (Exception e)
            {
                LogE("httpresponse.getresponseSTream Error:" + e.Message);
                return 0;
            }

            s.OutFile = mDownloadFile;
            s.Index = 0;

            mSegments.Add(s);

            return mSegments.Count;
        }

        /// <summary>
        /// Runs on the main download thread and ends by handing the aggregated segment result to
        /// one of the finish, error, stop or pause handlers.
        /// </summary>
        protected void StartDownloadingSegments()
        {
            LogD("Enter: StartDownloadingSegments()");
            this.mThreads.Clear();

            {
                // One last Stop check before DOWNLOADING is set, so a Stop that arrived during
                // setup is not overwritten.
                if (State == DownloadState.STOPING)
                {
                    OnDownloadingStopped();
                    return;
                }

                
                State = DownloadState.DOWNLOADING;
            }

            // Each segment gets its own thread; the loop below then joins them in 500 ms passes
            // until all have ended.
            for (int i = 0; i < mSegments.Count; i++)
            {
                StartSegment(mSegments[i]);
            }


            /********************************************
             * Beblow is the working flow of Downloader !!
             */

            while (!WaitAllThreadStoped(500));
                ;

            // CheckSegmentsState only returns FINISHED, ERROR, STOPPED or PAUSED; a failed run
            // reaches OnDownloadingError with retry enabled.
            DownloadState result = CheckSegmentsState();
            switch (result)
            {
                case DownloadState.FINISHED:
                    OnDownloadingFinished();
                    break;
                case DownloadState.ERROR:
                    OnDownloadingError(true);
                    break;
                case DownloadState.STOPPED:
                    OnDownloadingStopped();
                    break;
                case DownloadState.PAUSED:
                    OnDownloadingPaused();
                    break;
                case DownloadState.STOPING:
                default:
                break;
            }
        }

        private void StartSegment(Segment s)
        {
            LogD("Enter: StartNewSegment()");
            // The thread starts before it is added to the list, but WaitAllThreadStoped only runs
            // after every StartSegment call has returned, so all threads are listed by then.
            Thread th = new Thread(new ParameterizedThreadStart(SegmentThreadFunc));
            th.IsBackground = true;
            th.Start(s);

            lock (mThreads)
            {
                mThreads.Add(th);
                LogD("A new segment thread added");
            }
        }

        /// <summary>
        /// Worker loop for one segment; it writes through the shared DownloadFile and leaves its
        /// outcome in s.State for CheckSegmentsState.
        /// </summary>
        private void SegmentThreadFunc(object o)
        {
            Segment s = (Segment)o;
            LogD("Enter: SegmentThreadFunc()", s.Index);
            if (!VerifySegment(ref s))
            {
                OnSegmentError(s);
                return;
            }

            OnSegmentStarted(s);
            byte[] buffer = new byte[8192];

            // Counts attempts on this segment object; here it only appears in log messages.
            s.TriedTimes++;
            Stream input = s.InputStream;
            int bytes;

            // The loop ends as soon as the download leaves its active states or the segment
            // reaches a final state, so Stop and Pause take effect after at most one more
            // 8192-byte read, unless that read blocks.
            while ((State != DownloadState.ERROR)
                && (State != DownloadState.STOPPED)
                && (State != DownloadState.PAUSED)
                && (State != DownloadState.PAUSING)
                && (State != DownloadState.STOPING)
                && (s.State != Segment.SegmentState.FINISHED)
                && (s.State != Segment.SegmentState.ERROR)
                && (s.State != Segment.SegmentState.PAUSED)
                && (s.State != Segment.SegmentState.STOPED)
                )
            {
                // The range check comes before reading, so a segment whose CurrentPos already
                // equals EndPos finishes without touching the stream.
                if (s.CurrentPos >= s.EndPos)
                {
                    LogD(" @All content received!", s.Index);
                    s.State = Segment.SegmentState.FINISHED;
                    break;
                }

                try
                {
                    bytes = input.Read(buffer, 0, 8192);
                    // A read of 0 bytes means the stream ended before EndPos, which is treated as
                    // a segment error.
                    if (bytes < 1)
                    {
                        LogE("TriedTimes:" + s.TriedTimes + ", " + bytes + " bytes received in input.Read(buffer, 0, DEFAULT_BUFFER_SIZE)", s.Index);
                        s.State = Segment.SegmentState.ERROR;
                        break;
                    }
                    else
                    {
                        // Positions advance before Write, so Write receives the segment with
                        // CurrentPos already past this chunk.
                        s.CurrentPos += bytes;
                        s.BytesReceived += bytes;
                    }
                }
                catch (Exception e)
                {
                    LogE("TriedTimes:" + s.TriedTimes + " Exception raised when calling input.Read(..): ErrorMessage:" + e.Message, s.Index);
                    s.State = Segment.SegmentState.ERROR;
                    break;
                }
                if (!mDownloadFile.Write(buffer, s, bytes))
                {
                    LogE("Write data to download file failed");
                    s.State = Segment.SegmentState.ERROR;
                    break;
                }

                OnSegmentDownloading(ref s, bytes);
            }

            // The download state is checked first, so a segment ending during STOPING or PAUSING
            // is recorded as stopped or paused even if it had finished or failed. If the loop
            // ended on a download state of ERROR, STOPPED or PAUSED while the segment is still
            // DOWNLOADING, no handler runs, and CheckSegmentsState counts that segment as an
            // error.
            if (State == DownloadState.STOPING)
            {
                LogD(" stopping segment ...", s.Index);
                OnSegmentStopped(s);
            }
            else if (State == DownloadState.PAUSING)
            {
                LogD(" pausing segment ...", s.Index);
                OnSegmentPaused(s);
            }
            else if (s.State == Segment.SegmentState.FINISHED)
            {
                OnSegmentFinished(s);
            }
            else if (s.State == Segment.SegmentState.ERROR)
            {
                OnSegmentError(s);
            }
        }

        /// <summary>
        /// Takes s by ref but only changes its InputStream. A segment without a stream gets one
        /// from HttpService.CreateStream for CurrentPos to EndPos, which needs the server to accept
        /// ranges.
        /// </summary>
        private bool VerifySegment(ref Segment s)
        {
            if (s.OutFile == null)
            { LogE("VerifySegment failed because s.outFile is null"); return false; }

            if (s.InputStream == null)
            {
                if (mDownloadFile.RemotFileInfo.AcceptRanges)
                {
                    s.InputStream = HttpService.CreateStream(mResourceUrl, s.CurrentPos, s.EndPos);
                }
                else
                {
                    LogE("Can not create new stream : AcceptRanges is false");
                    return false;
                }

                if (s.InputStream == null)
                {
                    LogE("CreateStream failed", s.Index); return false;
                }
            }
            return true;
        }
        /// <summary>
        /// When a new HttpRequest sent
        /// Update all mSegments
        /// </summary>
        protected bool ResetSegments()
        {
            LogD("Enter: ResetSegments()");
            try
            {
                Stream s = mRemoteFileInfo.HttpResponse.GetResponseStream();
                foreach (Segment seg in mSegments)
                {
                    seg.OutFile = mDownloadFile;
                    seg.InputStream = s;
                }
                return true;
            }
            catch (Exception e)
            {
                LogE(" Exception from ResetSegments, error: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Reset all segments
        /// </summary>
        private void CleanUpSegments()
        {
            {
                lock (mSegments)
                {
                    foreach (Segment s in mSegments)
                    {
                        s.Reset();
                    }
                    this.mSegments.Clear();
                }

                if (this.mRemoteFileInfo != null && mRemoteFileInfo.HttpResponse!=null)
                {
                    this.mRemoteFileInfo.HttpResponse.Close();
                }
            }

        }
        /// <summary>
        /// Checking to see if all segments are FINISHED, PAUSED, STOPED or,ERROR
        /// </summary>
        /// <returns>An aggregated state of all segments. 
        /// For example, if return state is FINISHED, which means all segments are FINISHED
        /// </returns>
        private DownloadState CheckSegmentsState()
        {

            // Each flag is set when at least one segment is in that state. NOT_STARTED and
            // DOWNLOADING count as errors because, by this point, every thread has been joined,
            // and such a segment recorded no outcome.
            bool allEnded = false, allStoped = false, hasError = false, hasPaused = false;
            for (int i = mSegments.Count - 1; i >= 0; --i)
            {
                Segment.SegmentState ss = mSegments[i].State;
                if (ss == Segment.SegmentState.FINISHED)
                {
                    allEnded = true;
                    continue;
                }
                if (ss == Segment.SegmentState.NOT_STARTED
                    || ss == Segment.SegmentState.ERROR
                    || ss == Segment.SegmentState.DOWNLOADING)
                {
                    hasError = true;
                    continue;
                }
                if (ss == Segment.SegmentState.STOPED)
                {
                    allStoped = true;
                    continue;
                }
                if (ss == Segment.SegmentState.PAUSED)
                {
                    hasPaused = true;
                    continue;
                }
            }

            // Precedence, traced: any error gives ERROR; FINISHED only holds with no stopped or
            // paused segment; FINISHED plus PAUSED gives PAUSED; FINISHED plus STOPED gives
            // STOPPED; STOPED plus PAUSED, or an empty list, falls through to the log and ERROR.
            if (hasError)
                return DownloadState.ERROR;
            if (allEnded && !allStoped && !hasPaused)
                return DownloadState.FINISHED;
            if (hasPaused && !allStoped)
                return DownloadState.PAUSED;
            if (allStoped && !hasPaused)
                return DownloadState.STOPPED;

            LogE("Downlaoder state machine went wrong !!");
            return DownloadState.ERROR;
        }

        private void RestartIncompleteSegments()
        {
        }

        /// <summary>
        /// Joins threads from the end of the list so that removing a finished one doesn't shift
        /// those not yet visited. Returns true only if every listed thread joined within timeout,
        /// and true for an empty list. Each still-running thread can cost up to timeout per pass.
        /// </summary>
        private bool WaitAllThreadStoped(int timeout)
        {
            bool b = true;
            for (int i = mThreads.Count; i > 0; --i)
            {
                Thread th = mThreads[i - 1];
                bool result = th.Join(timeout);
                if (!result)
                {
                    b = false;
                    continue;
                }
                lock (mThreads)
                {
                    mThreads.Remove(th);
                    LogD("A segment thread removed");
                }
            }

            return b;
        }

        /// <summary>
        /// Requires the remote info, so it runs after GetRemoteFileInfo; Length is cast to int
        /// before it is passed on. mOriginalUrl is null unless the three-argument constructor was
        /// used.
        /// </summary>
        private bool AllocateLocalFile()
        {
            LogD("Enter: AllocLocalFile()");
            if (mLocalFile == null || mRemoteFileInfo == null)
            {
                LogE("mLocalFile == null || mRemoteFile == null");
                return false;
            }

            return mDownloadFile.AllocateLocalFile(mLocalFile, (int)mRemoteFileInfo.Length, mResourceUrl, mOriginalUrl);
        }

        /// <summary>
        /// Runs the restart on the current thread and always returns true; OnDownloadingError
        /// ignores the result.
        /// </summary>
        private bool RetryDownloading()
        {
            LogD("Enter RetryDownloading()");
            
            RestartThread();
            return true;
        }

        /// <summary>
        /// Main-thread loggers prefix messages with the session id; the overloads taking segmentId
        /// tag messages from segment threads instead.
        /// </summary>
        protected void LogE(string msg)
        {
            DownloadLog.E("Session[" + this.Sid + "] (main thread) :" + msg);
        }
        protected void LogD(string msg)
        {
            DownloadLog.D("Session[" + this.Sid + "] (main thread) :" + msg);
        }
        protected void LogP(string p)
        {
            DownloadLog.D("Session[" + this.Sid + "] (main thread) :progress:" + p);
        }

        protected void LogE(string msg, int segmentId)
        {
            DownloadLog.E("Session[" + this.Sid + "] segmentId [" + segmentId + "]: " + msg);
        }
        protected void LogD(string msg, int segmentId)
        {
            DownloadLog.D("Session[" + this.Sid + "] segmentId [" + segmentId + "]: " + msg);
        }
        protected void LogP(string p, int segmentId)
        {
            DownloadLog.D("Session[" + this.Sid + "] segmentId [" + segmentId + "]: " + p);
        }

        #region file info

        string mResourceUrl;
        string mLocalFile;
        public string Title;
        /// <summary>
        /// Created per fresh run in DownloadMainThread or supplied by the DownloadFile constructor;
        /// every segment shares it as its OutFile.
        /// </summary>
        DownloadFile mDownloadFile;
        /// <summary>
        /// Replaced on each fresh run or resume; CleanUpSegments closes its HttpResponse.
        /// </summary>
        RemoteFileInfo mRemoteFileInfo;
        #endregion

        #region download state

        /// <summary>
        /// Downloaded progress in percent
        /// </summary>
        int mProgress = 0;
        double mRate = 0.0;

        public string ResourceUrl { get { return mResourceUrl; } }
        public int SessionId { get { return Sid; } }

        public DownloadState State
        {
            get
            {
                lock (this)
                return mState;
            }

            set
            {
                // oldState is read outside the lock, so it only serves the log line below.
                DownloadState oldState = mState;

                lock (this)
                {
                    mState = value;
                    // Reaching FINISHED pins progress at 100 inside the lock; other states leave
                    // mProgress unchanged.
                    switch (State)
                    {
                        case DownloadState.FINISHED:
                            mProgress = 100;
                            break;
                        default:
                            break;
                    }
                }

                // Listeners are invoked through BeginInvoke, so they run on a thread-pool thread
                // after the setter returns and may read a later State than the one that triggered
                // them.
                if (StateListener != null)
                {
                    // Observer pattern here !!!
                    StateListener.BeginInvoke(this, null, null, null);
                }

                LogD("State transfer: " + oldState + " -----> " + mState);
            }
        }

        /// <summary>
        /// Recomputed only while DOWNLOADING; otherwise the last value is returned, clamped to
        /// 0..100. Each segment adds its Progress weighted by its share of FileLength, truncated to
        /// int: two halves of a 1000-byte file at 50 and 100 give 25 + 50 = 75.
        /// </summary>
        public int Progress
        {
            get
            {
                if (State == DownloadState.DOWNLOADING)
                {
                    int progress = 0;
                    lock (mSegments)
                    {
                        foreach (Segment f in mSegments)
                        {
                            progress += (int)(f.Progress * 1.0 * (f.EndPos * 1.0 - f.StartPos) / (mDownloadFile.FileLength * 1.0));
                        }
                    }
                    mProgress = progress;
                }

                if (mProgress < 0)
                    mProgress = 0;
                if (mProgress > 100)
                    mProgress = 100;
                return mProgress;
            }
        }
        /// <summary>
        /// Sum of the segment rates; 0 once CleanUpSegments has emptied the list.
        /// </summary>
        public double Rate
        {
            get
            {
                double rate = 0.0;
                lock (mSegments)
                {
                    foreach (Segment f in mSegments)
                    {
                        rate += f.Rate;
                    }
                }
                mRate = rate;
                return mRate;
            }
        }
        #endregion

        #region LocalFiles
        /// <summary>
        /// Read by Start and by AllocateLocalFile, so a new value takes effect on the next fresh
        /// run; a restored instance writes through its DownloadFile instead.
        /// </summary>
        public string LocalFile
        {
            get
            {
                return mLocalFile;
            }
            set
            {
                mLocalFile = value;
            }
        }
        #endregion
    }
}
