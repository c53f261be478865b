namespace DALMEVIA.PCSuit.View.Video
{
    /// <summary>
    /// Values start at 1, so a zero TaskState matches no state.
    /// </summary>
    enum TaskState
    {
        // 新任务
        NEW = 1,

        // 该任务正在被导入
        IMPORTING,

        // 该任务被停止
        STOP,

        // 该任务在导入的过程中发生错误
        ERROR,

        // 该任务导入完成
        SUCCESS
    }
}
