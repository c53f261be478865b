using System;
using System.Net.Sockets;

namespace DALMEVIA.PCSuit
{
  /// <summary>
  /// Carries upload progress by value; as a struct, changes made by a handler to its copy are not
  /// seen by the sender.
  /// </summary>
  public struct UploadEventArgs
  {
    /// <summary> 已经上传的数据 </summary>
    private long _BytesSent;
    /// <summary> 进度 </summary>
    private double _SendProgress;
    /// <summary> 速度 </summary>
    private double _SendSpeed;
    /// <summary> 总共的数据块 </summary>
    private long _TotalBytes;

    /// <summary> 已经上传的数据 </summary>
    public long BytesSent
    {
      get { return _BytesSent; }
      set { _BytesSent = value; }
    }

    /// <summary> 进度 </summary>
    public double SendProgress
    {
      get { return _SendProgress; }
      set { _SendProgress = value; }
    }

    /// <summary> 速度 </summary>
    public double SendSpeed
    {
      get { return _SendSpeed; }
      set { _SendSpeed = value; }
    }

    /// <summary> 总共的数据块 </summary>
    public long TotalBytes
    {
      get { return _TotalBytes; }
      set { _TotalBytes = value; }
    }
  }

  /// <summary>
  /// Carries download progress; the struct is copied by value, but ReceivedBuffer still shares the
  /// same array with the sender.
  /// </summary>
  public struct DownloadEventArgs
  {
    /// <summary> 已经接受的字节数 </summary>
    private long _BytesReceived;
    /// <summary> 接受到的数据块 </summary>
    private Byte[] _ReceivedBuffer;
    /// <summary> 进度 </summary>
    private double _ReceiveProgress;
    /// <summary> 速度 </summary>
    private double _ReceiveSpeed;
    /// <summary> 总共的数据块 </summary>
    private long _totalBytes;

    /// <summary> 已经接受的字节数 </summary>
    public long BytesReceived
    {
      get { return _BytesReceived; }
      set { _BytesReceived = value; }
    }

    /// <summary> 接受到的数据块 </summary>
    public Byte[] ReceivedBuffer
    {
      get { return _ReceivedBuffer; }
      set { _ReceivedBuffer = value; }
    }

    /// <summary> 进度 </summary>
    public double ReceiveProgress
    {
      get { return _ReceiveProgress; }
      set { _ReceiveProgress = value; }
    }

    /// <summary> 速度 </summary>
    public double ReceiveSpeed
    {
      get { return _ReceiveSpeed; }
      set { _ReceiveSpeed = value; }
    }

    /// <summary> 总共的数据块 </summary>
    public long totalBytes
    {
      // Lower-case name differs from TotalBytes in UploadEventArgs; code that reads both must use
      // each spelling.
      get { return _totalBytes; }
      set { _totalBytes = value; }
    }
  }
}
