/*
 * Holds data for one conversion job: its task id, source and target file paths, and a state that
 * the constructor sets to NEW.
 */
using CoreUtils.Common;

namespace ConvertTasks
{
    /// <summary>
    /// 将视频回话中的Flv文件转换为Mp4文件
    /// </summary>
    internal class ConvertTask
    {
        public int TaskId;
        public string originalFile;
        public string convertedFile;
        public DALMEVIA.PCSuit.View.Video.ConvertState state;
        public ConvertTask()
        {
            state = DALMEVIA.PCSuit.View.Video.ConvertState.NEW;
        }
    }   
}
