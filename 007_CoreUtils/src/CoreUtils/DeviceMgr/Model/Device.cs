namespace CoreUtils.DeviceMgr.Model
{
    using System.Text;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// A connected device and the catalogue fields shown for it. The SD path defaults to
    /// /mnt/sdcard unless the catalogue gives one.
    /// </summary>
    public class Device
    {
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

        private string sdPath;

        public string DeviceInstanceId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.deviceInstanceId; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.deviceInstanceId = value; }
        }

        public string DeviceName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.deviceName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.deviceName = value; }
        }

        /// <summary>
        /// The brand, or the manufactory when there is no brand, then the product, then the alias.
        /// The alias goes in brackets after a product, for example "Acme X1(Pro)". Without a brand
        /// or manufactory the result is empty, even when a product is set.
        /// </summary>
        public string DisplayName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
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
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.brand; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.brand = value; }
        }

        public string Product
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.product; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.product = value; }
        }

        public string ProductId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.productId; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.productId = value; }
        }

        public bool Support
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.support; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.support = value; }
        }

        public string Alias
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.alias; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.alias = value; }
        }

        public string Manifactor 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.manufactory; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.manufactory = value; }
        }

        public string SmallIconPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.smallIconPath; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.smallIconPath = value; }
        }

        public string LargeIconPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.largeIconPath; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.largeIconPath = value; }
        }

        public int RotateDeg
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.rotateDeg; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.rotateDeg = value; }
        }

        public string SDPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.sdPath; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.sdPath = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Device() : this(null)
        {
            this.rotateDeg = 0;
            this.sdPath = commonSdPath;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Device(string id)
        {
            this.deviceInstanceId = id;
            this.rotateDeg = 0;
            this.sdPath = commonSdPath;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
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

        private const string commonSdPath = "/mnt/sdcard";
    }
}
