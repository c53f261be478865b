/*
 * Downloads one remote file over HTTP into a local file, driving a state machine whose changes are
 * reported through StateListener. Start launches a background main thread that fetches the remote
 * headers, allocates the local file and splits the length into segments; each segment then reads
 * on its own thread while the main thread polls joins every 500 ms. When all segment threads end,
 * their combined states pick the outcome: finished, paused, stopped, or error with retry. Pause,
 * Stop and Resume only flip State, and the worker threads notice it between chunks. Resume and
 * retries continue from the saved DownloadFile as a single segment.
 */
namespace DALMEVIA.PCSuit.Downloading {
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DALMEVIA.PCSuit.Downloading;
using System.Threading;
using System.IO;
using CoreUtils.Network.Utilitis;
using CoreUtils.Common;
using CoreUtils.Network.Protocols;

public class Downloader
{
	/// <summary>
	/// Header facts taken from a remote response; GzipContent defaults to false and LastModified to
	/// DateTime.MinValue.
	/// </summary>
	public class RemoteFileInfo
	{
		public HttpWebResponse HttpResponse;
		public bool AcceptRanges;
		public long Length;
		public DateTime LastModified=DateTime.MinValue;
		public string MimeType;
		public bool GzipContent = false;
		public RemoteFileInfo()
		{
		}
	};

	/// <summary>
	/// Upper bound on retries in OnDownloadingError, counted by mRetriedTimes.
	/// </summary>
	private const int DEFAULT_RETRY_DOWNLOAD_TIMES = 20;
	/// <summary>
	/// Header requests in DownloadMainThread; the loop test p++ &lt; 10 runs at most 10 attempts
	/// with no delay between them.
	/// </summary>
	private const int DEFAULT_RETRY_REQUEST_TIME = 10;

	public event EventHandler StateListener;

	public int SessionId { get { return Sid; } }

	/// <summary>
	/// Read by the segment threads, the main thread and callers, so both accessors lock on this
	/// object.
	/// </summary>
	public DownloadState State
	{
		get
		{
			lock (this)
			{
				return mState;
			}
		}
		set
		{
			// The old value is kept only for the transition log line.
			var st = mState;

			lock (this)
			{
				mState = value;
				switch (mState)
				{
				case DownloadState.FINISHED:
					// Reaching FINISHED pins the stored progress at 100, because Progress stops
					// recomputing once State is no longer DOWNLOADING.
					mProgress = 100;break;
				case DownloadState.READY:
					break;
				case	DownloadState.STARTING:
					break;
				case	DownloadState.DOWNLOADING:
					break;
				case	DownloadState.PAUSING:
					break;
				case	DownloadState.PAUSED:
					break;
				case	DownloadState.STOPING:
					break;
				case	DownloadState.STOPPED:
					break;
				case	DownloadState.ERROR:
					break;
				}
			}

			// The listener runs outside the lock on the thread that changed the state, which may
			// be a worker thread.
			if (StateListener != null)
				StateListener(this, null);
			LogD("State transfer: " + st + " -----> " + mState);
		}
	}

