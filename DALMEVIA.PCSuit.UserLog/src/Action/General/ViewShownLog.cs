/*
 * Records how long each main screen took to appear. The abstract base reads the stopwatch in its
 * constructor, and a null stopwatch gives 0. Each subclass only forwards the stopwatch and returns
 * its screen's LogConstant.General constant, which is all that tells these records apart.
 */
using System;
using System.Diagnostics;

namespace DALMEVIA.PCSuit.UserLog.Action.General
{
    /// <summary>
    /// How long a screen took to show the first time: the milliseconds its stopwatch shows when
    /// the record is made. Each screen has its own event-type name.
    /// </summary>
    public abstract class ViewShownLog : UserLogBase
    {
        public Int64 timeConsume;

        protected ViewShownLog(Stopwatch stopwatch)
        {
            // This is read once, so later stopwatch ticks never change the record: a stopwatch at
            // 1.5 s gives 1500, even if it keeps running afterwards.
            this.timeConsume = stopwatch == null ? 0 : stopwatch.ElapsedMilliseconds;
        }
    }

    /// <summary>
    /// A new screen follows the same pattern: pass the stopwatch to base and return a distinct
    /// constant.
    /// </summary>
    public class MainFormShownLog : ViewShownLog
    {
        public MainFormShownLog(Stopwatch stopwatch) : base(stopwatch) { }
        public override string GetClassName() { return LogConstant.General.MAINFORM_SHOWN; }
    }

    public class WelcomeViewShownLog : ViewShownLog
    {
        public WelcomeViewShownLog(Stopwatch stopwatch) : base(stopwatch) { }
        public override string GetClassName() { return LogConstant.General.WELCOME_SHOWN; }
    }

    public class ContactsViewShownLog : ViewShownLog
    {
        public ContactsViewShownLog(Stopwatch stopwatch) : base(stopwatch) { }
        public override string GetClassName() { return LogConstant.General.CONTACTS_SHOWN; }
    }

    public class SMSViewShownLog : ViewShownLog
    {
        public SMSViewShownLog(Stopwatch stopwatch) : base(stopwatch) { }
        public override string GetClassName() { return LogConstant.General.SMS_SHOWN; }
    }

    public class AppViewShownLog : ViewShownLog
    {
        public AppViewShownLog(Stopwatch stopwatch) : base(stopwatch) { }
        public override string GetClassName() { return LogConstant.General.APP_SHOWN; }
    }

    public class MusicViewShownLog : ViewShownLog
    {
        public MusicViewShownLog(Stopwatch stopwatch) : base(stopwatch) { }
        public override string GetClassName() { return LogConstant.General.MUSIC_SHOWN; }
    }

    public class VideoViewShownLog : ViewShownLog
    {
        public VideoViewShownLog(Stopwatch stopwatch) : base(stopwatch) { }
        public override string GetClassName() { return LogConstant.General.VIDEO_SHOWN; }
    }

    public class PhotoViewShownLog : ViewShownLog
    {
        public PhotoViewShownLog(Stopwatch stopwatch) : base(stopwatch) { }
        public override string GetClassName() { return LogConstant.General.PHOTO_SHOWN; }
    }

    public class EbookViewShownLog : ViewShownLog
    {
        public EbookViewShownLog(Stopwatch stopwatch) : base(stopwatch) { }
        public override string GetClassName() { return LogConstant.General.EBOOK_SHOWN; }
    }
}
