/*
 * Handles WM_GETMINMAXINFO by reading the MINMAXINFO at lParam, setting the maximized position and
 * size from the working area of the window's screen, and writing it back.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// WM_GETMINMAXINFO for the borderless main window: maximized, it fills the working area of
    /// its screen (the task bar stays visible) instead of the whole screen.
    /// </summary>
    internal static class SetWindowMinMax
    {
        /// <summary>
        /// Sequential layout keeps the field order of the native structure, so PtrToStructure and
        /// StructureToPtr map each field correctly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MINMAXINFO
        {
            public POINT ptReserved;
            public POINT ptMaxSize;
            public POINT ptMaxPosition;
            public POINT ptMinTrackSize;
            public POINT ptMaxTrackSize;
        }

        public static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {
            // With no structure to read, the message is left unchanged.
            if (lParam == IntPtr.Zero)
            {
                return;
            }
            MINMAXINFO mmi = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));
            Screen screen = Screen.FromHandle(hwnd);
            Rectangle work = screen.WorkingArea;
            Rectangle bounds = screen.Bounds;
            // Position is relative to the screen's own bounds; for example, a 40-pixel task bar at
            // the top gives y = 40.
            mmi.ptMaxPosition.x = work.Left - bounds.Left;
            mmi.ptMaxPosition.y = work.Top - bounds.Top;
            mmi.ptMaxSize.x = work.Width;
            mmi.ptMaxSize.y = work.Height;
            Marshal.StructureToPtr(mmi, lParam, true);
        }
    }
}
