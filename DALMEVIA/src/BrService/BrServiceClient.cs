/*
 * Sends backup and restore commands to a connected device as protobuf Request messages and routes
 * the device's protobuf Response replies to registered listeners. Each Send*Command call takes the
 * next message id under a lock and records the id with its action in a map. It then frames the
 * request as id, type tag and body, and passes it to the base SendData. OnDataReceived strips the
 * id from each reply and looks up the action that produced it. It then dispatches by status and
 * content type to the backup, paused-info, interrupted-task or exception listeners. A 3000 ms
 * timer is armed by a start command and by in-progress replies, and raises TimeOut once when no
 * reply follows.
 */
namespace BrService
{
    using com.norvitec.pmp;
    using com.norvitec.pmp.brservice;
    using com.norvitec.pmp.models;
    using CoreUtils.Common;
    using CoreUtils.DeviceMgr.Utility;
    using Google.ProtocolBuffers;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading;
    using System.Timers;
    using DALMEVIA.PCSuit;
    using LogEx = CoreUtils.Common.LogEx;
    using TypeConvert = CoreUtils.Common.TypeConvert;

    /// <summary>
    /// The constructor is private, so GetInstance is the only way to get an object. The paused
    /// progress and paused file path are static, so every caller sees the same values.
    /// </summary>
    internal class BrServiceClient : AdapterParent
    {
        private const int TYPE_SYS_CMD = 0x22b8;
        /// <summary>
        /// Next id to assign. It is also sent as the header token, and it wraps to 0 at 0x7ffffffe.
        /// </summary>
        private int mMessageId;
        /// <summary>
        /// AutoReset is on, but OnTimerElapsed stops the timer. Each Start therefore yields at most
        /// one TimeOut.
        /// </summary>
        private System.Timers.Timer mTimer;
        /// <summary>
        /// Holds the action URI for each sent message id, so OnDataReceived can tell which command
        /// a reply answers. Entries are added on send.
        /// </summary>
        private Dictionary<int, string> mMessageId2ActionId;
        /// <summary>
        /// Guards mMessageId and the id map across concurrent Send*Command calls.
        /// </summary>
        private object mLockObject;
        /// <summary>
        /// Last progress delivered for a getProgress reply while a paused-info listener was
        /// present. It is held until TakePausedProgress of the same type claims it.
        /// </summary>
        private static BRProgress mPausedProgress;
        private static string mPausedFilePath;
        private ActionResponseHandler mHasInterruptedTaskResponseEvent;
        private ProgressHandler mGetPausedInfoResponseEvent;
        private ActionResponseHandler mBackupMessageResponseEvent;
        private ActionResponseHandler mRestoreMessageResponseEvent;
        private ErrorHandler mExceptionResponseEvent;
        /// <summary>
        /// Holds Int2Bytes(0x22b8), which is written as the second four bytes of every packet
        /// packed here.
        /// </summary>
        private readonly byte[] mTypeObject;
        private static BrServiceClient mInstance;

        /// <summary>
        /// Replaces every exception listener, including any added through ExceptionResponse, with
        /// handler alone; a null handler clears them all.
        /// </summary>
        public void SetExceptionHandler(ErrorHandler handler)
        {
            this.mExceptionResponseEvent = null;
            this.mExceptionResponseEvent = handler;
        }

        /// <summary>
        /// Replaces every backup listener, including any added through BackupMessageResponse, with
        /// handler alone.
        /// </summary>
        public void SetBackupHandler(ActionResponseHandler handler)
        {
            this.mBackupMessageResponseEvent = null;
            this.mBackupMessageResponseEvent = handler;
        }

        public void SetPausedFilePath(string filePath)
        {
            mPausedFilePath = filePath;
        }

        /// <summary>
        /// Returns the stored path and resets it to the empty string. A second call returns an
        /// empty string until SetPausedFilePath runs again.
        /// </summary>
        public string TakePausedFilePath()
        {
            string filePath = mPausedFilePath;
            mPausedFilePath = "";
            return filePath;
        }

        /// <summary>
        /// The add and remove accessors of all five events are Synchronized, so they lock on this
        /// instance while combining or removing delegates.
        /// </summary>
        public event ActionResponseHandler InterruptedTaskResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.mHasInterruptedTaskResponseEvent = (ActionResponseHandler) Delegate.Combine(this.mHasInterruptedTaskResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.mHasInterruptedTaskResponseEvent = (ActionResponseHandler) Delegate.Remove(this.mHasInterruptedTaskResponseEvent, value);
            }
        }

