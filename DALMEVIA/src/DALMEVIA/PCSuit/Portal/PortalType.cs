/*
 * Five string constants give the lowercase identifiers music, video, sms, ring and app.
 */
using System;
 
namespace DALMEVIA.PCSuit.Portal { 
    class PortalType {
        internal const String MUSIC = "music";
        internal const String VIDEO = "video";
        internal const String SMS = "sms";
        internal const String RING = "ring";
        internal const String APP = "app";
    }
}
