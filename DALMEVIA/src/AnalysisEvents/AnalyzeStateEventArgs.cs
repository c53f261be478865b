/*
 * Event data that VideoAnalyzer raises on task state changes; title and videos are filled only
 * when analysis finishes.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.View.Video;
using Details;
namespace AnalysisEvents
{
    class AnalyzeStateEventArgs : EventArgs
    {
        public int tid;
        public string url;
        public string title;
        public DALMEVIA.PCSuit.View.Video.AnalyzeState state;
        public List<VideoDetail> videos;

    }
}
