/*
 * Records a button click, holding the given button text and reporting the button-click event-type
 * name.
 */
using System;

namespace DALMEVIA.PCSuit.UserLog.Action
{
    public class ButtonClickLog : UserLogBase
    {
        public String button;

        public override string GetClassName()
        {
            return LogConstant.Action.BUTTON_CLICK;
        }

        public ButtonClickLog(String btn)
        {
            this.button = btn;
        }
    }
}
