using System;

namespace DALMEVIA.PCSuit.UserLog.Action
{
    public class SmsSendLog : UserLogBase
    {
        public bool withName;
        public bool withNickName;
        public bool isDualCard;
        /// <summary>
        /// Starts true; the sender clears it when another SIM card is chosen.
        /// </summary>
        public bool isUseDefaultCard = true;

        public override string GetClassName()
        {
            return LogConstant.Action.SMS_SEND;
        }
    }
}
