/*
 * Carries one convert task's id, target file, state and progress percentage to
 * ConvertStateChanged2 subscribers.
 */
using DALMEVIA.PCSuit.View.Video;

namespace ConvertEvents
{
    class ConvertStateEventArgs : System.EventArgs
    {
        public int TaskId;

        public string convertedFile;

        public ConvertState state;

        public int progress;
    }
}
