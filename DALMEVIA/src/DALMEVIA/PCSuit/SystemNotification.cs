/*
 * Pairs an integer notification type with its message rows as a DataTable.
 */
using System;
using System.Data;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// 系统通知
    /// </summary>
    public class SystemNotification
    {
        public int Type;
        public DataTable message;
    }
}
