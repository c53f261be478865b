/*
 *将文件分块下载到在OutFile中，请将OutFile初始化好，成员变量OutFile表示下载到的文件
 *ErrorCode为Null时表示下载正常。
 */
using System;
using System.IO;
using System.Timers;

namespace DALMEVIA.PCSuit.Downloading
{
  /// <summary>
  /// Tracks one byte range of a download: its start, end and current position, the progress
  /// percentage within that range, a bytes-per-second rate, and a state whose changes start and
  /// stop a one-second timer.
  /// </summary>
  public class Segment
  {
    /// <summary>
    /// Unit that AdjustSettings uses to count how many buffers the segment's range holds.
    /// </summary>
    public const int DEFAULT_BUFFER_SIZE = 8192;
    
    const int DEFAULT_CALCULATE_SPAN = 15;
    
    const int PROGRESS_REPORT_FREQUENCE = 5;

    //段起始块位置（含）
    public int StartPos = 0;

    //偏移
    public int Offset = 0;

    //得到的字节数量
    public int BytesReceived = 0;

    //段终止块位置（不含）
    private int mEndPos = 0;

    //错误代码
    public string ErrorCode = null;

    //段编号
    public int Index = 0;
    
    //输出文件
    public DownloadFile OutFile = null;

    //从头重新下载次数
    public int TriedTimes = 0;

    //下载uri
    public string URL;

    //输入流
    public Stream InputStream = null;

    //进度报告频率设置
    public int ProgressReportFrequence = PROGRESS_REPORT_FREQUENCE;

    //速率计算跨度设置
    public int RateCalculateSpan = DEFAULT_CALCULATE_SPAN;

    //每秒定时器
    private System.Timers.Timer mTimer;
    
    //每秒的老位置
    private int mOldPos;

    //当前已经报告给用户的进度
    private int mProgressReported = 0;

    //最后一次报告给用户进度的时候的下载字节
    private int mLastRcvedBytes = 0;

    //进度计数器
    private int mProgressCounter;

    //进度
    private int mProgress;

    //下载速率
    private double mRate;

    //当前位置
    private int mCurrentPos = 0;

    private SegmentState mState = SegmentState.NOT_STARTED;
    
    private DateTime mLastReception = DateTime.MinValue;

    public enum SegmentState
    {
      NOT_STARTED,//没有启动
      ERROR,
      DOWNLOADING,
      STOPED,
      PAUSED,
      FINISHED
    };

    public Segment()
    {
      // The timer fires every 1000 ms, but only the State setter starts it, when the segment
      // enters DOWNLOADING.
      mTimer = new System.Timers.Timer(1000);
      mTimer.Elapsed += new ElapsedEventHandler(mTimer_Elapsed);
      mLastReception = DateTime.MinValue;
    }

    ~Segment()
    {
      mTimer.Stop();
    }

    /// <summary>
    /// The rate is the position change since the previous tick divided by one second; moving from
    /// 40960 to 57344 gives 16384 bytes per second.
    /// </summary>
    private void mTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      
      //每秒钟计算一次
      mRate = (CurrentPos * 1.0 - mOldPos) / (1.0);
      mOldPos = CurrentPos;
    }

    //结束位置 EndPos
    public int EndPos
    {
      get { return mEndPos; }
      set 
      { 
        mEndPos = value;
        // Setting the end recomputes the report and rate spans from EndPos - StartPos, so StartPos
        // should already hold its value when EndPos is set.
        AdjustSettings();
      }
    }
    
    //当前已经报告了的进度
    public int ProgressReported
    {
      get { return mProgressReported; }
      set
      {
        mProgressReported = value;

        // The counter wraps once it passes ProgressReportFrequence: with a frequency of 3 it runs
        // 0, 1, 2, 3, and setting 4 stores 0.
        if (mProgressReported > ProgressReportFrequence)
        {
          mProgressReported = 0;
        }
      }
    }
    
    //State
    public SegmentState State
    {
      get { return mState; }
      set 
      {
        //上一个状态是未启动，完成，错误，停止，暂停， 设置为下载的时候启动定时器
        if ((mState == SegmentState.NOT_STARTED        ||
              mState == SegmentState.FINISHED  ||
              mState == SegmentState.STOPED     ||
              mState == SegmentState.PAUSED     ||
              mState == SegmentState.ERROR))
        {
          // The timer starts only on a move from a non-downloading state into DOWNLOADING, so
          // setting DOWNLOADING twice does not start it again.
          if (value == SegmentState.DOWNLOADING)
          {
            //开始下载了，启动定时器
            mTimer.Start();
          }
        }

        //状态设置为不下载的时候停止定时器

        if (value == SegmentState.FINISHED     ||
             value == SegmentState.STOPED       ||
             value == SegmentState.PAUSED       ||
             value == SegmentState.ERROR)
        {
            // Only a move out of DOWNLOADING stops the timer and clears the rate, so Rate reads 0
            // while the segment is paused, stopped, in error or finished.
            if (mState == SegmentState.DOWNLOADING)
            {
                mTimer.Stop();

                //速率为0
                mRate = 0;
            }
        }

        mState = value;
      }
    }
    
