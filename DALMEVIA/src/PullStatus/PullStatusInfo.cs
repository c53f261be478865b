/*
 * Reports a pull's state, progress and error text. The constructor's error argument, even null,
 * replaces the empty-string default it sets first.
 */
using DALMEVIA.PCSuit.View.Video;

namespace PullStatus
{
    internal class PullStatusInfo
    {
        public PullVideoState state;
        public double progress;
        public string error;

        public PullStatusInfo(PullVideoState state, double progress, string error)
        {
            this.error = string.Empty;
            this.state = state;
            this.progress = progress;
            this.error = error;
        }
    }
}
