/*
 * Names the device table version; V1 is explicitly 1, so the default zero is unnamed.
 */
using System;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.DTable
{
    #region Object Data
    public enum DeviceTableVersion
    {
        V1 = 1
    }
    #endregion Object Data
}
