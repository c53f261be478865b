/*
 * Holds the identity and display data of a device, filled in by a device table lookup or by
 * subclass constructors. DisplayName is built on each read from the brand or manufacturer, the
 * product and the alias. All three constructors set the rotation to 0 and the SD path to a fixed
 * default, and callers may overwrite both later.
 */
namespace CoreUtils.DeviceMgr.Model
{
    using System.Text;

    public class Device
    {
        /// <summary>
        /// Key the installer uses to find this device in the device property list.
        /// </summary>
        private string deviceInstanceId;

        private string deviceName;

        private string brand;

        private string product;

        private string productId;

        private bool support;

        private string alias;

        private string manufactory;

        private string smallIconPath;
        private string largeIconPath;

        //Current screen rotation
        private int rotateDeg;

        /// <summary>
        /// Set to commonSdPath in every constructor.
        /// </summary>
        private string sdPath;

        public string DeviceInstanceId
        {
            get { return this.deviceInstanceId; }
            set { this.deviceInstanceId = value; }
        }

        public string DeviceName
        {
            get { return this.deviceName; }
            set { this.deviceName = value; }
        }

        /// <summary>
        /// Starts with the brand, or the manufacturer when the brand is empty; if neither is set
        /// the result is empty even when a product or alias exists. The alias goes in parentheses
        /// right after a product, or after a space when there is no product: brand "Acme", product
        /// "X1" and alias "Pro" give "Acme X1(Pro)", while the same without a product gives "Acme
        /// Pro".
        /// </summary>
        public string DisplayName
        {
            get
            {
                StringBuilder displayName = new StringBuilder();

                bool first = false;
                bool after = false;
                if (!string.IsNullOrEmpty(this.brand))
                {
                    displayName.Append(this.brand);
                    first = true;
                }
                else if (!string.IsNullOrEmpty(this.manufactory))
                {
                    displayName.Append(this.manufactory);
                    first = true;
                }

                if (first)
                {
                    //append product
                    if (!string.IsNullOrEmpty(this.product))
                    {
                        displayName.Append(" ");
                        displayName.Append(this.product);
                        after = true;
                    }

                    //append alias
                    if (!string.IsNullOrEmpty(this.alias))
                    {
                        if (after)
                        {
                            displayName.Append(string.Format("({0})", this.alias));
                        }
                        else
                        {
                            displayName.Append(" ");
                            displayName.Append(this.alias);
                        }
                    }
                }

                return displayName.ToString();
            }
        }

        public string Brand
        {
            get { return this.brand; }
            set { this.brand = value; }
        }

        public string Product
        {
            get { return this.product; }
            set { this.product = value; }
        }

        public string ProductId
        {
            get { return this.productId; }
            set { this.productId = value; }
        }

        public bool Support
        {
            get { return this.support; }
            set { this.support = value; }
        }

        public string Alias
        {
            get { return this.alias; }
            set { this.alias = value; }
        }

        /// <summary>
        /// Backed by the manufactory field, which DisplayName uses when the brand is empty; the
        /// device table fills it from the Manufactory element.
        /// </summary>
        public string Manifactor 
        { 
            get { return this.manufactory; }
            set { this.manufactory = value; }
        }

        public string SmallIconPath
        {
            get { return this.smallIconPath; }
            set { this.smallIconPath = value; }
        }

        public string LargeIconPath
        {
            get { return this.largeIconPath; }
            set { this.largeIconPath = value; }
        }

        public int RotateDeg
        {
            get { return this.rotateDeg; }
            set { this.rotateDeg = value; }
        }

        public string SDPath
        {
            get { return this.sdPath; }
            set { this.sdPath = value; }
        }

        /// <summary>
        /// Chains to Device(string) with a null id; the two assignments repeat what that
        /// constructor has already done.
        /// </summary>
        public Device() : this(null)
        {
            this.rotateDeg = 0;
            this.sdPath = commonSdPath;
        }

        public Device(string id)
        {
            this.deviceInstanceId = id;
            this.rotateDeg = 0;
            this.sdPath = commonSdPath;
        }

        /// <summary>
        /// Leaves the product id, alias, support flag and icon paths at their defaults.
        /// </summary>
        public Device(string deviceInstanceId, string deviceName, string brand, string product, string manifactor)
        {
            this.deviceInstanceId = deviceInstanceId;
            this.deviceName = deviceName;
            this.brand = brand;
            this.product = product;
            manufactory = manifactor;
            this.rotateDeg = 0;
            this.sdPath = commonSdPath;
        }

        /// <summary>
        /// Default SD path, used until a table entry with an SD element replaces it.
        /// </summary>
        private const string commonSdPath = "/mnt/sdcard";
    }
}
