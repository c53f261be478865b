/*
 * Holds one driver's details as six public string fields that callers read and assign directly,
 * with no parsing or validation here.
 */
namespace CoreUtils.DeviceMgr.Model
{
    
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

        /// <summary>
        /// Because no field starts as null, callers can call string methods such as Length on any
        /// field without a null check.
        /// </summary>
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
