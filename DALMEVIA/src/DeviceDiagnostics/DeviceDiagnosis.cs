/*
 * Maps a device problem code to a problem text and its suggested solutions, both taken from the
 * diagnosis resources. The static constructor fills the table once, before first use, so no caller
 * has to initialise it. Callers may test with HasDiagnosis or call FindDiagnosis directly, which
 * returns null for a code with no entry.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Properties;

namespace DeviceDiagnostics
{
    class DeviceDiagnosis
    {
        public enum Problem
        {
            NO_DEVICE = 1000,
            DEVICE_OFFLINE = 1001,
            INSTALL_APK_FAILED = 2000,
            NO_WORKINGDEVICE_FOR_ADB = 2001,
            NO_APK_EXIST = 2002,
            SYSTEM_CONNECTION_FAILED = 2003
        }

        internal class DiagnosisEntry
        {
            public String problem;
            public List<String> solutions;
        };

        internal static bool HasDiagnosis(Problem problem)
        {
            return mDiagnosisTable.ContainsKey(problem);
        }

        /// <summary>
        /// Returns the shared entry itself, so a caller that edits its solutions list changes it
        /// for every later lookup.
        /// </summary>
        internal static DiagnosisEntry FindDiagnosis(Problem problem)
        {
            if (HasDiagnosis(problem))
            {
                return mDiagnosisTable[problem];
            }
            return null;
        }

        /// <summary>
        /// Holds entries for only DEVICE_OFFLINE, INSTALL_APK_FAILED and SYSTEM_CONNECTION_FAILED,
        /// so the other three codes give null from FindDiagnosis.
        /// </summary>
        private static Dictionary<Problem, DiagnosisEntry> mDiagnosisTable;

        static DeviceDiagnosis()
        {
            mDiagnosisTable = new Dictionary<Problem, DiagnosisEntry>();
            // Dictionary.Add throws on a repeated key, so each problem may be added only once
            // here.
            mDiagnosisTable.Add(Problem.DEVICE_OFFLINE, new DiagnosisEntry
            {
                problem = ResourcesDiagnosis.Diagnosis_Device_Offline,
                solutions = new List<string>() {
                    ResourcesDiagnosis.Diagnosis_Device_Offline_SolutionA
                }
            });
            mDiagnosisTable.Add(Problem.INSTALL_APK_FAILED, new DiagnosisEntry
            {
                problem = ResourcesDiagnosis.Diagnosis_Apk_InstallFailed,
                solutions = new List<string>() {
                    ResourcesDiagnosis.Diagnosis_Apk_InstallFailed_SolutionA,
                    ResourcesDiagnosis.Diagnosis_Apk_InstallFailed_SolutionB,
                    ResourcesDiagnosis.Diagnosis_Apk_InstallFailed_SolutionC,
                }
            });
            mDiagnosisTable.Add(Problem.SYSTEM_CONNECTION_FAILED, new DiagnosisEntry
            {
                problem = ResourcesDiagnosis.Diagnosis_Connection_CreateFailed,
                solutions = new List<string>() {
                    ResourcesDiagnosis.Diagnosis_Connection_CreateFailed_SolutionA
                }
            });
        }
    }
}
