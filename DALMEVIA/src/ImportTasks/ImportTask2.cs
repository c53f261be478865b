/*
 * An import task that carries the video item being imported.
 */
using DALMEVIA.PCSuit.View.Video;

namespace ImportTasks
{
    internal class ImportTask2 : Tasks.TaskBase
    {
        public VideoModels.VideoItem video;
    }
}
