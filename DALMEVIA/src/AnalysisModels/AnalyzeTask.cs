/*
 * Holds one URL analysis task: both ids start at UnAssignedTaskId (-1), and state starts at NEW
 * until VideoAnalyzer assigns them.
 */
using DALMEVIA.PCSuit.View.Video;

namespace AnalysisModels
{
    class AnalyzeTask
    {
        public const int UnAssignedTaskId = -1;

        public string title;

        public int TaskId = UnAssignedTaskId;

        public string url;

        public AnalyzeState state = AnalyzeState.NEW;

        public int addressResolveTaskId = UnAssignedTaskId;
    }
}
