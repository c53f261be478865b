/*
 * Adapts an OperationProgressBarDialog for work that runs on another thread. Each progress setter
 * changes the dialog directly on its own thread, or through the dialog's Invoke when
 * InvokeRequired is true. It also holds a cancel flag, set by Cancel and read through IsCancel,
 * and a success flag that the work can set through IsSuccess.
 */
using System;
using System.Windows.Forms;

namespace ICSharpCode.SharpZipLib.Zip
{
    public interface ICancelableContext
    {
        bool IsCancel { get; }
        bool IsSuccess { get; set; }
    }

    public class CancelableExecuteContext : IProgressBar, ICancelableContext
    {
        private OperationProgressBarDialog mProgressBar = null;
        private bool mIsCancel = false;
        private bool mIsSuccess = false;
 

        public CancelableExecuteContext(OperationProgressBarDialog progressBar)
        {
            mProgressBar = progressBar;
        }

        public void SetProgressBarValue(int value)
        {
            // Off the dialog's thread the change goes through Invoke. The other three setters
            // repeat the same pattern.
            if (mProgressBar.InvokeRequired)
            {
                mProgressBar.Invoke(new Action(delegate()
                {
                    mProgressBar.CurrentValue = value;
                }));
            }
            else
            {
                mProgressBar.CurrentValue = value;
            }

        }

        public void SetProgressBarMaxValue(int value)
        {
            if (mProgressBar.InvokeRequired)
            {
                mProgressBar.Invoke(new Action(delegate()
                {
                    mProgressBar.Maximum = value;
                }));
            }
            else
            {
                mProgressBar.Maximum = value;
            }
        }

        public void ResetProgressBarValue()
        {
            if (mProgressBar.InvokeRequired)
            {
                mProgressBar.Invoke(new Action(delegate()
                {
                    mProgressBar.ResetToZero();
                }));
            }
            else
            {
                mProgressBar.ResetToZero();
            }
        }

        public void SetProgressBarMessageText(string message)
        {
            if (mProgressBar.InvokeRequired)
            {
                mProgressBar.Invoke(new Action(delegate()
                {
                    mProgressBar.ProgressBarMessageDescriptionText = message;
                }));
            }
            else
            {
                mProgressBar.ProgressBarMessageDescriptionText = message;
            }
        }

        public  bool IsCancel
        {
            get
            {
                return mIsCancel;
            }
        }

        /// <summary>
        /// Only sets the flag and never clears it. Nothing here stops running work; the work has to
        /// read IsCancel to notice.
        /// </summary>
        public void Cancel()
        {
            mIsCancel = true;
        }

        /// <summary>
        /// Starts false and is never set in this class, so whoever runs the work stores the
        /// outcome.
        /// </summary>
        public bool IsSuccess
        {
            set
            {
                mIsSuccess = value;
            }
            get
            {
                return mIsSuccess;
            }
        }
    }
}
