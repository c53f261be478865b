/*
 * Holds the identifying data of one connected device as plain get/set properties over private
 * fields, and derives a readable label from them in DisplayName. The label is rebuilt on every
 * read from brand or manufacturer, product and alias, so it reflects later property changes and is
 * never stored. Three constructors cover an id only, the full identity, or nothing. None of them
 * validates input, so unset strings stay null and Support stays false.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    using System.Collections.Concurrent;
    using System.Text;
    using System.Timers;
    using System.Management;
    using System.Net.Sockets;
    using CoreUtils.Common;

    /// <summary>
    /// 连接设备类
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Instance id used as the device key; DriverInstallerManager looks this value up in the
        /// registry to decide whether a driver install succeeded.
        /// </summary>
        private string deviceInstanceId;
        private string deviceName;
        private string brand;
        private string product;
        private string productId;
        /// <summary>
        /// Defaults to false and no constructor sets it; only the Support setter changes it.
        /// </summary>
        private bool support = false;
        private string alias;
        /// <summary>
        /// Read and written through the Manifactor property and the manifactor constructor
        /// parameter; DisplayName uses it only when brand is null or empty.
        /// </summary>
        private string manufactory;
        private string smallIconPath;
        private string largeIconPath;

        /// <summary>
        /// 设备实例 ID。
        /// </summary>
        public string DeviceInstanceId
        {
            get { return deviceInstanceId; }
            set { deviceInstanceId = value; }
        }

        /// <summary>
        /// 设备名称。
        /// </summary>
        public string DeviceName 
        {
            get { return deviceName; }
            set { deviceName = value; }
        }

        /// <summary>
        /// The brand, or the manufacturer when there is no brand, is required; without one the name
        /// is empty even if a product or alias is set.
        /// </summary>
        public string DisplayName
        {
            get
            {
                StringBuilder deviceNameString = new StringBuilder();
                bool hasBrand = false;
                bool hasProduct = false;
                // A non-empty brand wins over the manufacturer: brand "B" with manufacturer "M"
                // starts the label with "B", and "M" is never shown.
                if (!string.IsNullOrEmpty(brand))
                {
                    deviceNameString.Append(brand);
                    hasBrand = true;
                }
                else if (!string.IsNullOrEmpty(manufactory))
                {
                    deviceNameString.Append(manufactory);
                    hasBrand = true;
                }

                if (hasBrand)
                {
                    // Example: brand "B", product "P" and no alias gives "B P"; adding alias "A"
                    // then appends "(A)".
                    if (!string.IsNullOrEmpty(product))
                    {
                        deviceNameString.Append(" ");
                        deviceNameString.Append(product);
                        hasProduct = true;
                    }

                    if (!string.IsNullOrEmpty(alias))
                    {
                        if (hasProduct)
                        {
                            // With a product the alias goes in brackets with no space, as "Brand
                            // Product(Alias)"; without one it becomes "Brand Alias".
                            deviceNameString.Append(string.Format("({0})", alias));
                        }
                        else
                        {
                            deviceNameString.Append(" ");
                            deviceNameString.Append(alias);
                        }
                    }
                }

                // Never returns null: with no brand or manufacturer the builder stays empty and an
                // empty string comes back.
                return deviceNameString.ToString();
            }
        }

        /// <summary>
        /// 设备品牌。
        /// </summary>
        public string Brand 
        {
            get { return brand; }
            set { brand = value; }
        }   

        /// <summary>
        /// 设备型号。
        /// </summary>
        public string Product
        {
            get { return product; }
            set { product = value; }
        }

        public string ProductId
        {
            get { return productId; }
            set { productId = value; }
        }

        public bool Support
        {
            get { return support; }
            set { support = value; }
        }

        /// <summary>
        /// 设备别名。
        /// </summary>
        public string Alias
        {
            get { return alias; }
            set { alias = value; }
        }

        /// <summary>
        /// 设备厂商类。
        /// </summary>
        public string Manifactor
        {
            get { return manufactory; }
            set { manufactory = value; }
        }

        public string SmallIconPath
        {
            get { return smallIconPath; }
            set { smallIconPath = value; }
        }

        public string LargeIconPath
        {
            get { return largeIconPath; }
            set { largeIconPath = value; }
        }

        /// <summary>
        /// CTor.
        /// </summary>
        /// <param name="id">设备实例 ID。</param>
        public Device(string id)
        {
            // Only the id is set; DisplayName returns an empty string until Brand or Manifactor is
            // assigned.
            this.deviceInstanceId = id;
        }

        /// <summary>
        /// CTor.
        /// </summary>
        /// <param name="deviceInstanceId">设备实例 ID。</param>
        /// <param name="deviceName">设备名称。</param>
        /// <param name="brand">设备品牌。</param>
        /// <param name="product">设备型号。</param>
        /// <param name="manifactor">设备制造商。</param>
        public Device(string deviceInstanceId, string deviceName, string brand, string product, string manifactor)
        {
            this.deviceInstanceId = deviceInstanceId;
            this.deviceName = deviceName;
            this.brand = brand;
            this.product = product;
            // Alias, ProductId, Support and both icon paths are not taken here and keep their
            // defaults.
            this.manufactory = manifactor;
        }

        /// <summary>
        /// Leaves every string null and Support false; callers fill in the properties afterward.
        /// </summary>
        public Device()
        {
        }
    }
}
