/*
 * Windows API bindings for media playback: shortening file paths, sending MCI command strings, and
 * reading or setting the wave-out volume.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace DALMEVIA.PCSuit.Adapter.Music
{
    class ApiClass
    {
             
        /// <summary>
        /// Returns the length written to shortFile, or the buffer size needed when cchBuffer is too
        /// small; zero means the call failed.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetShortPathName", CharSet = CharSet.Auto)]
        public static extern int GetShortPathName(StringBuilder lpszLongPath,
                  StringBuilder shortFile, int cchBuffer);

        [DllImport("winmm.dll", EntryPoint = "mciSendString", CharSet = CharSet.Auto)]
        public static extern int MciSendString(StringBuilder lpstrCommand,
                                               StringBuilder lpstrReturnString,
                                               int uReturnLength, int hwndCallback);


        /// <summary>
        /// The volume value packs the left channel in the low 16 bits and the right channel in the
        /// high 16 bits.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "waveOutGetVolume", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int WaveOutGetVolume(IntPtr hwo, out uint dwVolume);
        [DllImport("winmm.dll", EntryPoint = "waveOutSetVolume", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int WaveOutSetVolume(IntPtr hwo, uint dwVolume);

    }
}
