/*
 * Holds one URL analysis task's state, with both task ids at -1 until assigned.
 */
using System;

namespace DALMEVIA.PCSuit.View.Video
{
    class AnalyzeTask
    {
        public const int UnAssignedTaskId = -1;
        public String url = null;
        public int tid = UnAssignedTaskId;
        public AnalyzeState state = AnalyzeState.NEW;
        public int addressResolveTaskId = UnAssignedTaskId;
    }
}