        public event ProgressHandler PausedInfoResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.mGetPausedInfoResponseEvent = (ProgressHandler) Delegate.Combine(this.mGetPausedInfoResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.mGetPausedInfoResponseEvent = (ProgressHandler) Delegate.Remove(this.mGetPausedInfoResponseEvent, value);
            }
        }

        public event ActionResponseHandler BackupMessageResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.mBackupMessageResponseEvent = (ActionResponseHandler) Delegate.Combine(this.mBackupMessageResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.mBackupMessageResponseEvent = (ActionResponseHandler) Delegate.Remove(this.mBackupMessageResponseEvent, value);
            }
        }

        public event ActionResponseHandler RestoreMessageResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.mRestoreMessageResponseEvent = (ActionResponseHandler) Delegate.Combine(this.mRestoreMessageResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.mRestoreMessageResponseEvent = (ActionResponseHandler) Delegate.Remove(this.mRestoreMessageResponseEvent, value);
            }
        }

        public event ErrorHandler ExceptionResponse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.mExceptionResponseEvent = (ErrorHandler) Delegate.Combine(this.mExceptionResponseEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.mExceptionResponseEvent = (ErrorHandler) Delegate.Remove(this.mExceptionResponseEvent, value);
            }
        }

        /// <summary>
        /// Creates the timer stopped; the Send and receive paths start it.
        /// </summary>
        private BrServiceClient()
        {
            this.mTypeObject = TypeConvert.Int2Bytes(0x22b8);
            this.mMessageId2ActionId = new Dictionary<int, string>();
            this.mLockObject = new object();
            this.mTimer = new System.Timers.Timer(3000.0);
            this.mTimer.AutoReset = true;
            this.mTimer.Elapsed += new ElapsedEventHandler(this.OnTimerElapsed);
        }

        /// <summary>
        /// Reports TimeOut with a null payload to backup listeners. It then stops the timer so it
        /// does not fire again until something restarts it.
        /// </summary>
        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (this.mBackupMessageResponseEvent != null)
            {
                this.mBackupMessageResponseEvent(BRActionType.TimeOut, null);
            }
            this.mTimer.Stop();
        }

        /// <summary>
        /// Creates the single instance lazily on the first call and returns that same object
        /// afterwards.
        /// </summary>
        public static BrServiceClient GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new BrServiceClient();
            }
            return mInstance;
        }

        /// <summary>
        /// Reports a receive failure to exception listeners with a fixed action tag and error type
        /// 0. The code argument is not passed on.
        /// </summary>
        public override void OnDataReceivedError(int code)
        {
            if (this.mExceptionResponseEvent != null)
            {
                this.mExceptionResponseEvent("datarecevederro", 0);
            }
        }

        public override void OnDataSent(int code)
        {
        }

        public override void OnDataSendError(int code)
        {
            if (this.mExceptionResponseEvent != null)
            {
                this.mExceptionResponseEvent("datasenderro", 0);
            }
        }

        public override void Refresh()
        {
        }

        /// <summary>
        /// Uses the base CmdBuilder's own framing for a one-path delete. It takes no id from
        /// mMessageId and adds no map entry, so OnDataReceived has no recorded action for this
        /// command.
        /// </summary>
        public bool DeleteEBookItem(string path)
        {
            int msgId = -1;
            string[] pathArray = new string[] { path };
            byte[] msgBuffer = base.CmdBuilder.BuildDeleteEBookItemCmd(pathArray, ref msgId);
            return base.SendData(msgBuffer);
        }

        private static void WriteBytes(Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Sets the header token to the message id and the service URI to the action, skipping
        /// either one when it is null or empty.
        /// </summary>
        private void BuildRequestHeader(ref Request.Builder requestBuilder, string token, string serviceUri)
        {
            RequestHeader.Builder builder = RequestHeader.CreateBuilder();
            if (!string.IsNullOrEmpty(token))
            {
                builder.SetToken(token);
            }
            if (!string.IsNullOrEmpty(serviceUri))
            {
                builder.SetServiceUri(serviceUri);
            }
            // The client id is "DA_PC_" followed by the Base64 of the UTF-8 bytes of the MAC
            // address string.
            string clientId = "DA_PC_" + Convert.ToBase64String(Encoding.UTF8.GetBytes(WindowsHelper.GetMacAddress()));
            builder.SetClient(clientId);
            requestBuilder.SetHeader(builder.Build());
            // An empty body is set here. Callers that need parameters build a fresh body and call
            // SetBody again, which replaces this one.
            RequestBody.Builder bodyBuilder = RequestBody.CreateBuilder();
            requestBuilder.SetBody(bodyBuilder.Build());
        }

        /// <summary>
        /// Stores text UTF-8 encoded as the value of a key/value parameter.
        /// </summary>
        private void AddStringParameter(ref RequestBody.Builder bodyBuilder, string key, string text)
        {
            KeyValue.Builder builder = KeyValue.CreateBuilder();
            builder.SetKey(key);
            ByteString value = ByteString.CopyFromUtf8(text);
            builder.SetValue(value);
            bodyBuilder.AddParameters(builder.Build());
        }

        /// <summary>
        /// Stores the serialized spec bytes as the value of a key/value parameter.
        /// </summary>
        private void AddSpecParameter(ref RequestBody.Builder bodyBuilder, string key, BRSpec spec)
        {
            KeyValue.Builder builder = KeyValue.CreateBuilder();
            builder.SetKey(key);
            ByteString value = spec.ToByteString();
            builder.SetValue(value);
            bodyBuilder.AddParameters(builder.Build());
        }

        /// <summary>
        /// The packet is a 4-byte id, then the 4-byte type tag, then the serialized Request. For
        /// example, a 20-byte request with mMessageId 7 becomes a 28-byte packet starting with
        /// Int2Bytes(7). The Send methods run this before incrementing, so the frame id matches the
        /// header token and the map key.
        /// </summary>
        private byte[] PackRequest(Request request)
        {
            MemoryStream stream = new MemoryStream();
            WriteBytes(stream, TypeConvert.Int2Bytes(this.mMessageId));
            WriteBytes(stream, this.mTypeObject);
            WriteBytes(stream, request.ToByteArray());
            return stream.ToArray();
        }

        /// <summary>
        /// Returns false for a null action without sending. Otherwise it returns the result of base
        /// SendData.
        /// </summary>
        public bool SendSimpleCommand(string action)
        {
            if (action == null)
            {
                return false;
            }
            // A running timeout is stopped before each send; BuildFileRequest may re-arm it for a
            // start command.
            if (this.mTimer.Enabled)
            {
                this.mTimer.Stop();
            }
            byte[] msgBuffer = null;
            object mLockObject = this.mLockObject;
            Monitor.Enter(mLockObject);
            try
            {
                // The counter is wrapped before use, so the increment below stays under
                // int.MaxValue. At 0x7ffffffe the packet goes out with id 0 and the counter
                // becomes 1.
                if (this.mMessageId == 0x7ffffffe)
                {
                    this.mMessageId = 0;
                }
                // Building, recording and incrementing all happen under the lock, so two callers
                // never share an id and each map entry matches its packet. SendData runs after the
                // lock is released.
                msgBuffer = this.BuildSimpleRequest(action);
                this.mMessageId2ActionId.Add(this.mMessageId, action);
                this.mMessageId++;
            }
            finally
            {
                Monitor.Exit(mLockObject);
            }
            return base.SendData(msgBuffer);
        }

        /// <summary>
        /// Returns false without sending when either the action or the file name is null.
        /// </summary>
        public bool SendFileCommand(string action, string fileName)
        {
            if ((action == null) || (fileName == null))
            {
                return false;
            }
            if (this.mTimer.Enabled)
            {
                this.mTimer.Stop();
            }
            byte[] msgBuffer = null;
            object mLockObject = this.mLockObject;
            Monitor.Enter(mLockObject);
            try
            {
                if (this.mMessageId == 0x7ffffffe)
                {
                    this.mMessageId = 0;
                }
                msgBuffer = this.BuildFileRequest(action, fileName);
                this.mMessageId2ActionId.Add(this.mMessageId, action);
                this.mMessageId++;
            }
            finally
            {
                Monitor.Exit(mLockObject);
            }
            return base.SendData(msgBuffer);
        }

        /// <summary>
        /// Checks only action and fileName for null before sending.
        /// </summary>
        public bool SendSpecCommand(string action, string fileName, BRSpec spec)
        {
            if ((action == null) || (fileName == null))
            {
                return false;
            }
            if (this.mTimer.Enabled)
            {
                this.mTimer.Stop();
            }
            byte[] msgBuffer = null;
            object mLockObject = this.mLockObject;
            Monitor.Enter(mLockObject);
            try
            {
                if (this.mMessageId == 0x7ffffffe)
                {
                    this.mMessageId = 0;
                }
                msgBuffer = this.BuildSpecRequest(action, fileName, spec);
                this.mMessageId2ActionId.Add(this.mMessageId, action);
                this.mMessageId++;
            }
            finally
            {
                Monitor.Exit(mLockObject);
            }
            return base.SendData(msgBuffer);
        }

        /// <summary>
        /// The body carries file_name and the serialized brspec. The header uses the current
        /// mMessageId, read while the caller holds the lock.
        /// </summary>
        private byte[] BuildSpecRequest(string action, string fileName, BRSpec spec)
        {
            Request.Builder builder = Request.CreateBuilder();
            this.BuildRequestHeader(ref builder, this.mMessageId.ToString(), action);
            RequestBody.Builder bodyBuilder = RequestBody.CreateBuilder();
            this.AddStringParameter(ref bodyBuilder, "file_name", fileName);
            this.AddSpecParameter(ref bodyBuilder, "brspec", spec);
            builder.SetBody(bodyBuilder.Build());
            Request request = builder.Build();
            return this.PackRequest(request);
        }

        private byte[] BuildFileRequest(string action, string fileName)
        {
            Request.Builder builder = Request.CreateBuilder();
            this.BuildRequestHeader(ref builder, this.mMessageId.ToString(), action);
            RequestBody.Builder bodyBuilder = RequestBody.CreateBuilder();
            this.AddStringParameter(ref bodyBuilder, "file_name", fileName);
            builder.SetBody(bodyBuilder.Build());
            Request request = builder.Build();
            // Only the start action arms the timeout here, after the caller has stopped it. A
            // start with no reply within 3000 ms therefore raises TimeOut.
            if ((action == "pmp://br/startSpec") && !this.mTimer.Enabled)
            {
                this.mTimer.Start();
            }
            return this.PackRequest(request);
        }

        /// <summary>
        /// Sends the header only; the body stays the empty one from BuildRequestHeader.
        /// </summary>
        private byte[] BuildSimpleRequest(string action)
        {
            Request.Builder builder = Request.CreateBuilder();
            this.BuildRequestHeader(ref builder, this.mMessageId.ToString(), action);
            Request data = builder.Build();
            return this.PackRequest(data);
        }

        public override void OnDataReceived(byte[] data)
        {
            int messageId = -1;
            if (data == null)
            {
                return;
            }
            // A reply needs at least one byte after the 4-byte id. For example, 10 bytes give an
            // id from bytes 0–3 and a 6-byte Response. Data of 4 bytes or fewer is logged and
            // dropped.
            if (data.Length > 4)
            {
                byte[] buffer = new byte[4];
                Buffer.BlockCopy(data, 0, buffer, 0, buffer.Length);
                messageId = TypeConvert.Bytes2Int(buffer, 0);
                byte[] dst = new byte[data.Length - 4];
                Buffer.BlockCopy(data, 4, dst, 0, dst.Length);
                data = dst;
            }
            else
            {
                LogEx.TRACE("[" + base.GetType().Name + "]", "OnDataReceived: data is error");
                return;
            }
            try
            {
                Response response = Response.ParseFrom(data);
                // An id with no map entry throws KeyNotFoundException, which the catch below logs,
                // so the reply is dropped.
                string action = this.mMessageId2ActionId[messageId];
                // Replies with a non-OK status end here. One that carries an exception body is
                // reported to the exception listener.
                if (response.Header.StatusCode != StatusCode.OK)
                {
                    if (response.Header.ContentType == "vnd.pmp.item/exception")
                    {
                        com.norvitec.pmp.Exception.ParseFrom(response.Body.Content);
                        if (this.mExceptionResponseEvent != null)
                        {
                            this.mExceptionResponseEvent(action, (int) BRSeviceErro.UNKNOWN_ERRO);
                        }
                    }
                    return;
                }
                // An OK reply without a body raises no event, and neither does a content type not
                // listed below.
                if (response.HasBody)
                {
                    switch (response.Header.ContentType)
                    {
                        case "vnd.pmp.item/string":
                        {
                            if (this.mBackupMessageResponseEvent != null)
                            {
                                // The payload is the body's UTF-8 text, which is delivered as
                                // GetFilePath.
                                string filePath = response.Body.Content.ToStringUtf8();
                                this.mBackupMessageResponseEvent(BRActionType.GetFilePath, filePath);
                            }
                            return;
                        }
                        case "vnd.pmp.item/brprogress":
                        {
                            BRProgress progress = BRProgress.ParseFrom(response.Body.Content.ToByteArray());
                            // A reply to getProgress stops the timer. If a paused-info listener is
                            // present, the progress is also stored for TakePausedProgress and
                            // passed to that listener.
                            if ((this.mMessageId2ActionId[messageId] == "pmp://br/getProgress") || (this.mMessageId2ActionId[messageId] == "pmp://br/getProgress"))
                            {
                                if (this.mTimer.Enabled)
                                {
                                    this.mTimer.Stop();
                                }
                                if (this.mGetPausedInfoResponseEvent != null)
                                {
                                    mPausedProgress = progress;
                                    this.mGetPausedInfoResponseEvent(progress);
                                }
                            }
                            // Progress for any other action goes to backup listeners. Progress for
                            // getProgress goes to interrupted-task listeners as well as the
                            // paused-info step above.
                            if ((this.mMessageId2ActionId[messageId] != "pmp://br/getProgress") && (this.mMessageId2ActionId[messageId] != "pmp://br/getProgress"))
                            {
                                if (this.mTimer.Enabled)
                                {
                                    this.mTimer.Stop();
                                }
                                // A paused, finished or stopped task re-arms no timeout. Any other
                                // status restarts the 3000 ms window, so silence after the last
                                // reply raises TimeOut.
                                if (progress.Status != BRProgress.Types.Status.PAUSED
                                    && progress.Status != BRProgress.Types.Status.FINISHED
                                    && progress.Status != BRProgress.Types.Status.STOPPED)
                                {
                                    this.mTimer.Start();
                                }
                                if (this.mBackupMessageResponseEvent != null)
                                {
                                    this.mBackupMessageResponseEvent(BRActionType.GetProgress, progress);
                                }
                            }
                            else if (this.mHasInterruptedTaskResponseEvent != null)
                            {
                                this.mHasInterruptedTaskResponseEvent(BRActionType.GetProgress, progress);
                            }
                            return;
                        }
                        case "vnd.pmp.item/brspec":
                        {
                            BRSpec spec = BRSpec.ParseFrom(response.Body.Content.ToByteArray());
                            if (this.mBackupMessageResponseEvent != null)
                            {
                                this.mBackupMessageResponseEvent(BRActionType.GetSpecItem, spec);
                            }
                            return;
                        }
                        case "vnd.pmp.item/exception":
                        {
                            if (this.mExceptionResponseEvent != null)
                            {
                                // The body is decimal text parsed as the error type. Non-numeric
                                // text throws FormatException, which is caught and logged below.
                                int exceptionType = int.Parse(response.Body.Content.ToStringUtf8());
                                this.mExceptionResponseEvent(action, exceptionType);
                            }
                            return;
                        }
                        case "vnd.pmp.dir/string":
                        {
                            // The body parses as a Strs list and is delivered as GetAppPath.
                            Strs appPaths = Strs.ParseFrom(response.Body.Content);
                            if (this.mBackupMessageResponseEvent != null)
                            {
                                this.mBackupMessageResponseEvent(BRActionType.GetAppPath, appPaths);
                            }
                            return;
                        }
                        case "vnd.pmp.dir/appinfo":
                        {
                            // The body parses as BRAppInfos and is delivered as GetAppInfo.
                            BRAppInfos appInfos = BRAppInfos.ParseFrom(response.Body.Content.ToByteArray());
                            if (this.mBackupMessageResponseEvent != null)
                            {
                                this.mBackupMessageResponseEvent(BRActionType.GetAppInfo, appInfos);
                            }
                            break;
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                // Parse failures, unknown ids and exceptions thrown by listeners all end here and
                // are only logged.
                LogEx.TRACE("[" + base.GetType().Name + "]", "OnBackup failed: " + exception.Message);
            }
        }

        /// <summary>
        /// Returns the stored progress only when its Type equals serviceType, and clears it so a
        /// later call gets the placeholder.
        /// </summary>
        public BRProgress TakePausedProgress(BRServiceType serviceType)
        {
            if ((mPausedProgress != null) && (mPausedProgress.Type == serviceType))
            {
                BRProgress progress = mPausedProgress;
                mPausedProgress = null;
                return progress;
            }
            // Otherwise a placeholder is built: one CONTACT item, 0 of 1 finished and READY, with
            // overall status PAUSED. Its type is BACKUP whatever serviceType was asked for. A
            // stored progress of another type is left in place.
            BRProgress.Builder builder = new BRProgress.Builder();
            BRProgressItem.Builder itemBuilder = new BRProgressItem.Builder();
            itemBuilder.SetAllCount(1);
            itemBuilder.SetFinishedCount(0);
            itemBuilder.SetStartId(0L);
            itemBuilder.SetStatus(BRProgressItem.Types.Status.READY);
            itemBuilder.SetType(BRItemType.CONTACT);
            builder.AddItem(itemBuilder.Build());
            builder.SetCurItemIndex(0);
            builder.SetStatus(BRProgress.Types.Status.PAUSED);
            builder.SetType(BRServiceType.BACKUP);
            return builder.Build();
        }

        /// <summary>
        /// Starts the shared paused state empty: no progress and an empty path.
        /// </summary>
        static BrServiceClient()
        {
            mPausedProgress = null;
            mPausedFilePath = "";
        }

        /// <summary>
        /// Receives the progress from a getProgress reply.
        /// </summary>
        public delegate void ProgressHandler(BRProgress item);

        /// <summary>
        /// Action URIs that callers pass to the Send*Command methods. OnDataReceived compares the
        /// recorded action against getProgress.
        /// </summary>
        public class ServiceCommands
        {
            public const string Get_APP_DIR = "pmp://br/getAppsSourceDirs";
            public const string Get_APP_INFO = "pmp://br/getAppInfos";
            public const string Get_Avaliable_BR_Item = "pmp://br/getAvailableSpec";
            public const string Get_Erro_File_Path = "pmp://br/getDiagnosisFilePath";
            public const string Get_Erro_Info = "pmp://br/logDiagnosisInfo";
            public const string Get_File_Path = "pmp://br/getBackupFilePath";
            /// <summary>
            /// This has the same URI as Get_Task_Progress, so replies to either are routed alike.
            /// </summary>
            public const string Get_Task_In_SDCard_Progress = "pmp://br/getProgress";
            public const string Get_Task_Progress = "pmp://br/getProgress";
            public const string Pause_Task = "pmp://br/pause";
            public const string Resume_Task = "pmp://br/resume";
            /// <summary>
            /// The one action that BuildFileRequest uses to arm the timeout.
            /// </summary>
            public const string Start_Task = "pmp://br/startSpec";
            public const string Stop_Task = "pmp://br/stop";
        }

        /// <summary>
        /// Tells an ActionResponseHandler what the payload is; TimeOut comes only from the timer.
        /// </summary>
        public enum BRActionType
        {
            GetAppInfo = 2,
            GetAppPath = 1,
            GetErro = 5,
            GetFilePath = 0,
            GetProgress = 4,
            GetSpecItem = 3,
            TimeOut = 6
        }

        /// <summary>
        /// UNKNOWN_ERRO is the type passed to exception listeners for non-OK replies that carry an
        /// exception body.
        /// </summary>
        public enum BRSeviceErro
        {
            FILE_FORMAT_ERROR = 0x2711,
            FILE_IO_ERROR = 2,
            FILE_NOT_FOUND = 1,
            NO_TASK_INTERRUPTED = 0x2717,
            NO_TASK_ONGOING = 0x2716,
            NO_TASK_PAUSED = 0x2714,
            NO_TASK_RUNNING = 0x2713,
            NO_TASK_STOPPABLE = 0x2715,
            TASK_ALREADY_RUNNING = 0x2712,
            UNKNOWN_ERRO = 0x270f
        }

        /// <summary>
        /// The payload depends on type: GetFilePath gives a string, GetProgress a BRProgress,
        /// GetSpecItem a BRSpec, GetAppPath a Strs, GetAppInfo a BRAppInfos, and TimeOut null.
        /// </summary>
        public delegate void ActionResponseHandler(BrServiceClient.BRActionType type, object obj);

        /// <summary>
        /// erroType is UNKNOWN_ERRO, an integer parsed from an exception body, or 0 for send and
        /// receive failures.
        /// </summary>
        public delegate void ErrorHandler(string action, int erroType);
    }
}
