/*
 * Summarises messages: a total count plus two bucketed tallies, one by person and one by date.
 */
namespace DALMEVIA.PCSuit.UserLog.Data
{
    public class SMSLog : UserLogBase
    {
        public int count;
        public ItemCount person, date;

        /// <summary>
        /// Both tallies exist from construction, so bucket counters can be incremented directly.
        /// </summary>
        public SMSLog()
        {
            this.person = new ItemCount();
            this.date = new ItemCount();
        }

        public override string GetClassName()
        {
            return LogConstant.Data.SMS;
        }

        public class ItemCount
        {
            public int zero, one, two, five, ten, fifty, hundred, more;
        }
    }
}
