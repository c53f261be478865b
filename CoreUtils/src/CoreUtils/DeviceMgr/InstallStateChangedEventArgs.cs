using System;

namespace CoreUtils.DeviceMgr
{
    /// <summary>
    /// Driver Install state event argument.
    /// </summary>
    public class InstallStateChangedEventArgs : EventArgs
    {
        #region parameters

        private InstallState state;
        private double progress;
        #endregion

        public InstallState State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }
        public double Progress
        {
            get
            {
                return progress;
            }
            set
            {
                progress = value;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="InstallStateChangedEventArgs" /> class.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="progress">The progress.</param>
        public InstallStateChangedEventArgs(InstallState state, double progress)
        {
            this.state = state;
            this.progress = progress;
        }
    }
}
