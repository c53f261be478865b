/*
 * Enumerates connection pair table versions; V1 and V2 are explicitly 1 and 2, so zero matches
 * neither.
 */
using System;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.CPTable
{
    #region Object Data
    public enum ConnectionPairTableVersion
    {
        V1 = 1,
        V2 = 2,
    }
    #endregion Object Data
}
