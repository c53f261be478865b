/*
 * Transfers files between the PC and a connected device over one TCP connection, using one binary
 * frame layout in both directions. A frame holds message id, type (push or pull), total size,
 * current offset, the UTF-8 remote name and a data chunk, with each number and length an int
 * encoded by TypeConvert. PullFile and PushFile register a context under a fresh message id and
 * start the exchange on a pool thread. OnData, the ITCPReceiver entry point for incoming frames,
 * dispatches each reply to OnPullFile or OnPushFile, which look the context up by id, handle the
 * chunk and request or send the next one. Live transfers share _contextMap, guarded by locking the
 * map, while each context guards its file stream by locking itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using CoreUtils.Common;
using CoreUtils.Network.TCP;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;

namespace DALMEVIA.PCSuit
{
	internal class FileProviderParse : AdapterParent, ITCPReceiver
	{
		/// <summary>
		/// Per-transfer state shared by the starting thread, the receive thread and Stop. Cancel
		/// tells late replies and handlers to drop the transfer.
		/// </summary>
		private class TransferContext
		{
			internal volatile bool Cancel;
			// Should be immutable.
			internal string LocalFileName;
			// Mutable access only to the provider owning the context.
			internal volatile int MsgId;
			// Should be immutable.
			internal string Remotefile;
			// Should be immutable.
			internal TransFileCallback TransCallback;
			// Should be immutable.
			internal TransFileProgress TransProgress;
			// Should be immutable.
			internal ErrorCallback ErrorCallback;
			// Mutable access only with a lock held.
			internal FileStream LocalFileStream;
			/// <summary>
			/// Sets Cancel and closes the local file under the context's own lock, so a chunk write
			/// holding that lock never sees a half-closed stream. Errors from flushing or closing
			/// are swallowed.
			/// </summary>
			public virtual void Stop()
			{
				// This dosen't need to catch exceptions.
				lock (this)
				{
					Cancel = true;
					if (LocalFileStream != null)
					{
						try
						{
							LocalFileStream.Flush();
							LocalFileStream.Close();
							LocalFileStream = null;
						}
						catch (Exception)
						{
						}
					}
				}
			}
			/// <summary>
			/// The finalizer runs Stop, so a context dropped without Stop still closes its file.
			/// </summary>
			~TransferContext()
			{
				Stop();
			}
		}
		private class PullContext : TransferContext
		{

		}
		/// <summary>
		/// Adds the periodic timeout check and the reusable read buffer that push needs; pull
		/// contexts carry neither.
		/// </summary>
		private class PushContext : TransferContext
		{
			// No need to lock.
			internal long LastTranstime;
			// Mutable access with a lock held.
			internal Timer StateTimer;
			/// <summary>
			/// Sized once to the smaller of the file length and PUSH_BUF_LENGTH, then reused for
			/// every chunk read.
			/// </summary>
			internal byte[] Buffer;
			public override void Stop()
			{
				lock (this)
				{
					base.Stop();
					if (StateTimer != null)
						StateTimer.Dispose();
				}
			}
		}
		// STATIC MEMBERS
		private static FileProviderParse _instance;
		// OTHER MEMBERS
		private ITCPConnection _client;
		// to identify messages, where they will be sent handled.
		// To make lookup by message id fast.
		private readonly Dictionary<int, TransferContext> _contextMap = new Dictionary<int, TransferContext>();
		/// <summary>
		/// Last id handed out by GetNextMessageId. It starts at 0, so the first transfer gets id 1.
		/// </summary>
		private volatile int _currentmessageId;
		// Just a lock keeping GetNextMessId() thread-safe.
		private readonly Object _lock = new object();
		private const int TYPE_PUSH_FILE = 101;
		private const int TYPE_PULL_FILE = 102;
		/// <summary>
		/// Push chunk size: 524,288 bytes.
		/// </summary>
		private const int PUSH_BUF_LENGTH = 1024 * 512;
		// The timeout time of ongoing files translations, in milliseconds.
		private const int TRANS_TIME_OUT = 15 * 1000;
		/// <summary>
		/// Opens the connection and registers with AdapterWatcher. On failure the half-opened
		/// client is stopped. A ConnectionException propagates unchanged, and any other exception
		/// is rethrown as a plain Exception that carries the message and stack text.
		/// </summary>
		internal FileProviderParse()
		{
			try
			{
				CreateConnection();
				AdapterWatcher.GetInstance().AddAdapterItem(this);
			}
			catch (ConnectionException)
			{
				if (_client != null)
					_client.Stop();
				throw;
			}
			catch (Exception ex)
			{
				if (_client != null)
					_client.Stop();
				throw new Exception(ex.Message + "Stack: "+ex.StackTrace);
			}
		}

		public void OnData(byte[] data)
		{
			int off = 0;
			int msgid = TypeConvert.Bytes2Int(data, off);
			// The width of one encoded int comes from encoding a value, so the parser follows
			// whatever width TypeConvert produces. Every header field advances off by that width.
			byte[] lengthBuffer = TypeConvert.Int2Bytes(msgid);
			int lengthOfLenth = lengthBuffer.Length;
			off += lengthOfLenth;
			int type = TypeConvert.Bytes2Int(data, off);
			off += lengthOfLenth;
			int total = TypeConvert.Bytes2Int(data, off);
			off += lengthOfLenth;
			int current = TypeConvert.Bytes2Int(data, off);
			off += lengthOfLenth;
			int fileNameLength = TypeConvert.Bytes2Int(data, off);
			off += lengthOfLenth;
			// Example with 4-byte ints: a 10-byte name starts at offset 20, its data length sits
			// at 30 and the data starts at 34.
			byte[] fileNameBuffer = new byte[fileNameLength];
			Buffer.BlockCopy(data, off, fileNameBuffer, 0, fileNameLength);
			off += fileNameLength;
			String remotefile = Encoding.UTF8.GetString(fileNameBuffer);
			int fileDataLength = TypeConvert.Bytes2Int(data, off);
			off += lengthOfLenth;
			byte[] fileDataBytes = new byte[fileDataLength];
			Buffer.BlockCopy(data, off, fileDataBytes, 0, fileDataLength);
			// Frames of any other type are dropped silently.
			switch (type)
			{
				case TYPE_PUSH_FILE:
					OnPushFile(msgid, total, current, remotefile, fileDataBytes);
					break;
				case TYPE_PULL_FILE:
					OnPullFile(msgid, total, current, remotefile, fileDataBytes);
					break;
				default:
					break;
			}
		}

		public void OnError(int ErrorCode)
		{
			// Cannot call OnError immediatly, for it's possible that the caller stops the connection in
			// OnError, which calls the lock again.
			// And it sometime caused deadlock (lock free recursively?).
			List<ErrorCallback> returnflags = new List<ErrorCallback>();
			lock (_contextMap)
			{
				foreach (TransferContext tf in _contextMap.Values)
				{
					if (tf.ErrorCallback != null)
						returnflags.Add(tf.ErrorCallback);
				}
			}
			foreach (ErrorCallback callback in returnflags)
			{
				callback.Invoke(ErrorCode);
			}
		}

		/// <summary>
		/// Lazily creates the shared provider. Construction opens the connection, so the first call
		/// can throw.
		/// </summary>
		internal static FileProviderParse GetInstance()
		{
			if (_instance == null)
			{
				_instance = new FileProviderParse();
			}
			return _instance;
		}

		/// <summary>
		/// Unregisters from AdapterWatcher and runs Close, which reports error code 4 to every
		/// remaining transfer.
		/// </summary>
		~FileProviderParse()
		{
			AdapterWatcher.GetInstance().RemoveAdapterItem(this);
			Close();
		}

		/// <summary>
		/// Order matters here. Callbacks are collected under the map lock and invoked outside it,
		/// then the client is stopped, then every context is stopped and the map is emptied.
		/// Stopping a context closes its file and, for a push, its timer.
		/// </summary>
		private void Close()
		{
			// Like OnError(), cannot call OnError() immediatly.
			// We copy the flags first.
			List<ErrorCallback> returnflags = new List<ErrorCallback>();
			lock (_contextMap)
			{
				foreach (TransferContext tf in _contextMap.Values)
				{
					if (tf.ErrorCallback != null)
					{
						returnflags.Add(tf.ErrorCallback);
					}
				}
			}
			foreach (ErrorCallback callback in returnflags)
			{
				callback.Invoke(4);
			}
			// Stop the current connection itself.
			if (_client != null)
			{
				_client.Stop();
				_client = null;
			}
			// Stop all ongoing transfers.
			lock (_contextMap)
			{
				foreach (TransferContext tx in _contextMap.Values)
				{
					tx.Stop();
				}
				_contextMap.Clear();
			}
		}
		
		/// <summary>
		/// To get a message id, always increment 1 from current message id.
		///
		/// Needs protection from locks.
		/// </summary>
		/// <returns></returns>
		private int GetNextMessageId()
		{
			// Ids increase by one and wrap back to 1 when the counter reaches int.MaxValue - 1.
			// Returned ids therefore stay in 1..int.MaxValue - 2 and are never 0 or negative.
			int ret;
			lock (_lock)
			{
				_currentmessageId++;
				if (_currentmessageId == int.MaxValue - 1)
				{
					_currentmessageId = 1;
				}
				ret = _currentmessageId;
			}
			return ret;
		}

		/// <summary>
		/// Keys the context by its current MsgId; Dictionary.Add throws if that id is already
		/// registered.
		/// </summary>
		private void AddContext(TransferContext context)
		{
			lock (_contextMap)
			{
				_contextMap.Add(context.MsgId, context);
			}
		}

		/// <summary>
		/// Stops the context first, then drops every key that points to it. A push context is
		/// registered under a new id for each chunk, so one context can sit under many ids, and a
		/// lookup by MsgId alone would miss the later ones.
		/// </summary>
		private void RemoveContext(TransferContext context)
		{
			context.Stop();
			lock (_contextMap)
			{
				List<int> toremove = new List<int>();
				foreach (KeyValuePair<int, TransferContext> mapentry in _contextMap)
				{
					if (mapentry.Value == context)
						toremove.Add(mapentry.Key);
				}
				foreach (int id in toremove)
				{
					_contextMap.Remove(id);
				}
			}
		}

		/// <summary>
		/// Tells whether there is a valid PC-sd connection available for the sd smart provider.
		/// </summary>
		/// <returns>true iff there is a valid PC-sd connection for the sd smart provider.</returns>
		private static bool IsSdDeviceValid
		{
			get
			{
				// Every status other than CONNECTED_CONFIRMED_DIFFERENT_SD counts as valid.
				return CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() !=
				    DeviceConnectionStatus.CONNECTED_CONFIRMED_DIFFERENT_SD;
			}
		}


		/// <summary>
		/// Pull a file from device to your PC.
		/// </summary>
		/// <param name="localfile">local filename on the pc</param>
		/// <param name="remotefile">remote filename on the device</param>
		/// <param name="callback">
		///   what to do after the pull ends, as a callback. If succeeds, the file will be put at localfile.
		/// </param>
		/// <param name="progress">what to do with the progress</param>
		/// <returns></returns>
		internal bool PullFile(String localfile, String remotefile, TransFileCallback callback,
			TransFileProgress progress, ErrorCallback errcallback)
		{
			// Returns false without touching the map when the device check fails. Otherwise true
			// means only that the request was queued, and the outcome arrives through the
			// callbacks.
			if (!IsSdDeviceValid)
			{
				return false;
			}
			PullContext transcontext = new PullContext();
			transcontext.MsgId = GetNextMessageId();
			transcontext.LocalFileName = localfile;
			transcontext.TransCallback = callback;
			transcontext.TransProgress = progress;
			transcontext.ErrorCallback = errcallback;
			transcontext.Remotefile = remotefile;
			AddContext(transcontext);
			ThreadPool.QueueUserWorkItem(StartPullFile, transcontext);
			return true;
		}

		private void StartPullFile(Object o)
		{
			PullContext transcontext = (PullContext) o;
			try
			{
				// The first request carries total 0 and current 0 with a one-byte placeholder
				// payload. The device's reply then supplies the total that OnPullFile works with.
				SendTransFile(transcontext.MsgId, TYPE_PULL_FILE, 0, 0,
					transcontext.Remotefile, new byte[1]);
			}
			catch (Exception ex)
			{
				LogEx.ERROR(Configurations.LOG_TAG_PROVIDER, "Error in pullthread.Abort(): " + ex.Message);
				transcontext.TransCallback(transcontext.LocalFileName,
					transcontext.Remotefile,
					FileTransferStatusCode.TRANS_READ_REMOTE_FILE_FAILED);
			}
		}

		/// <summary>
		/// Stops and unregisters every pull context at once, without invoking any of their
		/// callbacks.
		/// </summary>
		public void StopPullFile()
		{
			lock (_contextMap)
			{
				List<int> toremove = new List<int>();
				foreach (KeyValuePair<int, TransferContext> mapentry in _contextMap)
				{
					if (mapentry.Value is PullContext)
					{
						toremove.Add(mapentry.Key);
						mapentry.Value.Stop();
					}
				}
				foreach (int msgid in toremove)
				{
					_contextMap.Remove(msgid);
				}
			}
		}

		/// <summary>
		/// Handles one chunk from the device. The next chunk is requested before this one is
		/// written, so the device can send while the PC writes. The local file is created, or
		/// truncated, on the first chunk and appended to afterwards.
		/// </summary>
		private void OnPullFile(int msgid, int total, int current, String remotefile, byte[] filedatabytes)
		{
			PullContext transcontext;
			lock (_contextMap)
			{
				// Replies for unknown ids or for a push context are ignored. The map lock is
				// released before any file work.
				if (!(_contextMap.ContainsKey(msgid)) ||
				    !((transcontext = _contextMap[msgid] as PullContext) != null))
					return;
			}
			if (transcontext.Cancel)
				return;
			try
			{
				// A non-positive total is read as the device failing to open the remote file.
				if (total <= 0)
				{
					transcontext.TransCallback(transcontext.LocalFileName, remotefile, FileTransferStatusCode.TRANS_OPEN_REMOTE_FILE_FAILED);
					return;
				}

				// if the file is the same size then transfer is done
				if (File.Exists(transcontext.LocalFileName))
				{
					// An existing local file of exactly total bytes is reported as done before
					// anything is written.
					FileInfo localfileinfo = new FileInfo(transcontext.LocalFileName);
					if (localfileinfo.Length == total)
					{
						transcontext.TransCallback(transcontext.LocalFileName, remotefile, FileTransferStatusCode.TRANS_OK);
						return;
					}
				}

				// Example: current 0 with a 524,288-byte chunk and total 2,000,000 gives 524,288,
				// so the next request asks from offset 524,288.
				int nexttransfered = current + filedatabytes.Length;
				// More to transfer? - pull the next
				if (nexttransfered < total)
				{
					if (!IsSdDeviceValid)
					{
						return;
					}
					SendTransFile(transcontext.MsgId, TYPE_PULL_FILE, total, nexttransfered,
					              remotefile, new byte[1]);
				}

				lock (transcontext)
				{
					if (transcontext.Cancel)
						return;
					// Cancel is checked again under the context lock because Stop may have closed
					// the stream since the first check.
					if (transcontext.LocalFileStream == null)
					{
						try
						{
							// If the file cannot be opened, Cancel is set so later chunks are
							// dropped, and the rethrow lands in the IOException handler below.
							transcontext.LocalFileStream = File.Open(transcontext.LocalFileName, FileMode.Create);
						}
						catch (IOException ex)
						{
							LogEx.TRACE(Configurations.LOG_TAG_PROVIDER, "PullFileThread Exception: failed to open local file:" + ex.Message);
							transcontext.Cancel = true;
							throw;
						}
					}
					transcontext.LocalFileStream.Write(filedatabytes, 0, filedatabytes.Length);
				}
				
				// if current transport is finish
				if (nexttransfered >= total)
				{
					// to notify that the whole operation is finish.
					RemoveContext(transcontext);
					// RemoveContext has already closed the file, so the callback sees the complete
					// local file.
					transcontext.TransCallback(transcontext.LocalFileName, remotefile, FileTransferStatusCode.TRANS_OK);
					return;
				}

				// Progress is the share received so far: 524,288 of 2,000,000 bytes gives 26.
				transcontext.TransProgress(transcontext.LocalFileName,
				                           remotefile,
				                           (int) (Convert.ToDouble(nexttransfered) * 100 / Convert.ToDouble(total)));
			}
			catch (IOException ioex)
			{
				// Local I/O failures map to TRANS_WRITE_LOCAL_FILE_FAILED. Any other exception,
				// including a failed send, maps to TRANS_READ_REMOTE_FILE_FAILED.
				transcontext.TransCallback(transcontext.LocalFileName,
				                            remotefile,
				                            FileTransferStatusCode.TRANS_WRITE_LOCAL_FILE_FAILED);
				// log
				LogEx.TRACE(Configurations.LOG_TAG_PROVIDER, "OnPullFile Exception:" + ioex.Message);
				return;
			}
			catch (Exception ex)
			{
				transcontext.TransCallback(transcontext.LocalFileName,
				                            remotefile,
				                            FileTransferStatusCode.TRANS_READ_REMOTE_FILE_FAILED);
				// log
				LogEx.TRACE(Configurations.LOG_TAG_PROVIDER, "OnPullFile Exception:" + ex.Message);
				return;
			}
		}
		
		/// <summary>
		/// Uses the same device check and registration as PullFile, and the work starts on a pool
		/// thread.
		/// </summary>
		internal bool PushFile(String localfile, String remotefile, TransFileCallback callback,
							TransFileProgress progress, ErrorCallback errcallback)
		{
			if (!IsSdDeviceValid)
			{
				return false;
			}
			PushContext transcontext = new PushContext();
			transcontext.MsgId = GetNextMessageId();
			transcontext.LocalFileName = localfile;
			transcontext.TransCallback = callback;
			transcontext.TransProgress = progress;
			transcontext.ErrorCallback = errcallback;
			transcontext.Remotefile = remotefile;
			AddContext(transcontext);
			ThreadPool.QueueUserWorkItem(StartPushFile, transcontext);
			return true;
		}

		/// <summary>
		/// Reads and sends the first chunk at offset 0. Later chunks are sent only in answer to the
		/// device's replies in OnPushFile.
		/// </summary>
		private void StartPushFile(Object o)
		{
			PushContext transcontext = (PushContext) o;
			LogEx.TRACE(Configurations.LOG_TAG_PROVIDER, "StartPushFile : " +transcontext.LocalFileName);
			if (!File.Exists(transcontext.LocalFileName))
			{
				transcontext.TransCallback(transcontext.LocalFileName,
					transcontext.Remotefile,
					FileTransferStatusCode.TRANS_LOCAL_FILE_NOT_FOUND);
				return;
			}

			try
			{
				int totalsize;
				lock (transcontext)
				{
                    // The timer fires every TRANS_TIME_OUT / 3 = 5,000 ms to look for a stalled
                    // transfer.
                    transcontext.StateTimer = new Timer(TimerCheckTimeout, transcontext, TRANS_TIME_OUT / 3, TRANS_TIME_OUT / 3);
					transcontext.LocalFileStream = File.OpenRead(transcontext.LocalFileName);
					// Sizes travel as int in the frame, so the file length is narrowed to int
					// here.
					totalsize = (int)transcontext.LocalFileStream.Length;
					transcontext.Buffer = new byte[Math.Min(totalsize, PUSH_BUF_LENGTH)];
					LogEx.TRACE(Configurations.LOG_TAG_PROVIDER, "LocalFileStream Read : " + 0 + " Length : " + transcontext.Buffer.Length);
					transcontext.LocalFileStream.Read(transcontext.Buffer, 0, transcontext.Buffer.Length);
				}
				// Last-activity time in milliseconds (ticks are 100 ns, so 10,000 per
				// millisecond). TimerCheckTimeout treats 0 as not yet started.
				transcontext.LastTranstime = DateTime.Now.Ticks / 10000;
				LogEx.TRACE(Configurations.LOG_TAG_PROVIDER, "SendTransFile total : " + totalsize + " current : " + 0);
				SendTransFile(transcontext.MsgId, TYPE_PUSH_FILE, totalsize, 0, transcontext.Remotefile, transcontext.Buffer);
			}
			catch (Exception ex)
			{
				// The failure callback is skipped when the transfer was cancelled, and the context
				// is removed either way.
				if (!transcontext.Cancel)
					transcontext.TransCallback(
						transcontext.LocalFileName,
						transcontext.Remotefile,
						FileTransferStatusCode.
							TRANS_WRITE_REMOTE_FILE_FAILED);
				LogEx.TRACE(Configurations.LOG_TAG_PROVIDER, "PushFileThread Exception:" + ex.Message);
				RemoveContext(transcontext);
				return;
			}
		}

		/// <summary>
		/// Works like StopPullFile but for push contexts; Stop also disposes each push timer.
		/// </summary>
		internal void StopPushFile()
		{
			lock (_contextMap)
			{
				List<int> toremove = new List<int>();
				foreach (KeyValuePair<int, TransferContext> mapentry in _contextMap)
				{
					if (mapentry.Value is PushContext)
					{
						toremove.Add(mapentry.Key);
						mapentry.Value.Stop();
					}
				}
				foreach (int msgid in toremove)
				{
					_contextMap.Remove(msgid);
				}
			}
		}

		/// <summary>
		/// current is the number of bytes the device reports holding. Zero or less means failure: 0
		/// means the remote read failed, and a negative value means the rename failed. At or past
		/// total means success, and anything else asks for the chunk starting at current.
		/// </summary>
		private void OnPushFile(int msgid, int total, int current, String remotefile, byte[] filedata)
		{
			PushContext transcontext;
			lock (_contextMap)
			{
				if (!(_contextMap.ContainsKey(msgid)))
				{
					LogEx.WARN(Configurations.LOG_TAG_PROVIDER, "OnPushFile msgId is removed: " + msgid);
					return;
				}
				
				if (!((transcontext = _contextMap[msgid] as PushContext) != null))
				{
					LogEx.WARN(Configurations.LOG_TAG_PROVIDER, "OnPushFile wrong context type! " + msgid);
					return;
				}
			}
			
			if (!IsSdDeviceValid)
			{
				return;
			}
			if (transcontext.Cancel)
				return;
            try
            {
				transcontext.LastTranstime = DateTime.Now.Ticks / 10000;
                if (current <= 0)
                {
					LogEx.TRACE(Configurations.LOG_TAG_PROVIDER, "OnPushFile write file failed : " + current);
					transcontext.TransCallback(
                        transcontext.LocalFileName,
                        transcontext.Remotefile,
                        current == 0
                            ? FileTransferStatusCode.TRANS_READ_REMOTE_FILE_FAILED
                            : FileTransferStatusCode.TRANS_RENAME_FILE_FAILED);
                    RemoveContext(transcontext);
                    return;
                }

				if (current >= total)
				{
					LogEx.TRACE(Configurations.LOG_TAG_PROVIDER, "OnPushFile finish total : " + total + " current : " + current);
					RemoveContext(transcontext);
					transcontext.TransCallback(transcontext.LocalFileName,
							transcontext.Remotefile, FileTransferStatusCode.TRANS_OK);
					return;
				}

				// Each further chunk goes out under a new id that points to the same context. The
				// old ids stay mapped until RemoveContext clears them all.
				msgid = GetNextMessageId();
				lock (_contextMap)
				{
					_contextMap.Add(msgid, transcontext);
				}

				int nread;
				lock (transcontext)
				{
					if (transcontext.Cancel)
						return;
					// Seeks when needed, so the next chunk always starts at the device's offset,
					// even when that is not where the last read ended.
					if (transcontext.LocalFileStream.Position != current)
					// The stream has seekable...
					{
						LogEx.WARN(Configurations.LOG_TAG_PROVIDER, String.Format(
							"reseeking {0} from {1} to {2}", transcontext.LocalFileName,
							transcontext.LocalFileStream.Position, current));
						transcontext.LocalFileStream.Seek(current, SeekOrigin.Begin);
					}
					LogEx.TRACE(Configurations.LOG_TAG_PROVIDER, "OnPushFile Read " );
					nread = transcontext.LocalFileStream.Read(transcontext.Buffer, 0,
						transcontext.Buffer.Length);
					LogEx.TRACE(Configurations.LOG_TAG_PROVIDER, "OnPushFile Read nread : " + nread );
					if (nread > 0)
					{
						LogEx.TRACE(Configurations.LOG_TAG_PROVIDER, "OnPushFile SendTransFile total : " + total + " current :" + current);
						byte[] chunk = transcontext.Buffer;
						// A short final read is copied into an exactly sized array, so the frame's
						// data length matches the bytes read.
						if (nread < chunk.Length)
						{
							chunk = new byte[nread];
							Buffer.BlockCopy(transcontext.Buffer, 0, chunk, 0, nread);
						}
						SendTransFile(msgid, TYPE_PUSH_FILE, total, current,
							transcontext.Remotefile, chunk);
						LogEx.TRACE(Configurations.LOG_TAG_PROVIDER, "OnPushFile SendTransFile finish total : " + total + " current :" + current);
					}
					else
					{
						LogEx.WARN(Configurations.LOG_TAG_PROVIDER, "OnPushFile file read 0 bytes! " + current);
					}
				}

				// Example: with total 1,200,000 and current 524,288, the read takes 524,288 bytes
				// and reports 43. When a read brings current + nread to total, no progress is
				// sent, and the next reply reports success.
				if (current + nread < total)
				{
					int progress = (int) (Convert.ToDouble(current) * 100 / Convert.ToDouble(total));
					transcontext.TransProgress(
						transcontext.LocalFileName,
						transcontext.Remotefile,
						progress );
				}
			}
			catch (Exception)
			{
				// Any exception, including a lost connection from SendTransFile, ends the push as
				// TRANS_WRITE_REMOTE_FILE_FAILED.
				transcontext.TransCallback(
					transcontext.LocalFileName,
					transcontext.Remotefile,
					FileTransferStatusCode.TRANS_WRITE_REMOTE_FILE_FAILED );
				RemoveContext(transcontext);
			}
		}

		// this needs to catch no exceptions...
		private static void TimerCheckTimeout(object stateInfo)
		{
			// Runs on a timer thread. After more than 15,000 ms without a reply, it reports
			// TRANS_TIME_OUT and disposes the timer so no further checks are scheduled. OnPushFile
			// refreshes LastTranstime on each reply.
			PushContext transcontext = (PushContext) stateInfo;
			long lastTranstime = transcontext.LastTranstime;
			if (0 != lastTranstime)
			{
				if (DateTime.Now.Ticks/10000 - lastTranstime > TRANS_TIME_OUT)
				{
					LogEx.ERROR(Configurations.LOG_TAG_PROVIDER, "translate time out " + transcontext.LocalFileName);
					transcontext.TransCallback(transcontext.LocalFileName,
							transcontext.Remotefile, FileTransferStatusCode.TRANS_TIME_OUT);
					if (transcontext.StateTimer != null)
					{
						transcontext.StateTimer.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Builds one frame in the layout OnData parses and sends it. A ConnectionException passes
		/// through as is, while other failures are logged and wrapped. Returns 1 on success.
		/// </summary>
		private int SendTransFile(int id, int type, int total, int current, String remotefile, byte[] filedata)
		{
			try
			{
				byte[] data;
				using (MemoryStream ms = new MemoryStream())
				{
					WriteBuffer(ms, TypeConvert.Int2Bytes(id));
					WriteBuffer(ms, TypeConvert.Int2Bytes(type));
					WriteBuffer(ms, TypeConvert.Int2Bytes(total));
					WriteBuffer(ms, TypeConvert.Int2Bytes(current));
					byte[] filenamebytes = Encoding.UTF8.GetBytes(remotefile);
					WriteBuffer(ms, TypeConvert.Int2Bytes(filenamebytes.Length));
					WriteBuffer(ms, filenamebytes);
					WriteBuffer(ms, TypeConvert.Int2Bytes(filedata.Length));
					WriteBuffer(ms, filedata);
					data = ms.ToArray();
				}
				
				return SendData(data);
			}
			catch (ConnectionException)
			{
				throw;
			}
			catch (Exception ex)
			{
				LogEx.TRACE(Configurations.LOG_TAG_PROVIDER, ex.Message + "SendTransFile stack:" + ex.StackTrace);
				throw new Exception(ex.Message,ex);
			}
		}

		private static void WriteBuffer(System.IO.Stream ms, byte[] data)
		{
			ms.Write(data, 0, data.Length);
		}

		/// <summary>
		/// Passes this provider, an ITCPReceiver, to ConnectionMgr. A null connection is treated as
		/// a failure, and a partly created client is stopped before rethrowing.
		/// </summary>
		private void CreateConnection()
		{
			try
			{
				_client = ConnectionMgr.GetInstance().GetConnection(this);
				if (_client == null)
				{
					throw new Exception("JSONProviderParse Connection Fail!");
				}
			}
			catch (ConnectionException)
			{
				if (_client != null)
					_client.Stop();
				throw;
			}
			catch (Exception ex)
			{
				if (_client != null)
					_client.Stop();
				throw new Exception(ex.Message+"Stack: "+ex.StackTrace);
			}
		}

		/// <summary>
		/// A false result from Send becomes a ConnectionException, which SendTransFile lets through
		/// unwrapped.
		/// </summary>
		private int SendData(byte[] data)
		{
			bool status = _client.Send(data);
			if (!status)
			{
				throw new ConnectionException("Lost of Connection");
			}
			return 1;
		}


		/// <summary>
		/// Replaces _client with a new connection; transfers already in the map stay registered.
		/// </summary>
		public override void ReconnectNetwork()
		{
			CreateConnection();
		}


		public override void StopNetworkConnection()
		{
			Close();
		}

		public override void Refresh()
		{
			
		}
	}
}
