/*
 * Summarises a device's contacts: a total count and, for each kind of detail, buckets for zero,
 * one or more.
 */
namespace DALMEVIA.PCSuit.UserLog.Data
{
    public class ContactLog : UserLogBase
    {
        public int count;
        public ItemCount company, phone, email, address, im, photo, member;

        /// <summary>
        /// Every bucket is created up front, so its counters can be incremented without null
        /// checks; count starts at 0.
        /// </summary>
        public ContactLog()
        {
            this.company = new ItemCount();
            this.phone = new ItemCount();
            this.email = new ItemCount();
            this.address = new ItemCount();
            this.im = new ItemCount();
            this.photo = new ItemCount();
            this.member = new ItemCount();
        }

        public override string GetClassName()
        {
            return LogConstant.Data.CONTACT;
        }

        public class ItemCount
        {
            public int zero, one, more;
        }
    }
}