	public int Progress
	{
		get
		{
			// Only while downloading is progress rebuilt from the segments; otherwise the last
			// stored value is returned, so it survives ReleaseResource clearing the list.
			if (State == DownloadState.DOWNLOADING)
			{
				// When the total length is unknown, -1 is returned before the 0..100 clamp.
				if (!mDownloadFile.ExplicitLength)
					return -1;

				int progress = 0;
				lock (mSegments)
				{
					 foreach (Segment s in mSegments)
					{
						// Each segment's progress is weighted by its share of the file and
						// truncated per segment. Example: a 1000-byte file split into two 500-byte
						// segments at 50 and 100 gives 50*500/1000 + 100*500/1000 = 25 + 50 = 75.
						progress += (int)((s.Progress * 1.0 * (s.EndPos * 1.0 - s.StartPos))/(mDownloadFile.FileLength * 1.0));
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

	public double Rate
	{
		get
		{
			double rate = 0;
			// Shares the mSegments lock with ReleaseResource, so the sum never sees a half-cleared
			// list.
			lock (mSegments)
			{
				foreach (Segment s in mSegments)
				{
					rate += s.Rate;
				}

			}
			this.mRate = rate;
			
			return this.mRate;			
		}
	}

	public string LocalFile
	{
		get { return mLocalFile; }
		set { mLocalFile = value; }
	}

	public string ResourceUrl
	{
		get { return mResourceUrl; }
	}

	public HttpProperty HttpProperty
	{
		get { return mHttpProperty; }
		set { mHttpProperty = value; }
	}

	public string ResponseUri
	{
		get
		{
			// Cached after the first successful read; stays null until a response is available.
			if(!string.IsNullOrEmpty(_ResponseUri))
				return _ResponseUri;
			
			if(mRemoteFileInfo != null && 
				mRemoteFileInfo.HttpResponse != null)
				_ResponseUri = mRemoteFileInfo.HttpResponse.ResponseUri.ToString();
			return _ResponseUri;
		}
	}
	//----------------------------------------------------
	#region private field
	private static readonly object SessionLock = new object();
	public string ErrorMsg;
	/// <summary>
	/// Shared by all instances; incremented under SessionLock so each new Downloader gets a
	/// distinct Sid, starting at 1.
	/// </summary>
	private static int mGlobalSessionId = 0;
	public int Sid;
	public string Title;

	/// <summary>
	/// Counts automatic retries for the object's whole lifetime; only OnDownloadingError changes
	/// it.
	/// </summary>
	int mRetriedTimes=0;

//	Downloading state
	private string mErrorCode = "ERROR:";
	/// <summary>
	/// True only for the DownloadFile constructor; makes DownloadMainThread continue the saved file
	/// instead of starting over.
	/// </summary>
	private bool mIsRestoredFromFile = false;
	private DownloadState mState;
	/// <summary>
	/// Number of pieces CreateSegments splits a fresh download into; continuing always uses one
	/// piece.
	/// </summary>
	private int mDefaultSegmentCount = 1;

// segments
	private List<Segment> mSegments;

//	Downloading threads
	private Thread mMainThread;
	private List<Thread> mThreads;
	///[下载文件属性]
	// file address
	private String mOriginalUrl;
	private String mResourceUrl;
	private String mLocalFile;
	private DownloadFile mDownloadFile;
	private RemoteFileInfo mRemoteFileInfo;

	//[下载结果]
	private int mProgress;
	private double mRate;

	private HttpProperty mHttpProperty;
	private string _ResponseUri;
	#endregion

	public Downloader(String url, String fileName)
	{
		mResourceUrl = url;
		mLocalFile = fileName;
		mIsRestoredFromFile = false;
		Title = Path.GetFileNameWithoutExtension(fileName);

		lock (SessionLock)
		{
			mGlobalSessionId++;
			Sid = mGlobalSessionId;
		}

		LogD("Enter: Downloader ctor#0: url, filename" + url + " " + fileName);

		mThreads = new List<Thread>();
		mSegments = new List<Segment>();

		LogD(" url:" + url);
	}

	/// <summary>
	/// Same as the two-argument constructor, but also keeps originalUrl, which AllocLocalFile
	/// passes on to the DownloadFile.
	/// </summary>
	public Downloader(String resourceUrl, string originalUrl, String fileName)
	{
		mResourceUrl = resourceUrl;
		mLocalFile = fileName;
		mOriginalUrl = originalUrl;
		mIsRestoredFromFile = false;
		Title = Path.GetFileNameWithoutExtension(fileName);

		lock (SessionLock)
		{
			mGlobalSessionId++;
			Sid = mGlobalSessionId;
		}

		LogD("Enter: Downloader ctor#0: url, filename" + resourceUrl + " " + fileName);

		mThreads = new List<Thread>();
		mSegments = new List<Segment>();

		LogD(" url:" + resourceUrl);
	}

	// restore downlading object from local file
	public Downloader(DownloadFile df)
	{
		mResourceUrl = df.ResourceUrl;
		mLocalFile = df.DestFileName;
		mIsRestoredFromFile = true;
		this.mDownloadFile = df;
		this.Title = Path.GetFileNameWithoutExtension(mLocalFile);

		lock (SessionLock)
		{
			mGlobalSessionId++;
			Sid = mGlobalSessionId;
		}

		LogD("Enter: Downloader ctor #1");
		mThreads = new List<Thread>();
		mSegments = new List<Segment>();
	}

	public virtual void SetFragmentsCount(int n)
	{
		mDefaultSegmentCount = n;
	}

	public void Start()
	{
		LogD("Enter: Start()");

		// A run may begin only from READY, STOPPED or ERROR; any other state is logged and
		// ignored.
		if (State != DownloadState.READY && State != DownloadState.STOPPED && State != DownloadState.ERROR)
		{
			DownloadLog.E("Can not start because the current mState is:"+State);
			return ;
		}
		if (mResourceUrl == null || mLocalFile == null)
		{
			// Assigns the field directly, so no StateListener call or transition log happens here.
			mState = DownloadState.ERROR;
			return;
		}

		OnDownloadingStarting();
		mMainThread = new Thread(DownloadMainThread);
		mMainThread.IsBackground = true;
		mMainThread.Start();
	}

	public void Stop()
	{
		LogD("Enter: Stop(), current mState is " + State);
		// While work is running only STOPING is set; the segment threads see it between chunks,
		// and the main thread finishes the stop. In every other listed state the stop is completed
		// at once on the caller's thread.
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

	public void Pause()
	{
		LogD("Enter: Pause()");
		// PAUSING is only a request; the pause completes in OnDownloadingPaused once all segment
		// threads return.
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
			LogE("Can not pause in current status:"+State);
			break;
		case DownloadState.PAUSING:
		case DownloadState.PAUSED:
		default:
			break;

		}
	}

	public void Restart()
	{
		LogD("Enter: Restart()");
		switch (State)
		{
		// Going through READY satisfies Start's state check; a restart then begins a fresh
		// download unless this object was built from a DownloadFile.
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
			LogE("Can not Resume in current status:"+State);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Continues a paused download where it stopped (ResumeMainThread: the kept DownloadFile,
	/// reopened at its received bytes).
	/// </summary>
	public void Resume()
	{
		LogD("Enter: Resume()");
		if (State != DownloadState.PAUSED)
		{
			LogE("Can not Resume in current status:" + State);
			return;
		}
		// The caller sees STARTING before the new thread runs.
		OnDownloadingStarting();
		mMainThread = new Thread(ResumeMainThread);
		mMainThread.IsBackground = true;
		mMainThread.Start();
	}

	// Event sink
	protected void OnDownloadingStarting()
	{
		LogD("    Downloading is starting...");
		State = DownloadState.STARTING;
	}

	protected void OnDownloadingStarted()
	{
		LogD("    Downloading is starting...");
		State = DownloadState.DOWNLOADING;
	}

	protected void OnDownloadingFinished()
	{
		LogD("    Downloading is finished...");
		// End(true) decides the final result: FINISHED on success, ERROR otherwise; resources are
		// released either way.
		if (mDownloadFile.End(true))
		{
			State = DownloadState.FINISHED;
		}
		else
			State = DownloadState.ERROR;
		ReleaseResource();
	}

	protected void OnDownloadingProceeding()
	{
		try
		{
			if (this.State == DownloadState.DOWNLOADING)
			{
				// StateListener is not null-checked here; any exception from the call, including a
				// missing listener, is caught and logged.
				StateListener(this, null);
			}
		}
		catch (Exception e)
		{
			LogE("Exception from StateListener!! " + e.Message);
		}
	}

	protected void OnDownloadingStopped()
	{
		lock (this)
		{
			LogD("    OnDownloadingStopped... current state:" + State);
			if(mDownloadFile != null)
				mDownloadFile.End(false);
			State = DownloadState.STOPPED;
			ReleaseResource();
		}
	}

	private void OnDownloadingPaused()
	{
		LogD("    OnDownloadingPaused...current state:" + State);
		// A successful End(false) keeps the DownloadFile so Resume can reopen it at its received
		// bytes.
		if (mDownloadFile != null && mDownloadFile.End(false))
		{
			State = DownloadState.PAUSED;

		}
		else
			State = DownloadState.ERROR;
		ReleaseResource();
	}

	protected void OnDownloadingError(bool retry)
	{
		LogD("    OnDownloadingError...current state:" + State);
		// A pending stop or pause request takes priority over error handling.
		switch (State)
		{
		case DownloadState.STOPING:
			OnDownloadingStopped();
			break;
		case DownloadState.PAUSING:
			OnDownloadingPaused();
			break;
		case DownloadState.PAUSED:
  default:
		if (mDownloadFile != null)
			mDownloadFile.End(false);
		ReleaseResource();

		if (retry)
		{
			// Retries happen only with retry set, a network and fewer than 20 earlier retries;
			// without a network it recurses once with retry off, which ends in ERROR.
			if (DALMEVIA.PCSuit.Network.InternetUtils.IsNetworkAvailable())
			{
				LogD("mRetriedTimes:" + mRetriedTimes + " DEFAULT_RETRY_DOWNLOAD_TIMES:" + DEFAULT_RETRY_DOWNLOAD_TIMES);
				if (mRetriedTimes < DEFAULT_RETRY_DOWNLOAD_TIMES)
				{
					mRetriedTimes++;
					// Runs ContinueDownloading synchronously on this thread, so each retry nests
					// inside the previous call's stack.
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
		if (State != DownloadState.ERROR)
		{
			State = DownloadState.ERROR;
		}
		break;
		}
	}
	//---------------------------------------------------
	protected void OnSegmentStarted(Segment s)
	{
		s.State = Segment.SegmentState.DOWNLOADING;
		
		LogD("    A segment started. segment index:" + s.Index);
		s.TraceOut();
	}

	protected void OnSegmentDownloading(ref Segment segment, int readSize)
	{
		LogP("StartPos:" + segment.StartPos + " CurrentPos: " + segment.CurrentPos + " EndPos:" + segment.EndPos, segment.Index);

		// The listener fires when the counter equals ProgressReportFrequence exactly; this method
		// never resets the counter.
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

	protected void OnSegmentError(Segment s)
	{
		LogE("    A segment went error. segment index:" + s.Index + " error:" + s.ErrorCode);
		s.State = Segment.SegmentState.ERROR;
		//FileStream.Read throws error: "IO operation will not work"
		s.ReleaseInputStream();
		lock (mErrorCode)
		{
			mErrorCode = mErrorCode + s.ErrorCode + ";";
		}
	}

	protected void OnSegmentPaused(Segment s)
	{
		LogD("    A segment is stopping. segment index:" + s.Index);
		s.State = Segment.SegmentState.PAUSED;
	}

	// 主线程
	protected virtual void DownloadMainThread()
	{
		LogD("Enter: DownloadMainThread()");
		// A download built from a saved DownloadFile skips the header request and continues it.
		if (mIsRestoredFromFile && mDownloadFile != null)
		{
			ContinueDownloading();
			return;
		}
		mDownloadFile = new DownloadFile();

		//[1] find best address
		//[2] open url to remote file
		int p = 0;
		while(p++ < DEFAULT_RETRY_REQUEST_TIME)
		{
			if (mHttpProperty == null)
				mRemoteFileInfo = mDownloadFile.RemotFileInfo = HttpService.GetRemoteFileInfo(mResourceUrl, 0);
			else
				mRemoteFileInfo = mDownloadFile.RemotFileInfo = HttpService.GetRemoteFileInfo(mResourceUrl, 0, mHttpProperty);
			if (mRemoteFileInfo != null)
				break ;
			ErrorMsg = "GetRemoteFileInfo failed, retrying..";
			LogE(ErrorMsg);
		}


		if (mRemoteFileInfo == null)
		{
			ErrorMsg = "Get File head finally failed";
			LogE(ErrorMsg);
			OnDownloadingError(false);
			return ;
		}

		//[3] create file
		if (false == AllocLocalFile())
		{
			ErrorMsg = "Allocate local file failed";
			LogE(ErrorMsg);
			OnDownloadingError(false);
			return;
		}

		// A Stop issued during the header requests or file allocation is honoured before any
		// segment starts.
		if (this.State == DownloadState.STOPING)
		{
			OnDownloadingStopped();
			return ;
		}

		if (CreateSegments() < 1)
		{
			ErrorMsg = "No segment created";
			LogE(ErrorMsg);
			OnDownloadingError(false);
			return;
		}
		OnDownloadingStarted();
		StartDownloadingSegments();
	}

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

	protected void ContinueDownloading()
	{
		if (mDownloadFile == null)
		{
			ErrorMsg = "Can not resume downloading";
			LogE(ErrorMsg);
			OnDownloadingError(false);
			return;
		}

		// AddressingStratege supplies the URL, offset and received position used to reopen the
		// temp file and build the single resume segment.
		DownloadUrlInfo info = AddressingStratege.GetNewUrlInformation(mDownloadFile);
		if (info == null)
		{
			ErrorMsg = "Can not create download url information";
			LogE(ErrorMsg);
			OnDownloadingError(false);
			return;
		}
		mRemoteFileInfo = AddressingStratege.GetNewRemoteFileInfo(mDownloadFile, info);

		if (mRemoteFileInfo == null)
		{
			ErrorMsg = "mRemoteFileInfo == null";
			LogE(ErrorMsg);
			OnDownloadingError(false);
			return;
		}

		LogD("DownloadFile: filelen: " + mDownloadFile.FileLength + " recved: " + mDownloadFile.ReceivedBytes);
		LogD("Download info: url:" + info.Url + " offset: " + info.Offset + " rcvPos: " + info.RcvPos + " headsize:" + info.HeadSize);

		// The temp file is reopened at RcvPos so writing continues after the bytes already saved.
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

	private int CreateSegments()
	{
		LogD("Enter: CreateSegments()");
		mSegments.Clear();
		// The last segment absorbs the remainder. Example: length 1000 with 3 segments gives len
		// 333 and ranges 0-333, 333-666, 666-1000.
		int segmentLen = (int)(mRemoteFileInfo.Length / mDefaultSegmentCount);
		int pos = 0;
		for (int i = 0; i < mDefaultSegmentCount; i++)
		{
			Segment s = new Segment();
			s.StartPos = pos;
			s.CurrentPos = s.StartPos;

			if (mDefaultSegmentCount - 1==i)
			{
				s.EndPos = (int)mRemoteFileInfo.Length;
			}
			else
			{
				s.EndPos = s.StartPos + segmentLen;
			}
			// Only the first segment reuses the already open response; the others get range
			// streams later in VerifySegment.
			if (i==0)
				s.InputStream = mRemoteFileInfo.HttpResponse.GetResponseStream();
			s.OutFile = mDownloadFile;
			s.Index = i;
			pos += segmentLen;
			mSegments.Add(s);
		}
		return mSegments.Count;
	}

	private int CreateSegments(DownloadUrlInfo info)
	{
		LogD("Enter: CreateSegments(DownloadUrlInfo)");

		mSegments.Clear();
		Segment s = new Segment();
		s.StartPos = 0;
		// One segment spans the whole file but starts reading at RcvPos; Offset comes from the
		// addressing information.
		s.Offset = (int)info.Offset;
		s.CurrentPos = (int)info.RcvPos;
		s.EndPos = (int)mDownloadFile.FileLength;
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

	protected void StartDownloadingSegments()
	{
		LogD("Enter: StartDownloadingSegments()");

		// start down loading file
		mThreads.Clear();
		// Catches a Stop that arrived while the segments were being prepared.
		if (this.State == DownloadState.STOPING)
		{
			OnDownloadingStopped();
			return;
		}
		State = DownloadState.DOWNLOADING;
		for (int i = 0; i < mSegments.Count; i++ )
		{
			StartNewSegment(mSegments[i]);
		}

		// wait for all segments processing over
		while (WaitThreadsOver(500) == false)
		{
		}

		// Check state and decide which event to be received
		var st = CheckSegmentsState();
		// Exactly one completion handler runs, chosen from the combined segment states.
		switch (st)
		{
		case DownloadState.FINISHED:
			OnDownloadingFinished();break;
		case DownloadState.ERROR:
			OnDownloadingError(true);break;
		case DownloadState.STOPPED:
			OnDownloadingStopped();break;
		case DownloadState.PAUSED:
			OnDownloadingPaused();break;
		default:
			break;
		}
	}

	private void StartNewSegment(Segment s)
	{
		LogD("Enter: StartNewSegment()");

		// create and start thread
		Thread td = new Thread(SegmentThreadFunc);
		td.IsBackground = true;
		td.Start(s);

		// enqueue thread to global list;
		lock (mThreads)
		{
			mThreads.Add(td);
			LogD("A new segment thread added");
		}
	}

	private void SegmentThreadFunc(object o)
	{
		Segment seg = (Segment)o;
		LogD("Enter: SegmentThreadFunc()", seg.Index);

		if (VerifySegment(ref seg) == false)
		{
			OnSegmentError(seg);
			return;
		}
		OnSegmentStarted(seg);
		byte[] buffer = new byte[8192];
		seg.TriedTimes++;
		Stream input = seg.InputStream;
		int len = 0;

		// The loop stops as soon as the download leaves its running states or this segment reaches
		// a terminal state, so Pause and Stop take effect between 8192-byte reads.
		while (State != DownloadState.ERROR &&
			State != DownloadState.STOPPED &&
			State != DownloadState.PAUSED &&
			State != DownloadState.PAUSING &&
			State != DownloadState.STOPING &&
			seg.State != Segment.SegmentState.FINISHED &&
			seg.State != Segment.SegmentState.ERROR &&
			seg.State != Segment.SegmentState.PAUSED &&
			seg.State != Segment.SegmentState.STOPED)
		{
			// With an unknown length (-1) there is no end position, so reading continues until the
			// stream returns no data.
			if (seg.EndPos == -1)
			{
				LogD(" Remote source content length is -1! ", seg.Index);
			}
			else if (seg.CurrentPos >= seg.EndPos)
			{
				LogD(" @All content received!", seg.Index);
				seg.State = Segment.SegmentState.FINISHED;
				break;
			}

			// Get a chunk
			try
			{
				len = input.Read(buffer, 0, 8192);
				// A read of zero bytes marks the segment FINISHED even if CurrentPos has not
				// reached EndPos.
				if (len < 1)
				{
					LogE("TriedTimes:" + seg.TriedTimes + ", " + len
						+ " bytes received in input.Read(buffer, 0, DEFAULT_BUFFER_SIZE)", 
						seg.Index);
					seg.State = Segment.SegmentState.FINISHED;
					break;
				}
				seg.CurrentPos += len;
				seg.BytesReceived += len;
			}
			catch (Exception e)
			{
				LogE("TriedTimes:" + seg.TriedTimes+" Exception raised when calling input.Read(..): ErrorMessage:" + e.Message, seg.Index);
				seg.State = Segment.SegmentState.ERROR;
				break;
			}

			if (false == mDownloadFile.Write(buffer, seg, len))
			{
				LogE("Write data to download file failed");
				seg.State = Segment.SegmentState.ERROR;
				break;
			}
			OnSegmentDownloading(ref seg, len);
		}

		// A pending stop or pause overrides the segment's own result, so CheckSegmentsState sees
		// STOPED or PAUSED.
		if (State == DownloadState.STOPING)
		{
			LogD(" stopping segment ...", seg.Index);
			OnSegmentStopped(seg);
			return;
		}
		else if (State == DownloadState.PAUSING)
		{
			LogD(" pausing segment ...", seg.Index);
			OnSegmentPaused(seg);
			return;
		}
		else if (seg.State == Segment.SegmentState.FINISHED)
		{
			OnSegmentFinished(seg);
			return;
		}
		else if (seg.State == Segment.SegmentState.ERROR)
			OnSegmentError(seg);
	}

	private bool VerifySegment(ref Segment s)
	{
		if (s.OutFile == null)
		{
			LogE("VerifySegment failed because s.outFile is null");
			return false;
		}

		// A segment with no stream needs a ranged request from CurrentPos to EndPos, which is
		// attempted only when the server accepts ranges.
		if (s.InputStream == null)
		{
			if (mDownloadFile.RemotFileInfo.AcceptRanges)
				s.InputStream = HttpService.CreateStream(mResourceUrl, s.CurrentPos, s.EndPos);
			else
			{
				LogE("Can not create new stream : AcceptRanges is false");
				return false;
			}

			if (s.InputStream == null)
			{
				LogE("CreateStream failed", s.Index);
				return false;
			}
		}
		return true;
	}

	protected bool ResetSegments()
	{
		LogD("Enter: ResetSegments()");

		try
		{
			Stream steam;
			// Gives every segment the same response stream and the current DownloadFile; any
			// exception is logged and reported as false.
			steam = mRemoteFileInfo.HttpResponse.GetResponseStream();

			foreach (Segment s in mSegments)
			{
				s.OutFile = mDownloadFile;
				s.InputStream = steam;
			}
		}
		catch (Exception e)
		{
			LogE(" Exception from ResetSegments, error: " + e.Message);
			return false;
		}
		return true;
	}

	private void ReleaseResource()
	{
		// Locks the same object as Progress and Rate; after this the segment list is empty.
		lock (mSegments)
		{
			foreach (Segment s in mSegments)
			{
				s.Reset();
			}
			mSegments.Clear();
		}
		
		if (mRemoteFileInfo != null && mRemoteFileInfo.HttpResponse != null)
		{
			mRemoteFileInfo.HttpResponse.Close();
		}
	}

	private DownloadState CheckSegmentsState()
	{
		bool allFinished = false;
		bool hasStopped = false;
		bool hasError = false;
		bool hasPaused = false;
		// Any segment still NOT_STARTED or DOWNLOADING counts as an error, just like ERROR.
		// allFinished becomes true when at least one segment is FINISHED.
		for (int i = mSegments.Count - 1; i >= 0; i--)
		{
			switch (mSegments[i].State)
			{
				case Segment.SegmentState.FINISHED:
					allFinished = true;break;
				case Segment.SegmentState.NOT_STARTED:
				case Segment.SegmentState.DOWNLOADING:
				case Segment.SegmentState.ERROR:
					hasError = true;
					break;
				case Segment.SegmentState.STOPED:
					hasStopped = true;break;
				case Segment.SegmentState.PAUSED:
					hasPaused = true;break;
				default:
					break;
			}
		}
		// Precedence is error, then finished with no stop or pause, then paused, then stopped. A
		// mix of stopped and paused, or an empty list, falls through to ERROR.
		if(hasError)
			return DownloadState.ERROR;
		if (allFinished && !hasStopped && !hasPaused)
			return DownloadState.FINISHED;
		if(hasPaused && !hasStopped)
			return DownloadState.PAUSED;
		if (hasStopped && !hasPaused)
			return DownloadState.STOPPED;
		LogE("Downlaoder state machine went wrong !!");
		return DownloadState.ERROR;
	}

	private void HandleMessageOfPCSuite()
	{

	}

	// Release one of the join threads in "threads"
	private bool WaitThreadsOver(int milliseconds)
	{
		bool allOver = true;

		// Walking backwards keeps the remaining indexes valid when a joined thread is removed.
		// Returns true only if every thread joined within this pass.
		for (int i = mThreads.Count; i > 0; i--)
		{
			Thread t = mThreads[i-1];
			bool bOver = t.Join(milliseconds);
			if (bOver)
			{
				lock (mThreads)
				{
					mThreads.Remove(t);
					LogD("A segment thread removed");
				}
			}
			else
			{
				allOver = false;
			}
		}
		return allOver;
	}

	private bool AllocLocalFile()
	{
		LogD("Enter: AllocLocalFile()");

		if (mLocalFile == null || mRemoteFileInfo == null)
		{
			LogE("mLocalFile == null || mRemoteFile == null");
			return false;
		}

		// The remote length is passed as an int together with both URLs.
		return mDownloadFile.AllocateLocalFile(mLocalFile, (int)this.mRemoteFileInfo.Length, mResourceUrl, mOriginalUrl);
	}

	private bool RestoreDownloadFile()
	{
		LogD("Enter: RestoreDownloadFile()");
		mDownloadFile = new DownloadFile();
		// Builds a fresh DownloadFile from the state saved at the local file path and reports
		// whether that succeeded.
		return mDownloadFile.InitFromFile(this.mLocalFile);

	}

	private bool RetryDownloading()
	{
		LogD("Enter RetryDownloading()");
		// Always reports true; failures inside the retry are handled by ContinueDownloading
		// through OnDownloadingError.
		RestartThread();
		return true;
	}

	#region LOG methods
	protected void LogE(string msg)
	{
		DownloadLog.E("Session["+ Sid + "] (main thread) :" + msg);
	}

	protected void LogD(string msg)
	{
		DownloadLog.D("Session[" + Sid + "] (main thread) :" + msg);
	}

	protected void LogP(string p)
	{
		DownloadLog.D("Session[" + Sid + "] (main thread) :progress:" + p);
	}

	protected void LogE(string msg, int segmentId)
	{
		DownloadLog.E("Session[" + Sid + "] segmentId [" + segmentId + "]: " + msg);
	}

	protected void LogD(string msg, int segmentId)
	{
		DownloadLog.D("Session[" + Sid + "] segmentId [" + segmentId + "]: " + msg);
	}

	/// <summary>
	/// Has an empty body, so the per-chunk progress line from OnSegmentDownloading is never
	/// written.
	/// </summary>
	protected void LogP(string p, int segmentId)
	{
	}
	#endregion
}
}
