/*
 * PID is a search key holding a product id string and matching it against other PID keys.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Search
{
    public class PID : Key
    {
        private static readonly PID OTHER = new PID(string.Empty);

        private string pid;

        public PID(string pid)
        {
            this.pid = pid;
        }

        /// <summary>
        /// Returns one shared instance, typed as the Key base, built once from an empty string.
        /// </summary>
        public static Key Other
        {
            get { return PID.OTHER; }
        }

        public string Value
        {
            get { return pid; }
        }

        public override bool Match(object value)
        {
            return Equal(value);
        }

        /// <summary>
        /// A null id on this key acts as a wildcard that equals any PID, while a non-PID argument
        /// always fails; otherwise the ids compare ignoring case, so "ab12" equals "AB12".
        /// </summary>
        public override bool Equal(object value)
        {
            if (value is PID)
            {
                PID other = value as PID;

                if (this.pid == null)
                {
                    return true;
                }

                return (string.Compare(this.pid, other.pid, true) == 0);
            }

            return false;
        }
    }
}
