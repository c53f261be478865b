/*
 * Kills every process named adb on the local machine and reports whether none are left afterwards.
 */
using System;   
using System.Diagnostics;   
using System.ServiceProcess;   
using System.Management;   
using CoreUtils.Common;   
 
namespace CoreUtils.DeviceMgr.Utility   
{   
    public class ProcessHelper   
    {   
        // For Adb Services   
        public const String ADB = "adb";   
 
        /// <summary>  
        /// Stop a adb client  
        /// </summary>  
        public static bool KillADB()   
        {   
            Process[] ps = Process.GetProcessesByName(ADB, Environment.MachineName);   
            foreach (Process p in ps)   
            {   
                p.Kill();   
            }   
            // Queries again after killing; Kill does not wait for the process to exit, so one
            // still shutting down counts and makes the result false.
            return (Process.GetProcessesByName(ADB, Environment.MachineName).Length == 0);   
        }   
    }   
}   
