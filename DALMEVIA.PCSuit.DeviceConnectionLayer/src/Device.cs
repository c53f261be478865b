/*
 * Holds the identity, naming, support flag and icon paths of one USB device and builds a display
 * name from them. One constructor sets only the instance Id, another also sets the name, brand,
 * product and manufacturer, and the parameterless one sets nothing; subclasses add screen,
 * connection or storage data.
 */
using System.Text;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    /// <summary>
    /// USB设备.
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

      
        /// <summary>
        /// 设备实例Id.
        /// </summary>
        public string DeviceInstanceId
        {
            get { return deviceInstanceId; }
            set { deviceInstanceId = value; }
        }

        /// <summary>
        /// 设备名称.
        /// </summary>
        public string DeviceName
        {
            get
            {
                return deviceName;
            }
            set
            {
                deviceName = value;
            }
        }

        /// <summary>
        /// Display name.
        /// </summary>
        public string DisplayName
        {
            // Brand is used when set, else the manufacturer; the product and alias follow, with
            // the alias in parentheses and no space when a product is present. For example, brand
            // "Acme", product "X1" and alias "Blue" give "Acme X1(Blue)", and without the product
            // they give "Acme Blue".
            get
            {
                StringBuilder displayName = new StringBuilder();
                bool hasBrand = false;
                bool hasProduct = false;
                
                if (!string.IsNullOrEmpty(brand))
                {
                    displayName.Append(brand);
                    hasBrand = true;
                }
                else if (!string.IsNullOrEmpty(manufactory))
                {
                    displayName.Append(manufactory);
                    hasBrand = true;
                }

                // With neither a brand nor a manufacturer the result is an empty string, even when
                // a product or alias is set.
                if (hasBrand)
                {
                    if (!string.IsNullOrEmpty(product))
                    {
                        displayName.Append(" "); displayName.Append(product);
                        hasProduct = true;
                    }
                    if (!string.IsNullOrEmpty(alias))
                    {
                        if (hasProduct) { displayName.Append(string.Format("({0})", alias)); }
                        else { displayName.Append(" "); displayName.Append(alias); } 
                    }
                }

                return displayName.ToString();
            }
        }

        public string Brand
        {
            get { return brand; }
            set { brand = value; }
        }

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

        public string Alias
        {
            get { return alias; }
            set { alias = value; }
        }

        /// <summary>
        /// Manifactor reads and writes the manufactory field, which DisplayName uses when Brand is
        /// empty.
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

        public Device(string id)
        {
            deviceInstanceId = id;
        }

        public Device(string deviceInstanceId, string deviceName, string brand, string product, string manifactor)
        {
            this.deviceInstanceId = deviceInstanceId;
            this.deviceName = deviceName;
            this.brand = brand;
            this.product = product;
            this.manufactory = manifactor;
        }

        /// <summary>
        /// Every field stays null, and Support stays false.
        /// </summary>
        public Device() { }
    }
}
