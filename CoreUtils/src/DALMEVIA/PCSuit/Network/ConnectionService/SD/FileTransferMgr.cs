namespace DALMEVIA.PCSuit.Network.ConnectionService.SD
{
    /// <summary>
    /// errcode is a raw int; FileTransferStatusCode gives the values.
    /// </summary>
    public delegate void ErrorCallback(int errcode);

    /// <summary>
    /// module code:0xX0001
    /// module num: 1
    /// </summary>
    public enum FileTransferStatusCode
    {
        /// <summary>
        /// Pull and push codes share numbers: -102, -103 and -104 each name both a PULL and a PUSH
        /// member, so a raw value can only be read once the direction is known.
        /// </summary>
        SUCCESS = 0,
        UNSUCCESS = -1,
        USERSTOP = -11,
        /// <summary>
        /// USERSTOP (-11) and SD_NOTPRESENT (-10) lie outside the -100 range used for transfer
        /// errors.
        /// </summary>
        SD_NOTPRESENT = -10, //SD卡未挂载
        // --- pull error code start ---
        /// <summary>
        /// 手机端文件open失败，错误来自后台
        /// </summary>
        PULL_ERROR_OPEN = -101,

        /// <summary>
        /// PC端需要接收的文件create失败
        /// </summary>
        PULL_ERROR_CREATE = -102,

        /// <summary>
        /// PC端接收手机端文件过程中发生异常，错误来自PC端
        /// </summary>
        PULL_ERROR_EXCEPT = -103,

        /// <summary>
        /// PC端接收手机端文件过程中发生未知错误，错误来自PC端
        /// </summary>
        PULL_ERROR_UNKNOWN = -104,

        /// <summary>
        /// 无权限访问pull文件
        /// </summary>
        PULL_ERROR_UNAUTHORIZEDEXCEPTION = -300,
        // --- pull error code end ---

        // --- push and install error code start ---  
        /// <summary>
        /// PC端需要传给手机端的文件open失败，错误来自PC端
        /// </summary>
        PUSH_ERROR_OPEN = -102,

        /// <summary>
        /// 手机端文件write失败，错误来自后台
        /// </summary>
        PUSH_ERROR_WRITE = -103,

        /// <summary>
        /// PC端传输手机端文件过程中发生异常，错误来自PC端
        /// </summary>
        PUSH_ERROR_EXCEPT = -104,

        /// <summary>
        /// 传输的文件不存在
        /// </summary>
        PUSH_ERROR_SOURSE_NOT_EXIST = -106,

        /// <summary>
        /// 传输文件时手机端存在同名文件（且大小校验相等）
        /// </summary>
        PUSH_ERROR_SAME_FILE = -107,

        /// <summary>
        /// 传输文件时手机端存在重名文件
        /// (不校验，只判断是否重名)
        /// </summary>
        PUSH_ERROR_EXIST = -108,

        /// <summary>
        /// TCP通信读取数据超时
        /// </summary>
        PUSH_ERROR_TIMEOUT = -109,

        /// <summary>
        /// TCP通信连接断开
        /// </summary>
        PUSH_ERROR_DISCONNECT = -110,
        // --- push and install error code end ---

        /// <summary>
        /// 未知错误
        /// </summary>
        ERROR_UNKNOWN = -100,

        /// <summary>
        /// ERROR_UNKNOWN (-100) and ERROR_NETWORK (-105) fill gaps between the pull and push codes,
        /// so they must not be renumbered into those blocks.
        /// </summary>
        ERROR_NETWORK = -105,


        // --- task manager error start ---
        /// <summary>
        /// 添加TASK时手机的剩余内存不够
        /// </summary>
        ADD_TASK_NO_ENOUGH_MEMORY = -201,
        // --- task manager error end ---

        INVALID = -200,
        // Names the photo, video and e-book code uses for the codes above.
        Success = SUCCESS, success = SUCCESS, FILE_TRANSFER_OK = SUCCESS, FileListSuccess = SUCCESS, EditSuccess = SUCCESS, DeleteSuccess = SUCCESS, Complete = SUCCESS, COMPLETE = SUCCESS, FT_TRANSERVED = SUCCESS,
        Failed = UNSUCCESS, fileError = UNSUCCESS, FILE_TRANSFER_ERROR = UNSUCCESS, OperationFailed = UNSUCCESS,
        ExceptionError = ERROR_UNKNOWN, UnknownError = ERROR_UNKNOWN, Unknown = ERROR_UNKNOWN, USBErrorException = ERROR_UNKNOWN, DataTableException = ERROR_UNKNOWN,
        Cancel = USERSTOP, FT_USER_CANCEL = USERSTOP,
        NoSDCard = SD_NOTPRESENT, FILE_TRANSFER_NO_SD = SD_NOTPRESENT,
        notConnected = ERROR_NETWORK, NetworkUnavailable = ERROR_NETWORK,
        NONE = INVALID, GET_FILE_LIST_UNKNOWN = INVALID, GET_DOWNLOAD_CONFIRMATION_UNKNOWN = INVALID, DELETE_EBOOK_UNKNOWN = INVALID,
        // Names the file transfer code uses.
        ALLSucceeded = SUCCESS, TRANS_OK = SUCCESS, OK = SUCCESS, FILE_SAVE_SUCCESS = SUCCESS, Succeed = SUCCESS,
        FAILED = UNSUCCESS, TRANS_RENAME_FILE_FAILED = UNSUCCESS,
        EXCEPTION = ERROR_UNKNOWN,
        UNKNOWN_STATUS = INVALID,
        USER_CANCEL = USERSTOP, CANCELED = USERSTOP, USERCANCELED = USERSTOP,
        ReceiveUnauthorizedException = PULL_ERROR_UNAUTHORIZEDEXCEPTION,
        TRANS_OPEN_REMOTE_FILE_FAILED = PULL_ERROR_OPEN,
        TRANS_READ_REMOTE_FILE_FAILED = PULL_ERROR_EXCEPT,
        TRANS_WRITE_LOCAL_FILE_FAILED = PULL_ERROR_CREATE,
        TRANS_WRITE_REMOTE_FILE_FAILED = PUSH_ERROR_WRITE,
        TRANS_TIME_OUT = PUSH_ERROR_TIMEOUT,
        TRANS_LOCAL_FILE_NOT_FOUND = PUSH_ERROR_SOURSE_NOT_EXIST, FILE_NOT_EXIST = PUSH_ERROR_SOURSE_NOT_EXIST,
        // Some, not all, files of a batch transferred.
        PartSucceeded = 1
    }

    /// <summary>
    /// errcode is SUCCESS (0) on completion; any negative member means failure or a stop.
    /// </summary>
    public delegate void TransFileCallback(string localfile, string remotefile, FileTransferStatusCode errcode);

    /// <summary>
    /// percent is the progress of one file pair.
    /// </summary>
    public delegate void TransFileProgress(string localfile, string remotefile, int percent);
}
