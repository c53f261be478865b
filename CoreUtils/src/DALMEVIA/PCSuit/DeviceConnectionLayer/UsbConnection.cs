/*
 * Holds the settings for one USB connection: an id, a debug flag, a list of connection modes and
 * the selected mode. New modes go through AddMode, which skips a mode already in the list. It
 * makes an added mode the selection when that mode is flagged as selected, so the last flagged
 * mode wins.
 */
using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    public class UsbConnection
    {
        private string mId;
        private List<UsbConnectionMode> mModes;
        private UsbConnectionMode mSelectedMode;

        private bool mDebug;
         

        #region Properties

        /// <summary>
        /// Builds a fresh instance with the parameterless defaults on every read, so changes to one
        /// result never show up in the next.
        /// </summary>
        public static UsbConnection Default
        {
            get
            {
                return new UsbConnection();
            }
        }
        
        public bool Debug
        {
            get { return mDebug; }
            set { mDebug = value; }
        }

        public List<UsbConnectionMode> Modes
        {
            get { return mModes; }
            set { mModes = value; }
        }

        public UsbConnectionMode SelectedMode
        {
            get { return mSelectedMode; }
            set { mSelectedMode = value; }
        }

        public string Id
        {
            get { return mId; }
            set { mId = value; }
        }

        #endregion  

        #region Constructors

        public UsbConnection()
        {
            mId = "google";
            mDebug = true;
            Modes = new List<UsbConnectionMode>();
            SelectedMode = null;
        }

        /// <summary>
        /// Keeps the caller's list object itself, so later AddMode calls change that list; a null
        /// list makes AddMode throw.
        /// </summary>
        public UsbConnection(string id,
                             bool debug,
                             List<UsbConnectionMode> modes,
                             UsbConnectionMode selectedMode)
        {
            mId = id;
            mDebug = debug;
            mModes = modes;
            mSelectedMode = selectedMode;
        }

        #endregion
        
        /// <summary>
        /// Add UsbConnection Mode.
        /// </summary>
        /// <param name="mode">mode to add</param>
        public void AddMode(UsbConnectionMode mode)
        {
            // Duplicates are detected with the list's Contains, which relies on the mode type's
            // equality.
            if (!mModes.Contains(mode))
            {
                mModes.Add(mode);
                if (mode.Selected)
                {
                    SelectedMode = mode;
                }  
            }
        }
    }
}
