/*
 * Resolves a device id to a populated Device object by querying an XML device table, which is read
 * once through XMLHelper.DecryptXml and kept in the document field for every later lookup. Phone
 * lookups descend VID, then PID, then Name. Each level that matches builds a fresh Device of its
 * own declared Type, inheriting the previous level's non-empty text fields before overriding them
 * with its own. Storage lookups regex-match VEN and PROD entries for WPD ids, and PostSearch lets
 * a model string refine an already found connectable device. Screen, USB connection and storage
 * details are filled by shared helpers that follow Guid references into the Screens and
 * UsbConnections sections or read an inline Storage element.
 */
using System.Xml;
using System.Security.Cryptography;
using System.IO;
using System.Text.RegularExpressions;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.DTable
{
    /// <summary>
    /// Only Load can create an instance, because the constructor is private.
    /// </summary>
    internal class DeviceTable
    {
        /// <summary>
        /// Set once by the constructor; every lookup queries it with XPath and none changes it.
        /// </summary>
        private XmlDocument document = null;

        /// <summary>
        /// A null or empty path throws ArgumentNullException with no parameter name, and a path to
        /// no existing file throws FileNotFoundException; errors while reading the file come from
        /// the constructor.
        /// </summary>
        internal static DeviceTable Load(string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new System.ArgumentNullException();

            if (!File.Exists(path))
                throw new FileNotFoundException();

            return new DeviceTable(path);
        }

        private DeviceTable(string path)
        {
            // The using block closes the file as soon as DecryptXml returns; any exception it
            // throws propagates out of Load and no instance is returned.
            using (XmlTextReader reader = new XmlTextReader(path))
            {
                this.document = XMLHelper.DecryptXml(reader);
            }
        }

        /// <summary>
        /// Returns false with a null device only when the id yields no VID or the table has no
        /// entry for it. Otherwise it returns true with the device from the deepest level that
        /// matched, so an unknown PID or unmatched name still succeeds with the shallower result. A
        /// matched level must have every Information child read below, or NullReferenceException is
        /// thrown, and malformed Support or Type text throws FormatException.
        /// </summary>
        internal bool SearchPhone(string deviceId, out Device device)
        {
            string vid = DeviceHelper.GetVid(deviceId);
            string pid = DeviceHelper.GetPid(deviceId);
            string name = DeviceHelper.GetName(deviceId);

            string xpath = null;
            string manufactory = null;
            string brand = null;
            string product = null;
            string product_id = null;
            bool support = false;
            string alias = null;
            DeviceType type = DeviceType.Unknown;
            string small_icon_path = null;
            string large_icon_path = null;

            #region VID Level

            if (string.IsNullOrEmpty(vid))
            {
                device = null;
                return false;
            }

            // Example: a vid of ABCD gives //VID[@Value='ABCD'], which searches the whole document
            // and uses the first such element.
            xpath = string.Format("//VID[@Value='{0}']", vid);
            XmlNode vid_node = this.document.SelectSingleNode(xpath);
            if (vid_node == null)
            {
                device = null;
                return false;
            }

            // manufactory, brand, product
            manufactory = vid_node.SelectSingleNode("./Information/Manufactory").InnerText;
            brand = vid_node.SelectSingleNode("./Information/Brand").InnerText;
            product = vid_node.SelectSingleNode("./Information/Product").InnerText;
            product_id = vid_node.SelectSingleNode("./Information/ProductId").InnerText;
            // bool.Parse accepts true or false in any letter case, and Type must be integer text
            // that GenerateDevice maps to a class.
            support = bool.Parse(vid_node.SelectSingleNode("./Information/Support").InnerText);
            alias = vid_node.SelectSingleNode("./Information/Alias").InnerText;
            type = (DeviceType)(int.Parse(vid_node.SelectSingleNode("./Information/Type").InnerText));
            small_icon_path = vid_node.SelectSingleNode("./Information/SmallIconPath").InnerText;
            large_icon_path = vid_node.SelectSingleNode("./Information/LargeIconPath").InnerText;

            // screen, usbconnection, storage
            Device vid_device = this.GenerateDevice(type, deviceId, null);
            // Empty table values leave the device's current value untouched, while Support is
            // always assigned, so no level inherits Support from the one above.
            if (!string.IsNullOrEmpty(manufactory))
                vid_device.Manifactor = manufactory;
            if (!string.IsNullOrEmpty(brand))
                vid_device.Brand = brand;
            if (!string.IsNullOrEmpty(product))
                vid_device.Product = product;
            if (!string.IsNullOrEmpty(product_id))
                vid_device.ProductId = product_id;
            vid_device.Support = support;
            if (!string.IsNullOrEmpty(alias))
                vid_device.Alias = alias;
            if (!string.IsNullOrEmpty(small_icon_path))
                vid_device.SmallIconPath = small_icon_path;
            if (!string.IsNullOrEmpty(large_icon_path))
                vid_device.LargeIconPath = large_icon_path;

            // GenerateDevice never copies screen, USB or storage data from a base device, so each
            // matched level reads them again from its own node and must carry the references its
            // class needs.
            RetrieveScreen(ref vid_device, vid_node);
            RetrieveUsbConnection(ref vid_device, vid_node);
            RetrieveStorage(ref vid_device, vid_node);
            #endregion

            #region PID Level

            // No PID in the id: the VID-level device is the result and the call still succeeds.
            if (string.IsNullOrEmpty(pid))
            {
                device = vid_device;
                return true;
            }

            // The path is relative, so the PID is searched only among this VID's children; the
            // same PID value under another VID is never used.
            xpath = string.Format("./PIDs/PID[@Value='{0}']", pid);
            XmlNode pid_node = vid_node.SelectSingleNode(xpath);
            if (pid_node == null)
            {
                device = vid_device;
                return true;
            }

            // manufactory, brand, product
            manufactory = pid_node.SelectSingleNode("./Information/Manufactory").InnerText;
            brand = pid_node.SelectSingleNode("./Information/Brand").InnerText;
            product = pid_node.SelectSingleNode("./Information/Product").InnerText;
            product_id = pid_node.SelectSingleNode("./Information/ProductId").InnerText;
            support = bool.Parse(pid_node.SelectSingleNode("./Information/Support").InnerText);
            alias = pid_node.SelectSingleNode("./Information/Alias").InnerText;
            type = (DeviceType)(int.Parse(pid_node.SelectSingleNode("./Information/Type").InnerText));
            small_icon_path = pid_node.SelectSingleNode("./Information/SmallIconPath").InnerText;
            large_icon_path = pid_node.SelectSingleNode("./Information/LargeIconPath").InnerText;

            // screen, usbconnection, storage
            Device pid_device = this.GenerateDevice(type, deviceId, vid_device);
            // Example: if the VID entry gives Brand X and this PID entry has an empty Brand, X was
            // already copied by GenerateDevice and stays; a PID Brand of Y replaces it.
            if (!string.IsNullOrEmpty(manufactory))
                pid_device.Manifactor = manufactory;
            if (!string.IsNullOrEmpty(brand))
                pid_device.Brand = brand;
            if (!string.IsNullOrEmpty(product))
                pid_device.Product = product;
            if (!string.IsNullOrEmpty(product_id))
                pid_device.ProductId = product_id;
            pid_device.Support = support;
            if (!string.IsNullOrEmpty(alias))
                pid_device.Alias = alias;
            if (!string.IsNullOrEmpty(small_icon_path))
                pid_device.SmallIconPath = small_icon_path;
            if (!string.IsNullOrEmpty(large_icon_path))
                pid_device.LargeIconPath = large_icon_path;

            RetrieveScreen(ref pid_device, pid_node);
            RetrieveUsbConnection(ref pid_device, pid_node);
            RetrieveStorage(ref pid_device, pid_node);

            #endregion

            #region Name Level
            if (string.IsNullOrEmpty(name))
            {
                device = pid_device;
                return true;
            }
            // Only Name elements with a Value attribute are candidates; each Value is a regular
            // expression tried against the name in document order, and the first match wins.
            xpath = "./Names/Name[@Value]";
            XmlNode name_node = null;
            XmlNodeList name_nodes = pid_node.SelectNodes(xpath);
            for (int i = 0; i < name_nodes.Count; i++)
            {
                XmlNode node = name_nodes.Item(i);
                // An empty pattern is skipped, which keeps it from matching every name.
                string regex_string = node.Attributes["Value"].Value;
                if (!string.IsNullOrEmpty(regex_string))
                {
                    // Patterns are unanchored, so a Value of SM-A matches the name SM-A505 and
                    // also XSM-A1; text that is not valid regex syntax throws ArgumentException
                    // out of SearchPhone.
                    Regex regex = new Regex(regex_string);
                    if (regex.IsMatch(name))
                    {
                        name_node = node;
                        break;
                    }
                }
            }
            if (name_node == null)
            {
                device = pid_device;
                return true;
            }

            // manufactory, brand, product
            manufactory = name_node.SelectSingleNode("./Information/Manufactory").InnerText;
            brand = name_node.SelectSingleNode("./Information/Brand").InnerText;
            product = name_node.SelectSingleNode("./Information/Product").InnerText;
            product_id = name_node.SelectSingleNode("./Information/ProductId").InnerText;
            support = bool.Parse(name_node.SelectSingleNode("./Information/Support").InnerText);
            alias = name_node.SelectSingleNode("./Information/Alias").InnerText;
            type = (DeviceType)(int.Parse(name_node.SelectSingleNode("./Information/Type").InnerText));
            small_icon_path = name_node.SelectSingleNode("./Information/SmallIconPath").InnerText;
            large_icon_path = name_node.SelectSingleNode("./Information/LargeIconPath").InnerText;

            // screen, usbconnection, storage
            Device name_device = this.GenerateDevice(type, deviceId, pid_device);
            if (!string.IsNullOrEmpty(manufactory))
                name_device.Manifactor = manufactory;
            if (!string.IsNullOrEmpty(brand))
                name_device.Brand = brand;
            if (!string.IsNullOrEmpty(product))
                name_device.Product = product;
            if (!string.IsNullOrEmpty(product_id))
                name_device.ProductId = product_id;
            name_device.Support = support;
            if (!string.IsNullOrEmpty(alias))
                name_device.Alias = alias;
            if (!string.IsNullOrEmpty(small_icon_path))
                name_device.SmallIconPath = small_icon_path;
            if (!string.IsNullOrEmpty(large_icon_path))
                name_device.LargeIconPath = large_icon_path;

            RetrieveScreen(ref name_device, name_node);
            RetrieveUsbConnection(ref name_device, name_node);
            RetrieveStorage(ref name_device, name_node);

            #endregion

            device = name_device;
            return true;
        }

        /// <summary>
        /// Only ids whose enumerator is WPD are looked up; any other id gets a plain Device and
        /// false. The out device is set on each path, but true comes only when some VEN and one of
        /// its PROD children both match.
        /// </summary>
        internal bool SearchStorage(string deviceId, out Device device)
        {
            DeviceEnumerator enumerator = DeviceHelper.GetDeviceEnumerator(deviceId);
            if (enumerator == DeviceEnumerator.WPD)
            {
                // Holds the PROD entry's text; the returned device is a new object that
                // GenerateDevice builds from it.
                Device storageDevice = new Device(deviceId);

                string ven = DeviceHelper.GetVen(deviceId);
                string prod = DeviceHelper.GetProd(deviceId);

                string xpath = null;

                #region Generic storage

                #region VEN

                xpath = "//VEN";
                XmlNodeList vens = document.SelectNodes(xpath);
                foreach (XmlNode ven_node in vens)
                {
                    // Every VEN and PROD element needs a Value attribute, or the lookup throws
                    // NullReferenceException.
                    string ven_regex_string = ven_node.Attributes["Value"].InnerText;
                    Regex ven_regex = new Regex(ven_regex_string);
                    // The vendor is upper-cased before matching but the product is not, so only
                    // upper-case letters in a VEN pattern can match. Example: pattern XYZ matches
                    // vendor xyz_co, which becomes XYZ_CO, because the match is unanchored.
                    if (ven_regex.IsMatch(ven.ToUpper()))
                    {
                        #region PROD

                        xpath = "./PROD";
                        XmlNodeList prods = ven_node.SelectNodes(xpath);
                        foreach (XmlNode prod_node in prods)
                        {
                            string prod_regex_string = prod_node.Attributes["Value"].InnerText;
                            Regex prod_regex = new Regex(prod_regex_string);
                            // A VEN whose PROD entries all fail does not end the search; the outer
                            // loop goes on to the next matching VEN.
                            if (prod_regex.IsMatch(prod))
                            {
                                // Assigned without the empty checks SearchPhone uses, but
                                // GenerateDevice copies only non-empty values, so an empty element
                                // leaves the new device's default in place; ProductId and Support
                                // are not read here.
                                storageDevice.Manifactor = prod_node.SelectSingleNode("./Information/Manufactory").InnerText;
                                storageDevice.Brand = prod_node.SelectSingleNode("./Information/Brand").InnerText;
                                storageDevice.Product = prod_node.SelectSingleNode("./Information/Product").InnerText;
                                storageDevice.Alias = prod_node.SelectSingleNode("./Information/Alias").InnerText;
                                storageDevice.SmallIconPath = prod_node.SelectSingleNode("./Information/SmallIconPath").InnerText;
                                storageDevice.LargeIconPath = prod_node.SelectSingleNode("./Information/LargeIconPath").InnerText;

                                DeviceType type = (DeviceType)(int.Parse(prod_node.SelectSingleNode("./Information/Type").InnerText));
                                // The PROD entry's Type picks the class, and its own node supplies
                                // the screen, USB and storage details.
                                Device actualDevice = GenerateDevice(type, deviceId, storageDevice);
                                RetrieveScreen(ref actualDevice, prod_node);
                                RetrieveUsbConnection(ref actualDevice, prod_node);
                                RetrieveStorage(ref actualDevice, prod_node);

                                device = actualDevice;
                                return true;
                            }
                        }

                        #endregion
                    }
                }

                #endregion

                // No PROD matched: the caller still gets a UsbStorage device carrying the id but
                // no table data, and false signals that the table did not recognise it.
                device = GenerateDevice(DeviceType.UsbStorage, deviceId, storageDevice);
                return false;

                #endregion
            }
            else
            {
                device = GenerateDevice(DeviceType.Unknown, deviceId, null);
                return false;
            }
        }

        /// <summary>
        /// Nothing happens when modal is null or empty, when the device does not implement
        /// IConnection, or when its VID has no table entry. device is passed by ref because it may
        /// be replaced by an object of another class.
        /// </summary>
        internal void PostSearch(string modal, ref Device device)
        {
            if (string.IsNullOrEmpty(modal))
                return;

            if (device is IConnection)
            {
                string vid = DeviceHelper.GetVid(device.DeviceInstanceId);

                XmlNode vid_node = this.document.SelectSingleNode(string.Format("//VID[@Value='{0}']", vid));
                if (vid_node != null)
                {
                    XmlNodeList nodes = vid_node.SelectNodes("./Modals/Modal[@Value]");
                    if (nodes != null)
                    {
                        foreach (XmlNode node in nodes)
                        {
                            string value = node.Attributes["Value"].InnerText;
                            // This is a plain substring test against the upper-cased model, so a
                            // Value with lower-case letters never matches. The loop does not stop
                            // at a match: every matching Modal is applied in document order, and a
                            // later one overwrites fields set by an earlier one. Example: model
                            // abc-100 becomes ABC-100 and matches both ABC and 100.
                            if (modal.ToUpper().Contains(value))
                            {
                                // manufactory, brand, product
                                string manufactory = node.SelectSingleNode("./Information/Manufactory").InnerText;
                                string brand = node.SelectSingleNode("./Information/Brand").InnerText;
                                string product = node.SelectSingleNode("./Information/Product").InnerText;
                                string product_id = node.SelectSingleNode("./Information/ProductId").InnerText;
                                bool support = bool.Parse(node.SelectSingleNode("./Information/Support").InnerText);
                                string alias = node.SelectSingleNode("./Information/Alias").InnerText;
                                string small_icon_path = node.SelectSingleNode("./Information/SmallIconPath").InnerText;
                                string large_icon_path = node.SelectSingleNode("./Information/LargeIconPath").InnerText;
                                DeviceType type = (DeviceType)(int.Parse(node.SelectSingleNode("./Information/Type").InnerText));

                                // The device is rebuilt only when the class differs; its connection
                                // modes are replaced by the Modal's either way.
                                if (!IsSameType(type, device))
                                    device = GenerateDevice(type, device.DeviceInstanceId, device);

                                if (!string.IsNullOrEmpty(manufactory))
                                    device.Manifactor = manufactory;
                                if (!string.IsNullOrEmpty(brand))
                                    device.Brand = brand;
                                if (!string.IsNullOrEmpty(product))
                                    device.Product = product;
                                if (!string.IsNullOrEmpty(product_id))
                                    device.ProductId = product_id;
                                device.Support = support;
                                if (!string.IsNullOrEmpty(alias))
                                    device.Alias = alias;
                                if (!string.IsNullOrEmpty(small_icon_path))
                                    device.SmallIconPath = small_icon_path;
                                if (!string.IsNullOrEmpty(large_icon_path))
                                    device.LargeIconPath = large_icon_path;

                                // Storage is read before the USB connection here, unlike the
                                // lookup methods; the helpers set separate parts of the device, so
                                // the order does not change the result.
                                RetrieveScreen(ref device, node);
                                RetrieveStorage(ref device, node);
                                RetrieveUsbConnection(ref device, node);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates an object of the class matching type and copies the seven text properties that
        /// are non-empty on baseDevice. Support, screen, USB connection and storage data are not
        /// copied, and callers fill them afterwards. A type outside the six listed values leaves
        /// device null.
        /// </summary>
        private Device GenerateDevice(DeviceType type, string deviceId, Device baseDevice)
        {
            Device device = null;
            switch (type)
            {
                case DeviceType.Unknown:
                    device = new Device(deviceId);
                    break;
                case DeviceType.AndroidPhone:
                    device = new AndroidPhone(deviceId);
                    break;
                case DeviceType.Player:
                    device = new Player(deviceId);
                    break;
                case DeviceType.IPhone:
                    device = new IPhone(deviceId);
                    break;
                case DeviceType.UsbStorage:
                    device = new UsbStorage(deviceId);
                    break;
                case DeviceType.MP4:
                    device = new MP4(deviceId);
                    break;
            }
            // copy base device info
            if (baseDevice != null)
            {
                if (!string.IsNullOrEmpty(baseDevice.Manifactor))
                    device.Manifactor = baseDevice.Manifactor;
                if (!string.IsNullOrEmpty(baseDevice.Brand))
                    device.Brand = baseDevice.Brand;
                if (!string.IsNullOrEmpty(baseDevice.Product))
                    device.Product = baseDevice.Product;
                if (!string.IsNullOrEmpty(baseDevice.ProductId))
                    device.ProductId = baseDevice.ProductId;
                if (!string.IsNullOrEmpty(baseDevice.Alias))
                    device.Alias = baseDevice.Alias;
                if (!string.IsNullOrEmpty(baseDevice.SmallIconPath))
                    device.SmallIconPath = baseDevice.SmallIconPath;
                if (!string.IsNullOrEmpty(baseDevice.LargeIconPath))
                    device.LargeIconPath = baseDevice.LargeIconPath;
            }

            return device;
        }

        /// <summary>
        /// Unknown never counts as the same type, so a Modal declaring Unknown always rebuilds the
        /// device as a plain Device; the is tests also accept subclasses of the named classes.
        /// </summary>
        private bool IsSameType(DeviceType type, Device device)
        {
            if (((type == DeviceType.AndroidPhone && device is AndroidPhone) || 
                (type == DeviceType.IPhone && device is IPhone) || 
                (type == DeviceType.MP4 && device is MP4) ||
                (type == DeviceType.Player && device is Player) || 
                (type == DeviceType.UsbStorage && device is UsbStorage)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The node holds only a reference: its Screen text is the Guid of an entry under Screens,
        /// which supplies integer Width and Height. A missing reference or entry, or a non-integer
        /// size, throws, and screen.Screen must already exist because only its fields are set.
        /// </summary>
        private void RetrieveScreen(ref Device device, XmlNode node)
        {
            if (device is IScreen)
            {
                IScreen screen = device as IScreen;

                string screenId = node.SelectSingleNode("./Screen").InnerText;
                // Example: a Screen text of G1 selects //Screens/Screen[@Guid='G1'], the first
                // such entry in the document.
                XmlNode screenNode = this.document.SelectSingleNode(string.Format("//Screens/Screen[@Guid='{0}']", screenId));
                screen.Screen.Width = int.Parse(screenNode.SelectSingleNode("./Width").InnerText);
                screen.Screen.Height = int.Parse(screenNode.SelectSingleNode("./Height").InnerText);
            }
        }

        /// <summary>
        /// Follows the node's UsbConnection text as a Guid into UsbConnections, assigns
        /// UsbConnection.Default to the device, then fills Debug, Id and the mode list from that
        /// entry, so several table entries can share one connection definition.
        /// </summary>
        private void RetrieveUsbConnection(ref Device device, XmlNode node)
        {
            if (device is IConnection)
            {
                IConnection connectable = device as IConnection;
                connectable.UsbConnection = UsbConnection.Default;

                string usbconnectionId = node.SelectSingleNode("./UsbConnection").InnerText;
                XmlNode usbconnectionNode = this.document.SelectSingleNode(string.Format("//UsbConnections/UsbConnection[@Guid='{0}']", usbconnectionId));
                // Debug and Id attributes are required; the node's modes replace any the device
                // already had.
                connectable.UsbConnection.Debug = bool.Parse(usbconnectionNode.Attributes["Debug"].InnerText);
                connectable.UsbConnection.Id = usbconnectionNode.Attributes["Id"].InnerText;
                XmlNodeList usbconnectionModes = usbconnectionNode.SelectNodes("./UsbConnectionMode");
                if (usbconnectionModes != null)
                {
                    foreach (XmlNode modeNode in usbconnectionModes)
                    {
                        string value = modeNode.InnerText;
                        bool selected = false;
                        // Selected is optional and defaults to false, but when present it must
                        // parse as a boolean; modes are added in document order with each
                        // element's text as the value.
                        if (modeNode.Attributes["Selected"] != null)
                            selected = bool.Parse(modeNode.Attributes["Selected"].InnerText);
                        UsbConnectionMode mode = new UsbConnectionMode(value, selected);
                        connectable.UsbConnection.AddMode(mode);
                    }
                }
            }
        }

        /// <summary>
        /// Storage folders come from a Storage element inside the node itself rather than through a
        /// Guid reference. Video, Music, Book and Picture are all required, and storage.Storage
        /// must already exist.
        /// </summary>
        private void RetrieveStorage(ref Device device, XmlNode node)
        {
            if (device is IStorage)
            {
                IStorage storage = device as IStorage;

                XmlNode storageNode = node.SelectSingleNode("./Storage");
                storage.Storage.Video = storageNode.SelectSingleNode("./Video").InnerText;
                storage.Storage.Music = storageNode.SelectSingleNode("./Music").InnerText;
                storage.Storage.Book = storageNode.SelectSingleNode("./Book").InnerText;
                storage.Storage.Picture = storageNode.SelectSingleNode("./Picture").InnerText;
            }
        }
    }
}
