namespace CoreUtils.DeviceMgr.Model
{
    using System.Runtime.CompilerServices;
    
    /// <summary>
    /// Every field starts as an empty string, not null.
    /// </summary>
    public class DriverInfo
    {
        public string driverDesc;

        public string driverVersion;

        public string driverDate;

        public string infPath;

        public string infSection;

        public string matchingDeviceId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DriverInfo()
        {
            driverDesc = "";
            driverVersion = "";
            driverDate = "";
            infPath = "";
            infSection = "";
            matchingDeviceId = "";
        }
    }
}
