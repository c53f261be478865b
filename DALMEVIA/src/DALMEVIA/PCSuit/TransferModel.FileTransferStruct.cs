/*
 * Carries the settings of one file transfer: local and destination paths, file name and size,
 * direction, media category, task type and an untyped extra argument. Until they are set, the
 * enums read NotSet or Invalid and the size reads 0.
 */
namespace DALMEVIA.PCSuit
{
    using System;

    internal class FileTransferStruct
    {
        public object argObj;
        public string destPath;
        public string fileName;
        public long fileSize = 0L;
        public string localPath;
        public Mode transMode = Mode.NotSet;
        public TaskTypeID.TasksType taskType = TaskTypeID.TasksType.Invalid;
        public Type transType = Type.NotSet;

        public enum Mode
        {
            NotSet,
            SendtoPhone,
            GetFromPhone,
            SendtoSDCard,
            GetFromSDCard
        }

        public enum Type
        {
            Music,
            Video,
            App,
            EBook,
            Photo,
            NotSet
        }
    }
}
