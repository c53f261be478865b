/*
 * Tracks one byte range of a download, from StartPos to EndPos, as data arrives. Each CurrentPos
 * assignment recomputes Progress as a percentage of the range. Once every RateCalculateSpan
 * assignments it also recomputes Rate in bytes per second. Setting EndPos derives the reporting
 * and rate intervals from the range size, so StartPos must be set first. Progress and Rate are
 * guarded by a lock on the instance; the other fields are not.
 */
using System;
using System.IO;
using System.Threading;
namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Download
{
	public class Segment
	{
		public enum SegmentState
		{
			NOT_STARTED,
			ERROR,
			DOWNLOADING,
			STOPED,
			PAUSED,
			FINISHED
		}
		public const int DEFAULT_BUFFER_SIZE = 8192;
		private const int DEFAULT_CALCULATE_SPAN = 15;
		public int StartPos;
		public int Offset;
		public int BytesReceived;
		private int mEndPos;
		public string ErrorCode;
		public int Index;
		public DownloadFile OutFile;
		public int TriedTimes;
		public string URL;
		public Stream InputStream;
		private const int PROGRESS_REPORT_FREQUENCE = 5;
		public int ProgressReportFrequence;
		public int RateCalculateSpan;
		private int mProgressReported;
		/// <summary>
		/// The position and time captured at the start of each rate window; Rate measures the bytes
		/// gained since then.
		/// </summary>
		private int mLastRcvedBytes;
		private int mProgressCounter;
		private DateTime mLastReception = DateTime.MinValue;
		private int mProgress;
		private double mRate;
		private int mCurrentPos;
		private Segment.SegmentState mState;
		public int EndPos
		{
			get
			{
				return this.mEndPos;
			}
			set
			{
				this.mEndPos = value;
				this.SetReportAndRateSpan();
			}
		}
		public int ProgressReported
		{
			get
			{
				return this.mProgressReported;
			}
			set
			{
				this.mProgressReported = value;
				// Counts up and wraps to 0 once it passes ProgressReportFrequence, e.g. with a
				// frequency of 3 it runs 0 to 3, and setting it to 4 stores 0.
				if (this.mProgressReported > this.ProgressReportFrequence)
				{
					this.mProgressReported = 0;
				}
			}
		}
		public Segment.SegmentState State
		{
			get
			{
				return this.mState;
			}
			set
			{
				this.mState = value;
			}
		}
		public int Progress
		{
			get
			{
				int result;
				object obj;
				Monitor.Enter(obj = this);
				try
				{
					result = this.mProgress;
				}
				finally
				{
					Monitor.Exit(obj);
				}
				return result;
			}
			set
			{
				object obj;
				Monitor.Enter(obj = this);
				try
				{
					this.mProgress = value;
				}
				finally
				{
					Monitor.Exit(obj);
				}
			}
		}
		public double Rate
		{
			get
			{
				double result;
				object obj;
				Monitor.Enter(obj = this);
				try
				{
					result = this.mRate;
				}
				finally
				{
					Monitor.Exit(obj);
				}
				return result;
			}
		}
		public int CurrentPos
		{
			get
			{
				return this.mCurrentPos;
			}
			set
			{
				int num = this.mCurrentPos;
				this.mCurrentPos = value;
				if (this.mCurrentPos != 0 && this.EndPos - this.StartPos > 0)
				{
					// Example: StartPos 0, EndPos 1000 and CurrentPos 250 give Progress 25. A
					// CurrentPos of 0 or an empty range leaves Progress unchanged.
					this.Progress = (int)((double)(this.mCurrentPos - this.StartPos) * 100.0 / (double)(this.EndPos - this.StartPos * 1));
				}
				// The first assignment of each window records the previous position and the
				// current time as its baseline.
				if (this.mProgressCounter == 0)
				{
					this.mLastRcvedBytes = num;
					this.mLastReception = DateTime.Now;
				}
				this.mProgressCounter++;
				if (this.mProgressCounter == this.RateCalculateSpan)
				{
					this.mProgressCounter = 0;
					if (this.mCurrentPos - this.mLastRcvedBytes > 0)
					{
						// A baseline cleared by Reset only restarts the clock, and that window
						// produces no rate.
						if (this.mLastReception == DateTime.MinValue)
						{
							this.mLastReception = DateTime.Now;
						}
						else
						{
							DateTime now = DateTime.Now;
							TimeSpan timeSpan = now - this.mLastReception;
							object obj;
							Monitor.Enter(obj = this);
							try
							{
								if (timeSpan.TotalSeconds != 0.0)
								{
									// Example: a window with RateCalculateSpan 5 that moved from 0
									// to 40960 in 2 seconds gives Rate 20480. A window with no
									// forward movement keeps the previous Rate.
									this.mRate = (1.0 * (double)this.mCurrentPos - (double)this.mLastRcvedBytes) / timeSpan.TotalSeconds;
								}
								else
								{
									this.mRate = 0.0;
								}
							}
							finally
							{
								Monitor.Exit(obj);
							}
						}
					}
				}
			}
		}
		public void Reset()
		{
			this.ReleaseInputStream();
			// Rewinds through the CurrentPos setter, so the move also counts toward the current
			// rate window.
			this.CurrentPos = this.StartPos;
			this.TriedTimes = 0;
			this.ErrorCode = null;
			this.mLastReception = DateTime.MinValue;
		}
		/// <summary>
		/// Closes and drops the current input stream; afterwards InputStream is null.
		/// </summary>
		public void ReleaseInputStream()
		{
			if (this.InputStream != null)
			{
				this.InputStream.Close();
				this.InputStream.Dispose();
			}
			this.InputStream = null;
		}
		private void SetReportAndRateSpan()
		{
			// The range size in 8192-byte blocks picks both intervals. A 1 MB range is 128 blocks,
			// giving ProgressReportFrequence 3 and RateCalculateSpan 5. Up to 10 blocks gives 1
			// and 1, up to 1000 gives 7 and 15, and larger ranges give 8 and 20. An empty range
			// keeps the previous values.
			if (this.EndPos - this.StartPos != 0)
			{
				int num = (this.EndPos - this.StartPos) / 8192;
				if (num <= 10)
				{
					this.ProgressReportFrequence = 1;
					this.RateCalculateSpan = 1;
				}
				else
				{
					if (num <= 200)
					{
						this.ProgressReportFrequence = 3;
						this.RateCalculateSpan = 5;
					}
					else
					{
						if (num <= 1000)
						{
							this.ProgressReportFrequence = 7;
							this.RateCalculateSpan = Segment.DEFAULT_CALCULATE_SPAN;
						}
						else
						{
							this.ProgressReportFrequence = 8;
							this.RateCalculateSpan = 20;
						}
					}
				}
			}
		}
		/// <summary>
		/// Prints the positions to the console for debugging.
		/// </summary>
		public void TraceOut()
		{
			Console.WriteLine(" **************segment begin******************");
			Console.WriteLine("currentPos:" + this.mCurrentPos);
			Console.WriteLine("StartPos:" + this.StartPos);
			Console.WriteLine("EndPos:" + this.EndPos);
			Console.WriteLine("Offset:" + this.Offset);
			Console.WriteLine("BytesReceived:" + this.BytesReceived);
			Console.WriteLine(" ****************segment end******************");
		}
	}
}
