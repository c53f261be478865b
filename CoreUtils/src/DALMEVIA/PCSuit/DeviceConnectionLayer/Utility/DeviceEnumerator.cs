/*
 * Lists device enumerator kinds; NONE is first, so it takes the default value zero.
 */
using System;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Utility
{
    #region Object Data

    public enum DeviceEnumerator
    {
        NONE,
        USB,
        WPD,
        USBSTOR
    }

    #endregion Object Data
}
