/*
 * Holds the view names and switch strings used on the command line, plus three static properties
 * that each keep one view, command and argument for the whole process.
 */
using DALMEVIA.PCSuit.View;

namespace DALMEVIA.PCSuit.Portal
{
   internal class CommandLine
    {
       /// <summary>
       /// View names end in "View".
       /// </summary>
       public const string CMDLINE_VIEW_VIDEO = "VideoView";
       public const string CMDLINE_VIEW_MUSIC = "MusicView";
       public const  string CMDLINE_VIEW_APPMAN = "AppmanView";
       public const string CMDLINE_VIEW_SMS = "SmsView";
       /// <summary>
       /// Command switches start with a dash and are grouped by video, music, app manager, portal
       /// and SMS.
       /// </summary>
       public const string CMDLINE_CMD_VIDEO_URL = "-videourl";
       public const string CMDLINE_CMD_MUSIC_URL = "-musicurl";
       public const string CMDLINE_CMD_VIDEO_TYPE = "-videotype";
       public const string CMDLINE_CMD_MUSIC_TYPE = "-musictype";
       public const string CMDLINE_CMD_MUSIC_URL_ARRAY = "-musicurlarray";
       public const string CMDLINE_CMD_APPMAN_URL = "-appmanurl";

       public const string CMDLINE_CMD_VIDEO_SEARCH = "-videosearch";
       public const string CMDLINE_CMD_MUSIC_SEARCH = "-musicsearch";
       public const string CMDLINE_CMD_APPMAN_SEARCH = "-appmansearch";

       public const string CMDLINE_CMD_VIDEO_PORTAL_ADD = "-videoportaladd";
       public const string CMDLINE_CMD_MUSIC_PORTAL_ADD = "-musicportaladd";
       public const string CMDLINE_CMD_APPMAN_PORTAL_ADD = "-appmanportaladd";

       public const string CMDLINE_CMD_VIDEO_PORTAL_DELETE = "-videoportaldelete";
       public const string CMDLINE_CMD_MUSIC_PORTAL_DELETE = "-musicportaldelete";
       public const string CMDLINE_CMD_APPMAN_PORTAL_DELETE = "-appmanportaldelete";

       public const string CMDLINE_CMD_SMS_SEND = "-smssend";
       public const string CMDLINE_CMD_OPEN_LINK = "-openlink";
       public const string CMDLINE_CMD_COPY_CLIP = "-copyclip";
       public const string CMDLINE_CMD_ADD_PORTAL = "-addportal";

       /// <summary>
       /// Static settable state: a new value replaces the previous one, so one view, command and
       /// argument are held at a time.
       /// </summary>
       internal static string ViewToShow { get; set; }
       internal static string CmdToProcess { get; set; }
       internal static string ArgtoProcess { get; set; }

    }
}