    //进度
    public int Progress
    {
      get
      {
        lock(this)
        {
          return mProgress;
        }
      }
      set
      {
        lock(this)
        {
          mProgress = value;
        }
      }
    }

    //速率
    public double Rate
    {
      get
      {
        lock(this)
        {
          return mRate;
        }
      }
    }

    public int CurrentPos
    {
      get { return mCurrentPos; }

      set
      {
        // The previous position is kept so it can become the starting point of a new rate window.
        int oldpos = mCurrentPos;
        mCurrentPos = value;

        //计算进度
        if (mCurrentPos != 0 && EndPos - StartPos > 0)
        {
          // The position is reduced by StartPos, so progress is measured within this segment.
          Progress =  (int)((mCurrentPos - StartPos) * 100.0 / (EndPos - StartPos * 1.0));
        }

        //进度计数器为零时记录起点
        if (mProgressCounter == 0)
        {
          // When the counter is at 0 a window opens by saving the old position and the current
          // time; the window closes after RateCalculateSpan updates.
          mLastRcvedBytes = oldpos;
          mLastReception = DateTime.Now;
        }
        mProgressCounter++;

        // With RateCalculateSpan 5, the 1st update opens the window and the 5th closes it and
        // resets the counter to 0.
        if (mProgressCounter == RateCalculateSpan)
        {
          mProgressCounter = 0;
          if (mCurrentPos - mLastRcvedBytes > 0)
          {
          
            // If no time has been recorded yet, the window only records the time and the setter
            // returns.
            if (mLastReception == DateTime.MinValue)
            {
              mLastReception = DateTime.Now;
              return;
            }

            DateTime now = DateTime.Now;
            TimeSpan diff = now - mLastReception;

            // A window that took no measurable time sets the rate to 0; otherwise the rate keeps
            // the value the timer computed.
            lock(this)
            {
              //耗时为0秒时速率置零
              if (diff.TotalSeconds == 0)
              {
                mRate = 0;
              }
            }
            
            mLastReception = now;
          
          }
        }
      }
    }

    public void Reset()
    {
      ReleaseInputStream();
      // Going through the CurrentPos setter also recomputes Progress for the rewound position,
      // giving 0 percent when StartPos is nonzero.
      CurrentPos = StartPos;
      mOldPos = 0;
      TriedTimes = 0;
      ErrorCode = null;
      mLastReception = DateTime.MinValue;
    }
    public void ReleaseInputStream()
    {
        if (InputStream != null)
        {
          InputStream.Close();
          InputStream.Dispose();
        }
        // Clearing the reference makes a second call do nothing.
        InputStream = null;
    }

    //根据文件大小调整进度报告频率，进度计算频率等
    //由于网速慢或文件大，下载时间长，进度报告能频繁点（ProgressReportFrequence变少），
    //但是速率计算不能太频繁（RateCalculateSpan变大）,不然速率测不准
    //相信在网速快或文件小的情况下，速度并不是问题，细密的进度报告肯定是大家所偏好的，
    //剩下的主要问题就是速度计算也不能太频繁。
    private void AdjustSettings()
    {
      // An empty range leaves the previous report and rate settings unchanged.
      if (EndPos - StartPos == 0)
      {
        return;
      }

      // A 1,000,000-byte range holds 122 full buffers of 8192 bytes, which falls in the second
      // band and gives report frequency 3 and rate span 5.
      int bufferCount = (EndPos - StartPos) / DEFAULT_BUFFER_SIZE;

      if (bufferCount <= 10)
      {
        //速度极快或者短文件
        ProgressReportFrequence = 1;
        RateCalculateSpan = 1;
      }
      else if (bufferCount <= 200)
      {
        ProgressReportFrequence = 3;
        RateCalculateSpan = 5;
      }
      else if (bufferCount <= 1000)
      {
        ProgressReportFrequence = 7;
        RateCalculateSpan = DEFAULT_CALCULATE_SPAN;
      }
      else
      {
        ProgressReportFrequence = 8;
        RateCalculateSpan = 20;
      }
    }

    /// <summary>
    /// Writes the segment's positions, offset and byte count to the console.
    /// </summary>
    public void TraceOut()
    {
      Console.WriteLine(" **************segment begin******************");
      Console.WriteLine("currentPos:" + mCurrentPos);
      Console.WriteLine("StartPos:" + StartPos);
      Console.WriteLine("EndPos:" + EndPos);
      Console.WriteLine("Offset:" + Offset);
      Console.WriteLine("BytesReceived:" + BytesReceived);
      Console.WriteLine(" ****************segment end******************");
    }
  }
}
