using System;
using System.Diagnostics;
using System.Threading;

namespace DALMEVIA.PCSuit.UserLog.Action.Performance
{
    /// <summary>
    /// Samples the program's memory once a minute from Start until Quit. sysmem is the highest
    /// private memory seen and avgmem the mean, both in KB; sysmem stays 0 until a sample is taken.
    /// </summary>
    public class MemoryPerformanceLog : UserLogBase
    {
        private const int SAMPLE_PERIOD = 60000;
        private static MemoryPerformanceLog mInstance;

        public Int64 sysmem;
        public Int64 avgmem;
        private Int64 mTotal;
        private int mSamples;
        private Timer mTimer;

        public static MemoryPerformanceLog GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new MemoryPerformanceLog();
            }
            return mInstance;
        }

        public override string GetClassName()
        {
            return LogConstant.Performance.MEMORY;
        }

        public void Start()
        {
            if (mTimer == null)
            {
                mTimer = new Timer(state => Sample(), null, SAMPLE_PERIOD, SAMPLE_PERIOD);
            }
        }

        /// <summary>
        /// Stops sampling after one last sample, so the figures are final.
        /// </summary>
        public void Quit()
        {
            if (mTimer != null)
            {
                mTimer.Dispose();
                mTimer = null;
            }
            Sample();
        }

        private void Sample()
        {
            lock (this)
            {
                Int64 mem = Process.GetCurrentProcess().PrivateMemorySize64 / 1024;
                mTotal += mem;
                mSamples++;
                avgmem = mTotal / mSamples;
                if (mem > sysmem)
                {
                    sysmem = mem;
                }
            }
        }
    }
}
