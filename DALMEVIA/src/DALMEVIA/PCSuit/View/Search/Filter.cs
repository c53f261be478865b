/*
 * Lists, for each search vertical, the fields a search filter can test; every enum starts at 1, so
 * 0 names no filter.
 */
using System.Xml.Serialization;
using DALMEVIA.PCSuit.Adapter.AppMan;

namespace DALMEVIA.PCSuit.View.Search
{
    public enum MusicFilter
    {
        /// <summary>
        /// Numbered DURATION 1, LYRIC 2, ARPIC 3, ALPIC 4.
        /// </summary>
        DURATION = 1, LYRIC, ARPIC, ALPIC
    }

    public enum VideoFilter
    {
        DURATION = 1, FORMAT
    }

    public enum EBookFilter
    {
        FORMAT = 1
    }

    public enum EmailFilter
    {
        EMAILTYPE = 1
    }

    public enum PhoneFilter
    {
        PHONETYPE = 1
    }

    public enum ContactFilter
    {
        ACCOUNT = 1, GROUPID, PHONETYPE
    }

    public enum SMSFilter
    {
        DATE = 1, PERSON
    }

    public enum AppFilter
    {
        TYPE = 1
    }
}
