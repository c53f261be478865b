/*
 * Download lifecycle states. PAUSING and STOPING are the transitional states before PAUSED and
 * STOPPED, and FINISHED and ERROR mark the end of a download.
 */
using System.IO.Compression;
using DALMEVIA.PCSuit.DeviceConnectionLayer.CPTable;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Connection;
using DALMEVIA.PCSuit.DeviceConnectionLayer.DTable;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Download
{
    public enum DownloadState
    {
        READY = 0,
        STARTING = 1,
        DOWNLOADING = 2,
        PAUSING = 3,
        PAUSED = 4,
        STOPING = 5,
        STOPPED = 6,
        FINISHED = 7,
        ERROR = 8
    }
}
