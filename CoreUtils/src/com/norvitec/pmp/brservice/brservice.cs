/*
 * Backup and restore item kinds and service types, numbered from 1, so zero names no member.
 */
namespace com.norvitec.pmp.brservice
{
    public enum BRItemType
    {
        CONTACT = 1,
        CONTACTGROUP = 2,
        SMS = 3,
        MMS = 4,
        CALLLOG = 5,
        BOOKMARK = 6,
        SETTING = 7,
        APP = 8,
    }

    public enum BRServiceType
    {
        BACKUP = 1,
        RESTORE = 2,
    }
}
