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
    }
}
