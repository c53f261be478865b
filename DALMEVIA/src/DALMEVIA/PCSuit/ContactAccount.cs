using System;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Account settings for contacts; no comparison logic is defined for it.
    /// </summary>
    public class ContactAccount : IDAttribute
    {
        public String account_name;
        public String account_type;
        public String should_sync;
        public String ungrouped_visible;
        public bool isReadOnly;
        public bool isVisible;

        /// <summary>
        /// The program's own account ("com.norvitec"): it stands for all accounts, holds the
        /// contacts that have none, and takes the id wandou_id.
        /// </summary>
        public static readonly String ALL_ACCOUNT_NAME = "All";
        public static readonly int wandou_id = -1;
    }
}
