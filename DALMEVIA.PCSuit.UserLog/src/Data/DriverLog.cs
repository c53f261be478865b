/*
 * Records a driver entry for the device instance named by deviceInstanceId.
 */
using System;

namespace DALMEVIA.PCSuit.UserLog.Data
{
    public class DriverLog : UserLogBase
    {
        public String deviceInstanceId;

        public override string GetClassName()
        {
            return LogConstant.Data.DRIVER;
        }
    }
}
