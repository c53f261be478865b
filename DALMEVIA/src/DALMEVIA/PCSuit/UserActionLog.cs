/*
 * Collects two kinds of usage records in one shared instance: action entries (LogDataItem) and
 * data items (DataContentItem). It uploads each kind as an AES-encrypted JSON file to its own
 * server address. Callers fill the common header once through StartLog and the setters, then add
 * records. Having more than OPERATIONCOUNT buffered records starts background upload threads, and
 * for action entries so does a last-send date at least three days old. Both upload threads write
 * <guid>.log in the external app-data folder, take the static mFileLock in turn and try up to
 * TRYTIMES times. Unsent action entries can be flushed unencrypted to UserLog.log, which Start
 * reads back, deletes and sends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.IO;
using Newtonsoft.Json;
using System.Diagnostics;
using CoreUtils.Common;
using System.Net;
using System.Collections;
using Newtonsoft.Json.Linq;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.Properties;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace DALMEVIA.PCSuit
{
  /// <summary>
  /// class for recording the userAction and send the info to server
  /// </summary>
  public class UserActionLog 
  {
    /// <summary>
    /// The values are compared with the status the upload returns; -1 is also what SendLogToServer
    /// gives back when the upload throws.
    /// </summary>
    private enum UploadStatus
    {
      Success = 200,
      Bad_Encry = 400,
      Apache_Unable = 502,
      Services_Unable = 503,
      Error_Unknowed = -1
    }

    /// <summary>
    /// Kinds of log entry (user action, performance, transfer, object data); DEFALT when the
    /// caller does not say.
    /// </summary>
    public class LogType
    {
      public enum ActionLogType
      {
        DEFALT,
        UserAction,
        Performance,
        TRANSFER,
        Object
      }
    }

    /// <summary>
    /// 1048576 bytes (1024 × 1024) is the size of the array ReadLogPair first allocates.
    /// </summary>
    const Int32 BUFFERMAXSIZE = 1048576;
    /// <summary>
    /// Uploads start when a buffer holds more than this many records, so the 51st record starts
    /// one.
    /// </summary>
    const Int32 OPERATIONCOUNT = 50;
    /// <summary>
    /// Each upload makes at most this many attempts, with a one-second pause after each failed one
    /// that is not a 400.
    /// </summary>
    const Int32 TRYTIMES = 3;

    /// <summary>
    /// Computed once per process; the file keeps action entries as plain JSON between runs.
    /// </summary>
    private static readonly string LogFilePath = Config.GetExternalAppDataPath() + "UserLog.log";

    /// <summary>
    /// Static and shared by Trig and SendDataToServerThread, since both write and upload the same
    /// &lt;guid&gt;.log path.
    /// </summary>
    private static readonly object mFileLock = new object();

    /// <summary>
    /// 0 or 1. It is 1 while a Trig thread is between claiming its turn and holding mFileLock.
    /// </summary>
    private static int mTrigWaiting;
    
    /// <summary>
    /// a flag
    /// </summary>
    private Boolean mIsExited = false;
    /// <summary>
    /// an instance of class
    /// </summary>
    private static UserActionLog mUserActionLog;
    /// <summary>
    /// class used to gather the userAction Log
    /// </summary>
    private LogStruct mLogAction = null;
    /// <summary>
    /// class used to gather the data Log
    /// </summary>
    private LogDataStruct mLogData = null;
    /// <summary>
    /// UserActionLog Constructor
    /// </summary>
    private UserActionLog()
    {
      try
      {
        /*零散的写,所以不用加载旧的文档*/
        mLogAction = new LogStruct();
        // mLogData.logPair is created here, and SendDataToServer and SendDataToServerThread use it
        // without a null check.
        mLogData = new LogDataStruct();
        mLogData.logPair = new List<DataContentItem>();
      }
      catch (Exception exp)
      {
        LogEx.ERROR("[General]", "Exception found in UserActionLog.cs while loading old log. Message: " + exp.Message + "; Stack: " + exp.StackTrace);
      }
    }

    /// <summary>
    /// Writes the buffered action entries to UserLog.log when the object is finalized, so that
    /// Start can send them on a later run.
    /// </summary>
    ~UserActionLog() 
    {
      ForceFlushBufferToFile();
    }

    /// <summary>
    /// Makes AddLog and SendDataToServer refuse new records until Start clears the flag; records
    /// already buffered stay in memory.
    /// </summary>
    public void Exit()
    {
      mIsExited = true;
    }

    /// <summary>
    /// Fills the header every uploaded log carries: GUID, source, PC OS and bits, screen,
    /// client version and the PC's addresses.
    /// </summary>
    public void StartLog()
    {
      try
      {
        // A GUID is created if none is stored, because the GUID tags every upload and names its
        // file.
        if (string.IsNullOrEmpty(Config.GetGUIDValue()))
        {
          Config.InitGUID();
        }
        SetGUID(Config.GetGUIDValue());
        string source = Config.GetFirstSource();
        // The first source is stored once: if none is recorded, the last source becomes the first,
        // and later runs report it unchanged.
        if (string.IsNullOrEmpty(source))
        {
          source = Config.GetLastSource();
          Config.SetFirstSource(source);
        }
        SetSource(source);
        SetPCOS(Environment.OSVersion.VersionString);
        SetPCOSBits(Environment.Is64BitOperatingSystem ? "64" : "32");
        // For example "1920*1080".
        SetPCScreenResolution(SystemInformation.PrimaryMonitorSize.Width + "*" + SystemInformation.PrimaryMonitorSize.Height);
        SetClientVersion(Application.ProductVersion);
        // ip starts as null, and concatenating null with a string gives that string. Each address
        // is followed by ";", so two addresses give "A;B;". With no addresses ip stays null.
        string ip = null;
        foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
        {
          ip = ip + address + ";";
        }
        SetIP(ip);
      }
      catch (Exception exp)
      {
        LogEx.ERROR("[General]", "Exception from UserActionLog.cs: " + exp.Message);
      }
    }

    /// <summary>
    /// Takes up the log kept on disk by the last run and sends it.
    /// </summary>
    public void Start()
    {
      try
      {
        // Clears the flag set by Exit so that records are accepted again.
        mIsExited = false;
        LogStruct oldLog = null;
        // ReadLogPair deletes UserLog.log after reading it, so these entries now live only in
        // memory.
        ReadLogPair(ref oldLog);
        if (oldLog != null && oldLog.logPair != null && oldLog.logPair.Count > 0)
        {
          mLogAction.logPair = mLogAction.logPair ?? new List<LogDataItem>();
          // Earlier-run entries go before any added this run, keeping their order in the upload.
          mLogAction.logPair.InsertRange(0, oldLog.logPair);
          // Sends at once, without the three-day rule. This also starts the data-item upload
          // thread.
          ForceSendLogtoServer();
        }
      }
      catch (Exception exp)
      {
        LogEx.ERROR("[General]", "Exception from UserActionLog.cs: " + exp.Message);
      }
    }

    /// <summary>
    /// Once the main window is up: sends what was collected when the last send is three days old.
    /// </summary>
    public static void NotifyHelper()
    {
      UserActionLog log = GetInstance();
      DateTime lastTime = DateTime.MinValue;
      // If parsing fails, lastTime stays DateTime.MinValue, so any buffered entry is sent. For
      // example, a send on the 10th makes the 13th the first day that qualifies.
      DateTime.TryParse(UserSettings.GetKeyValue(UserSettings.Type.Log_LastSentDate), out lastTime);
      if (log.mLogAction != null && log.mLogAction.logPair != null && log.mLogAction.logPair.Count > 0
          && DateTime.Now.Date >= lastTime.Date.AddDays(3))
      {
        log.ForceSendLogtoServer();
      }
    }

    /// <summary>
    /// Appends the in-memory entries after any already in UserLog.log and rewrites that file,
    /// leaving the in-memory list empty. Without the merge, FileMode.Create in FlushBufferToFile
    /// would overwrite the older entries.
    /// </summary>
    public void ForceFlushBufferToFile()
    {
      try
      {
        LogStruct oldLogData = null;
        ReadLogPair(ref oldLogData);
        if (oldLogData!=null)
        {
          // The stored JSON may deserialize with a null list.
          if(oldLogData.logPair==null)
          {
            oldLogData.logPair = new List<LogDataItem>();
          }
          if (mLogAction!=null && mLogAction.logPair!=null)
          {
            foreach (LogDataItem item in mLogAction.logPair)
            {
              oldLogData.logPair.Add(item);
            }
          }
          mLogAction = oldLogData;
        }
        // needEncry false keeps the file plain JSON, which is the form ReadLogPair parses.
        FlushBufferToFile(LogFilePath,false);
      }
      catch (Exception exp)
      {
        LogEx.ERROR("[General]", exp.Message + exp.StackTrace);
      }
    }

    /// <summary>
    /// Creates the shared instance on the first call and returns that same object afterwards.
    /// </summary>
    public static UserActionLog GetInstance()
    {
      if (mUserActionLog == null)
      {
        mUserActionLog = new UserActionLog();
      }
      return mUserActionLog;
    }

    /// <summary>
    /// function used to add information to the Log
    /// </summary>
    /// <param name="information"></param>
    public Boolean AddLog(LogDataItem information)
    {
      try
      {
        // After Exit the entry is dropped and false is returned.
        if (mIsExited)
        {
          return false;
        }
        // A null entry adds nothing but still returns true.
        if (information != null)
        {
          if (mLogAction == null)
          {
            mLogAction = new LogStruct();
          }
          if (mLogAction.logPair == null)
          {
            mLogAction.logPair = new List<LogDataItem>();
          }
          mLogAction.logPair.Add(information);

          //forceTriger
          DateTime lastTime = DateTime.MinValue;
          DateTime.TryParse(UserSettings.GetKeyValue(UserSettings.Type.Log_LastSentDate), out lastTime);
          // Only the date part counts. A send at any time on the 1st makes a send due from the
          // 4th.
          lastTime = lastTime.Date;

          if (mLogAction != null && mLogAction.logPair != null)
          {
            // Either condition suffices: 51 buffered entries trigger at once, and so does any
            // entry on a day three days after the last send.
            if (mLogAction.logPair.Count > OPERATIONCOUNT || DateTime.Now.Date >= lastTime.AddDays(3))
            {
              ForceSendLogtoServer();
            }
          }
        }
        return true;
      }
      catch (Exception exp)
      {
        // Any exception, including one from the threads' start, makes the method return false.
        LogEx.ERROR("[General]", "Exception from UserActionLog.cs: " + exp.Message + "; Trace: " + exp.StackTrace);
        return false;
      }
    }

    /// <summary>
    /// Adds the entry; sendNow uploads the collected log at once (connection results), otherwise
    /// it waits for the usual trigger.
    /// </summary>
    public Boolean AddLog(LogDataItem information, Boolean sendNow)
    {
      // If AddLog already triggered a send, this starts a second one. Trig's flag and mFileLock
      // then run the sends one at a time.
      Boolean added = AddLog(information);
      if (added && sendNow)
      {
        ForceSendLogtoServer();
      }
      return added;
    }

    /// <summary>
    /// The same; the kind of entry is carried by the entry's own type name.
    /// </summary>
    public Boolean AddLog(LogDataItem information, Boolean sendNow, LogType.ActionLogType logType)
    {
      return AddLog(information, sendNow);
    }

    /// <summary>
    /// Returns the live buffer object itself. Its logPair list is replaced after each flush.
    /// </summary>
    public LogStruct LogActionStruct { get { return mLogAction; } }
    
    /// <summary>
    /// Leaves logData unchanged when the file is missing or empty; otherwise it sets logData to the
    /// deserialized JSON. An existing file is deleted afterwards either way.
    /// </summary>
    private void ReadLogPair(ref LogStruct logData)
    {
      if (File.Exists(LogFilePath))
      {
        Byte[] byteLogData = new Byte[BUFFERMAXSIZE];
        using (var fileStream = new FileStream(LogFilePath, FileMode.Open))
        {
          using (var binaryReader = new BinaryReader(fileStream,UTF8Encoding.UTF8))
          {
            byteLogData = binaryReader.ReadBytes((Int32)fileStream.Length);
            Int32 count = byteLogData.Length;
            if (count > 0)
            {
              string logContent = UTF8Encoding.UTF8.GetString(byteLogData, 0, count);
              logData = Newtonsoft.Json.JsonConvert.DeserializeObject<LogStruct>(logContent);
            }
          }
        }
        File.Delete(LogFilePath);
      }
    }
    
    /// <summary>
    /// Starts two background threads, one for the action log (Trig) and one for the data items.
    /// They take mFileLock in turn, and as background threads they do not keep the process alive.
    /// </summary>
    public void ForceSendLogtoServer()
    {
      Thread mThread = new Thread(new ThreadStart(Trig));
      mThread.IsBackground = true;
      mThread.Start();

      mThread = new Thread(new ThreadStart(SendDataToServerThread));
      mThread.IsBackground = true;
      mThread.Start();
    }

    /// <summary>
    /// Both structs get the same guid, which also names the upload file. That shared path is why
    /// the two upload threads share mFileLock.
    /// </summary>
    public void SetGUID(string guid)
    {
      mLogAction.guid = guid;
      mLogData.guid = guid;
    }

    /// <summary>
    /// Fills the phone fields of both structs from the device info; StartLog does not set these.
    /// </summary>
    public void SetPhoneOS(DeviceSystemInfo deviceSys)
    {
      mLogAction.phoneOS = deviceSys.osVersion;
      mLogAction.phoneType = deviceSys.modal;
      mLogAction.phoneBrand = deviceSys.brand;
      mLogData.phoneOS = deviceSys.osVersion;
      mLogData.phoneType = deviceSys.modal;
      mLogData.phoneBrand = deviceSys.brand;
    }

    public void SetPCOS(string pcOS)
    {
      mLogAction.pcOS = pcOS;
      mLogData.pcOS = pcOS;
    }
    
    public void SetPCOSBits(string pcOSBits)
    {
      mLogAction.pcOSBits = pcOSBits;
      mLogData.pcOSBits = pcOSBits;
    }

    public void SetClientVersion(string clientVersion)
    {
      mLogAction.clientVersion = clientVersion;
      mLogData.clientVersion = clientVersion;
    }

    public void SetSource(string source)
    {
      mLogAction.source = source;
      mLogData.source = source;
    }

    public void SetPCScreenResolution(string pcScreenResolution)
    {
      mLogAction.pcScreen = pcScreenResolution;
      mLogData.pcScreen = pcScreenResolution;
    }

    public void SetIP(string ipAddress)
    {
      mLogAction.ipAddress = ipAddress;
      mLogData.ipAddress = ipAddress;
    }

    /// <summary>
    /// FileMode.Create truncates any existing file at path, so the file holds only this
    /// serialization, encrypted first when needEncry is set. Afterwards logPair is a fresh empty
    /// list, so those entries exist only in the file. If mLogAction is null, the file is left
    /// empty.
    /// </summary>
    private void FlushBufferToFile(string path, Boolean needEncry)
    {
      using (FileStream saveTo = new FileStream(path, FileMode.Create))
      {
        using (BinaryWriter writer = new BinaryWriter(saveTo,UTF8Encoding.UTF8))
        {
          if (mLogAction != null)
          {
            string s = JsonConvert.SerializeObject(mLogAction);
            Byte[] dataa = UTF8Encoding.UTF8.GetBytes(s);
            if (needEncry)
            {
              AESEncrypt(ref dataa);
            }
            writer.Write(dataa, 0, dataa.Length);
            mLogAction.logPair.Clear();
            mLogAction.logPair = null;
            mLogAction.logPair = new List<LogDataItem>();
          }
        }
      }
    }

    /// <summary>
    /// Replaces data with its CBC ciphertext. With the default PKCS7 padding and 16-byte blocks,
    /// the length rounds up to the next multiple of 16, adding a full block when already aligned:
    /// 20 bytes become 32, and 32 become 48.
    /// </summary>
    private void AESEncrypt(ref byte[] data)
    {
      try
      {
        byte[] key = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER!");
        byte[] IV = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        SymmetricAlgorithm sa = Rijndael.Create();
        sa.Mode = CipherMode.CBC;
        sa.BlockSize = 128;
        sa.Key = key;
        sa.IV = IV;
        using (MemoryStream ms = new MemoryStream())
        {
          using (CryptoStream cs = new CryptoStream(ms, sa.CreateEncryptor(), CryptoStreamMode.Write))
          {
            cs.Write(data, 0, data.Length);
            cs.FlushFinalBlock();
            data = ms.ToArray();
          }
        }
      }
      catch (Exception ex)
      {
        GlobalException.GetInstance().Handle(ex);
      }
    }

    /// <summary>
    /// Writes the action buffer encrypted to &lt;guid&gt;.log under mFileLock, then uploads it to
    /// LogUploadAddress.
    /// </summary>
    private void Trig()
    {
      // One send runs and at most one waits for it: a send started while another waits is left to
      // that one, which takes every entry buffered until it runs, and has nothing to send when
      // the send it waited for took them all.
      if (Interlocked.CompareExchange(ref mTrigWaiting, 1, 0) != 0)
      {
        return;
      }
      // TryEnter fails only while another upload holds the lock. In that case this thread blocks
      // and remembers that it waited.
      bool waited = !Monitor.TryEnter(mFileLock);
      if (waited)
      {
        Monitor.Enter(mFileLock);
      }
      // Cleared once the lock is held, so the next caller may queue behind this one.
      Interlocked.Exchange(ref mTrigWaiting, 0);
      try
      {
        if (waited && mLogAction.logPair.Count == 0)
        {
          return;
        }
        // The same path SendDataToServerThread builds from mLogData.guid, since SetGUID gives both
        // the same value.
        string path = Config.GetExternalAppDataPath() + mLogAction.guid + ".log";
        FlushBufferToFile(path, true);
        for (int i = 0; i < TRYTIMES; i++)
        {
          int status = SendLogToServer(path);
          LogEx.TRACE("[General]", "Return status after sent userAction Log to server: " + status);
          if (status.Equals((int)UploadStatus.Success))
          {
            // Only a 200 removes the file.
            File.Delete(path);
            break;
          }
          else if (status.Equals((int)UploadStatus.Bad_Encry))
          {
            // A 400 ends the attempts at once and leaves the file on disk.
            break;
          }
          else if (status.Equals((int)UploadStatus.Apache_Unable) || status.Equals((int)UploadStatus.Services_Unable) || status.Equals((int)UploadStatus.Error_Unknowed))
          {
            // This branch and the final else act alike: 502, 503, -1 or any other status waits one
            // second and tries again. After the third failure the file stays on disk.
            Thread.Sleep(1000);
          }
          else 
          {
            Thread.Sleep(1000);
          }
        }

      }
      catch (Exception exp)
      {
        LogEx.ERROR("[General]", "Exception from UserActionLog.cs: " + exp.Message + "; Trace: " + exp.StackTrace);
      }
      finally
      {
        // Lets a waiting Trig or SendDataToServerThread go on. After this, the last-sent date is
        // stored whatever the upload status, unless the early return above ended the method.
        Monitor.Exit(mFileLock);
      }

      //标记最后发送时间
      UserSettings.SetKeyValue(UserSettings.Type.Log_LastSentDate, DateTime.Now.Date.ToString());
    }
    
    /// <summary>
    /// Any exception from the upload becomes -1, which Trig retries like 502 and 503.
    /// </summary>
    private Int32 SendLogToServer(string filePath)
    {
      try
      {
        int status = CoreUtils.Network.Protocols.HttpService.UploadFileEx(filePath, Properties.Resources.LogUploadAddress);
        return status;
      }
      catch (Exception)
      {
        return -1;
      }
    }

    public void SendDataToServer(DataContentItem content)
    {
      // After Exit, and for null content, nothing is added.
      if (mIsExited || content == null)
      {
        return;
      }

      bool sendNeeded = false;
      // The add and the count check are done together under the list's lock.
      lock (mLogData)
      {
        mLogData.logPair.Add(content);
        // For example, the 51st buffered item makes the count 51, which is above 50.
        if (mLogData.logPair.Count > OPERATIONCOUNT)
        {
          sendNeeded = true;
        }
      }

      if (sendNeeded)
      {
        // Started outside the lock, so the caller never waits on mFileLock or the upload.
        new Thread(new ThreadStart(SendDataToServerThread)) { IsBackground = true }.Start();
      }
    }

    private void SendDataToServerThread()
    {
      // Blocks until any Trig upload is done, since both write the same path.
      Monitor.Enter(mFileLock);
      try
      {
        string path = Config.GetExternalAppDataPath() + mLogData.guid + ".log";
        if (mLogData != null && mLogData.logPair.Count > 0)
        {
          using (var fileStream = new FileStream(path, FileMode.Create))
          {
            using (var binaryWriter = new BinaryWriter(fileStream, UTF8Encoding.UTF8))
            {
              // The list is cleared right after serializing, so these items then exist only in the
              // file about to be written.
              byte[] dataa = UTF8Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(mLogData));
              lock (mLogData)
              {
                mLogData.logPair.Clear();
              }
              // Encrypted before writing, as in Trig.
              AESEncrypt(ref dataa);
              binaryWriter.Write(dataa, 0, dataa.Length);
            }
          }

          //上传

          for (int i = 0; i < TRYTIMES; i++)
          {
            // Unlike SendLogToServer, an exception thrown here ends the attempts and goes to the
            // WARN catch.
            int status = CoreUtils.Network.Protocols.HttpService.UploadFileEx(path, Properties.Resources.DataUploadAddress);
            CoreUtils.Common.LogEx.TRACE("[General]", "Return status after sent userAction Log to server: " + status);
            if (status.Equals((int)UploadStatus.Success))
            {
              File.Delete(path);
              break;
            }
            else if (status.Equals((int)UploadStatus.Bad_Encry))
            {
              break;
            }
            else if (status.Equals((int)UploadStatus.Apache_Unable) || status.Equals((int)UploadStatus.Services_Unable) || status.Equals((int)UploadStatus.Error_Unknowed))
            {
              Thread.Sleep(1000);
            }
            else
            {
              Thread.Sleep(1000);
            }
          }
        }
      }
      catch (Exception exp)
      {
        // Failures are only logged as warnings; the items cleared above are not put back.
        CoreUtils.Common.LogEx.WARN("[General]", exp.Message + exp.StackTrace);
      }
      finally
      {
        Monitor.Exit(mFileLock);
      }
    }


  }
}
