/*
 * Two field-less records mark a USB device being inserted or removed; only their event-type names
 * tell them apart.
 */
using System;

namespace DALMEVIA.PCSuit.UserLog.Action
{
    public class USBInsertEvent : UserLogBase
    {
        public override string GetClassName()
        {
            return LogConstant.Action.USB_INSERT_LOG;
        }
    }

    public class USBRemoveEvent : UserLogBase
    {
        public override string GetClassName()
        {
            return LogConstant.Action.USB_REMOVE_LOG;
        }
    }
}
