/*
 * Defines flag enums, one for each search vertical, that choose which fields a search returns;
 * each field owns one bit, so fields combine with | and are tested with &.
 */
using System;

namespace DALMEVIA.PCSuit.View.Search
{
    /// <summary>
    /// With [Flags], ToString prints a combination by name, so ID | TITLE (1 + 16 = 17) prints as
    /// "ID, TITLE" instead of a bare number.
    /// </summary>
    [Flags]
    public enum VideoSearchProjection
    {
        ID = 1 << 0,
        STARRED = 1 << 1,
        FORMAT = 1 << 2,
        SIZE = 1 << 3,
        TITLE = 1 << 4,
        DURATION = 1 << 5,
        RESOLUTION = 1 << 6,
        CATEGORY = 1 << 7,
        /// <summary>
        /// 255 sets all eight bits, from ID (1) through CATEGORY (128).
        /// </summary>
        ALL = 255
    }

    [Flags]
    public enum MusicSearchProjection
    {
        ID = 1 << 0,
        STAR = 1 << 1,
        TITLE = 1 << 2,
        DURATION = 1 << 3,
        ARTIST = 1 << 4,
        ALBUM = 1 << 5,
        FILENAME = 1 << 6,
        LYRIC = 1 << 7,
        ARPIC = 1 << 8,
        ALPIC = 1 << 9,
        /// <summary>
        /// 1023 is 2^10 − 1, which sets all ten bits from ID through ALPIC.
        /// </summary>
        ALL = 1023
    }

    [Flags]
    public enum PhoneSearchProjection
    {
        ID = 1 << 0,
        TYPE = 1 << 1,
        NUMBER = 1 << 2,
        LABEL = 1 << 3,
        ALL = 16
    }

    [Flags]
    public enum EmailSearchProjection
    {
        ID = 1 << 0,
        ADDRESS = 1 << 1,
        TYPE = 1 << 2,
        LABEL = 1 << 3,
        ALL = 16
    }

    [Flags]
    public enum ContactSearchProjection
    {
        PERSON = 1 << 0,
        COMPANY = 1 << 1,
        PHONE = 1 << 2,
        EMAIL = 1 << 3,
        ADDRESS = 1 << 4,
        IM = 1 << 5,
        PHOTO = 1 << 6,
        GROUPMEMBER = 1 << 7,
        NAME = 1 << 8,
        NOTE = 1 << 9,
        NICKNAME = 1 << 10,
        /// <summary>
        /// 2047 is 2^11 − 1, which covers all eleven bits from PERSON through NICKNAME.
        /// </summary>
        ALL = 2047
    }

    [Flags]
    public enum SMSSearchProjection
    {
        ID = 1 << 0,
        ADDRESS = 1 << 1,
        PERSON = 1 << 2,
        DATE = 1 << 3,
        READ = 1 << 4,
        STATUS = 1 << 5,
        TYPE = 1 << 6,
        SUBJECT = 1 << 7,
        BODY = 1 << 8,
        /// <summary>
        /// The OR of all nine flags, which comes to 511 (bits 0 to 8).
        /// </summary>
        ALL = ID | PERSON | ADDRESS | DATE | READ | STATUS | TYPE | SUBJECT | BODY
    }

    [Flags]
    public enum AppSearchProjection
    {
        ID = 1 << 0,
        ICON = 1 << 1,
        APPNAME = 1 << 2,
        DATADIR = 1 << 3,
        PACKAGENAME = 1 << 4,
        VERSIONNAME = 1 << 5,
        VERSIONCODE = 1 << 6,
        SYSFLAG = 1 << 7,
        PERMISSIONS = 1 << 8,
        PACKAGESIZE = 1 << 9,
        /// <summary>
        /// 1023 covers all ten bits, from ID (1) through PACKAGESIZE (512).
        /// </summary>
        ALL = 1023
    }

    [Flags]
    public enum EBookSearchProjection
    {
        ID = 1 << 0,
        DISPLAY_NAME = 1 << 1,
        TITLE = 1 << 2,
        EXTENSION = 1 << 3,
        SIZE = 1 << 4,
        SIZE_LONG = 1 << 5,
        DATE_TAKEN = 1 << 6,
        DATE_MODIFIED = 1 << 7,
        PATH = 1 << 8,
        TYPE = 1 << 9,
        /// <summary>
        /// 1023 covers all ten bits, from ID (1) through TYPE (512).
        /// </summary>
        ALL = 1023
    }
}
