namespace DALMEVIA.PCSuit
{
    /// <summary>任务状态</summary>
    public enum TaskState
    {
        /// <summary>未使用：0</summary>
        NEW = 0,
        /// <summary>运行中：1</summary>
        RUNNING,
        /// <summary>暂停：2</summary>
        PAUSED,
        /// <summary>停止：3</summary>
        STOPPED,
        /// <summary>完成：4</summary>
        FINISHED,
        /// <summary>错误：5</summary>
        ERROR,
        /// <summary>无效：6</summary>
        INVALID
    }
}
