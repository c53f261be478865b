/*
 * Defines the bracketed tag strings passed as the first argument to LogEx calls, such as
 * "[General]", "[SDMode]" and "[Import]" in the other files here. Because they are const, their
 * values are compiled into calling code, so changing a value needs the callers rebuilt.
 */
using System;

namespace CoreUtils.Common
{
    public class LogTag
    {
        public const String SMS = "[SMS]";

        public const String APP = "[APP]";

        public const String SNS = "[SNS]";

        public const String VIEWS = "[Views]";

        public const String VIDEO = "[Video]";

        public const String MUSIC = "[Music]";

        public const String IMAGE = "[Image]";

        public const String MARKET = "[Market]";

        public const String BACKUPRESTORE = "[BackupRestore]";

        public const String WELCOME = "[Welcome]";

        public const String CONTACT = "[Contact]";

        public const String SCREENSHOT = "[ScreenShot]";

        public const String CALLLOG = "[CallLog]";

        public const String EBOOKLOCALLOG = "[EBookLocalLog]";

        public const String AUTORUN = "[AUTORUN]";

        public const String TASKVIEW = "[TaskView]";

        public const String TASKSTAUSVIEW = "[TaskStatusView]";

        public const String TOOLBAR = "[ToolBar]";

        public const String INFO = "[Info]";

        public const String TCP = "[TCP]";

        public const String TCPSERVICE = "[TCP_SERVICE]";

        public const String HTTP = "[HTTP]";

        public const String ADB = "[ADB]";

        public const String FORM = "[Form]";

        public const String CACHE = "[Cache]";

        public const String CLOUD = "[Cloud]";

        public const String DRIVER = "[Driver]";

        public const String SDMODE = "[SDMode]";

        public const String IMPORT = "[Import]";

        public const String GENERAL = "[General]";

        public const String DOWNLOAD = "[Download]";

        public const String PROVIDER = "[Provider]";

        public const String CONNECTION = "[Connection]";

        /// <summary>
        /// Log output shows the value "[AutoRunFenvilia]", not the constant's name, so search logs
        /// by the value.
        /// </summary>
        public const String AUTORUNWDJ = "[AutoRunFenvilia]";

        public const String USERSETTINGS = "[UserSettings]";

        public const String APKHELPER = "[ApkHelper]";

        public const String UPLOADLOG = "[UploadLog]";

        /// <summary>
        /// The "=" marks around this tag set performance entries apart when scanning the logs.
        /// </summary>
        public const String PERFORMANCE = "[=PERFORMANCE=]";

        public const String LOG = "[LOG]";

        public const String AUTOUPGRADE = "[AutoUpgrade]";

        public const String BRANCHCONFIG = "[BranchConfig]";
    }
}
