using System.ServiceProcess;   
using CoreUtils.Common;   
 
namespace CoreUtils.DeviceMgr.Utility   
{   
    /// <summary>
    /// Help for windows service
    /// </summary>   
    public class ServiceHelper   
    {   
        /// <summary>  
        /// Uninstall adb service  
        /// </summary>   
        public static void UninstallADBService()   
        {   
        }   
 
        /// <summary>
        /// stop service.
        /// </summary>
        public static void StopADBService()   
        {   
        }   
 
        /// <summary>
        /// start service.
        /// </summary>
        public static void StartADBService()   
        {   
        }  
    }   
}   
