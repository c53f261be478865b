/*
 * Reads a device description table from an XML file and turns a Windows device instance id into a
 * typed Device object filled with maker, brand, product, icon, screen, USB connection and storage
 * details. Load checks the path, and the private constructor keeps the document returned by
 * XMLHelper.DecryptXml; every later lookup queries that one document. SearchPhone walks the VID,
 * PID and name entries in order, SearchStorage matches vendor and product patterns, and PostSearch
 * can later refine an IConnection device from a model string. Each level builds a new object
 * through GenerateDevice, which copies the filled-in text fields of the less specific level, so a
 * more specific entry overrides only the values it provides. Screen and USB connection details are
 * shared definitions keyed by Guid, pulled in by the Retrieve helpers.
 */
using System;
using System.Xml;
using System.IO;
using System.Xml.Schema;

using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;
using DeviceHelper = CoreUtils.DeviceMgr.Utility.DeviceHelper;
using DeviceEnumerator = CoreUtils.DeviceMgr.Utility.DeviceEnumerator;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.DTable
{
    /// <summary>
    /// Holds one loaded table; the search methods only read the document and never change it.
    /// </summary>
    public class DeviceTable
    {
        /// <summary>
        /// Set once in the constructor and only queried afterwards.
        /// </summary>
        private XmlDocument document;

        /// <summary>
        /// 加载设备表
        /// </summary>
        /// <param name="path">设备表物理路径</param>
        /// <returns>一个设备表</returns>
        public static DeviceTable Load(string path)
        {
            // A null or empty path is rejected with ArgumentNullException before any file access.
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException();
            }
            // Existence is checked here, before the constructor opens the reader.
            if (!File.Exists(path))
            {
                throw new FileNotFoundException();
            }
            return new DeviceTable(path);
        }

        private DeviceTable(string path)
        {
            // The reader is disposed as soon as DecryptXml returns, so the returned document must
            // already hold everything it needs.
            using (XmlTextReader reader = new XmlTextReader(path))
            {
                document = XMLHelper.DecryptXml(reader);
            }
        }

        /// <summary>
        /// 搜索手机
        /// </summary>
        /// <param name="deviceId">Device Instance Id</param>
        /// <param name="device">out 参数，返回特定的设备信息对象</param>
        /// <returns>如果在表中没有匹配信息，则返回false，否则返回true</returns>
        public bool SearchPhone(string deviceId, out Device device)
        {
            // DeviceHelper cuts the VID, PID and name out of the instance id; an empty PID or name
            // ends the search at an earlier level.
            string xpath = null;
            string vid = DeviceHelper.GetVid(deviceId);
            string pid = DeviceHelper.GetPid(deviceId);
            string name = DeviceHelper.GetName(deviceId);

            #region VID
            //VID
            string manifactor = null;
            string brand = null;
            string product = null;
            string productId = null;
            bool support = false;
            string alias = null;
            DeviceType type = DeviceType.Unknown;
            string smallIconPath = null;
            string largeIconPath = null;
            #endregion

            // Without a VID nothing can be matched, so device is null; this and a missing VID
            // entry are the only two places this method returns false.
            if (string.IsNullOrEmpty(vid))
            {
                device = null;
                return false;
            }

            // The VID is matched by exact attribute equality anywhere in the document, and
            // SelectSingleNode takes the first entry in document order.
            xpath = string.Format("//VID[@Value='{0}']", vid);
            XmlNode vidNode = document.SelectSingleNode(xpath);

            if (vidNode == null)
            {
                device = null;
                return false;
            }

            // Each Information element must hold all nine children: a missing one makes
            // SelectSingleNode return null and reading InnerText throws NullReferenceException;
            // Support must parse with bool.Parse and Type with int.Parse.
            manifactor = vidNode.SelectSingleNode("./Information/Manufactory").InnerText;
            brand = vidNode.SelectSingleNode("./Information/Brand").InnerText;
            product = vidNode.SelectSingleNode("./Information/Product").InnerText;
            productId = vidNode.SelectSingleNode("./Information/ProductId").InnerText;
            support = bool.Parse(vidNode.SelectSingleNode("./Information/Support").InnerText);
            alias = vidNode.SelectSingleNode("./Information/Alias").InnerText;
            type = (DeviceType)int.Parse(vidNode.SelectSingleNode("./Information/Type").InnerText);
            smallIconPath = vidNode.SelectSingleNode("./Information/SmallIconPath").InnerText;
            largeIconPath = vidNode.SelectSingleNode("./Information/LargeIconPath").InnerText;

            // There is no base device at the VID level, so the object starts from what its
            // constructor set, and empty text values below leave that in place.
            Device vidDevice = GenerateDevice(type, deviceId, null);
            if (!string.IsNullOrEmpty(manifactor))
            {
                vidDevice.Manifactor = manifactor;
            }
            if (!string.IsNullOrEmpty(brand))
            {
                vidDevice.Brand = brand;
            }
            if (!string.IsNullOrEmpty(product))
            {
                vidDevice.Product = product;
            }
            if (!string.IsNullOrEmpty(productId))
            {
                vidDevice.ProductId = productId;
            }

            // Support is always assigned, because it is a bool and GenerateDevice never carries it
            // over from a base device.
            vidDevice.Support = support;

            if (!string.IsNullOrEmpty(alias))
            {
                vidDevice.Alias = alias;
            }
            if (!string.IsNullOrEmpty(smallIconPath))
            {
                vidDevice.SmallIconPath = smallIconPath;
            }
            if (!string.IsNullOrEmpty(largeIconPath))
            {
                vidDevice.LargeIconPath = largeIconPath;
            }

            // These helpers read data only when the generated type implements IScreen, IConnection
            // or IStorage, so the Type value decides which of the node's Screen, UsbConnection and
            // Storage children must exist.
            RetrieveScreen(ref vidDevice, vidNode);
            RetrieveUsbConnection(ref vidDevice, vidNode);
            RetrieveStorage(ref vidDevice, vidNode);

            //如果没有PID，直接返回
            if (string.IsNullOrEmpty(pid))
            {
                device = vidDevice;
                return true;
            }

            // The PID is looked up only among this VID's own PIDs children, so the same PID value
            // under another VID is ignored.
            xpath = string.Format("./PIDs/PID[@Value='{0}']", pid);
            XmlNode pidNode = vidNode.SelectSingleNode(xpath);
            // An unknown PID still counts as found and returns the VID-level device with true.
            if (pidNode == null)
            {
                device = vidDevice;
                return true;
            }

            #region PID
            //PID
            manifactor = pidNode.SelectSingleNode("./Information/Manufactory").InnerText;
            brand = pidNode.SelectSingleNode("./Information/Brand").InnerText;
            product = pidNode.SelectSingleNode("./Information/Product").InnerText;
            productId = pidNode.SelectSingleNode("./Information/ProductId").InnerText;
            support = bool.Parse(pidNode.SelectSingleNode("./Information/Support").InnerText);
            alias = pidNode.SelectSingleNode("./Information/Alias").InnerText;
            type = (DeviceType)int.Parse(pidNode.SelectSingleNode("./Information/Type").InnerText);
            smallIconPath = pidNode.SelectSingleNode("./Information/SmallIconPath").InnerText;
            largeIconPath = pidNode.SelectSingleNode("./Information/LargeIconPath").InnerText;
            #endregion

            // The PID-level object is a new instance built from the VID result: its non-empty text
            // fields are copied first, then the PID entry's own non-empty values replace them. For
            // example, VID Brand A with PID Brand empty and Product P gives Brand A and Product P.
            Device pidDevice = GenerateDevice(type, deviceId, vidDevice);
            if (!string.IsNullOrEmpty(manifactor))
            {
                pidDevice.Manifactor = manifactor;
            }
            if (!string.IsNullOrEmpty(brand))
            {
                pidDevice.Brand = brand;
            }
            if (!string.IsNullOrEmpty(product))
            {
                pidDevice.Product = product;
            }
            if (!string.IsNullOrEmpty(productId))
            {
                pidDevice.ProductId = productId;
            }
            pidDevice.Support = support;
            if (!string.IsNullOrEmpty(alias))
            {
                pidDevice.Alias = alias;
            }
            if (!string.IsNullOrEmpty(smallIconPath))
            {
                pidDevice.SmallIconPath = smallIconPath;
            }
            if (!string.IsNullOrEmpty(largeIconPath))
            {
                pidDevice.LargeIconPath = largeIconPath;
            }
            // Screen, USB and storage details come only from the PID node, because GenerateDevice
            // copies text fields alone from the VID device.
            RetrieveScreen(ref pidDevice, pidNode);
            RetrieveUsbConnection(ref pidDevice, pidNode);
            RetrieveStorage(ref pidDevice, pidNode);

            //如果没名称，则直接返回
            if (string.IsNullOrEmpty(name))
            {
                device = pidDevice;
                return true;
            }

            // Name values are regular expressions tried in document order; the first one that
            // matches wins and later ones are not tested.
            xpath = "./Names/Name[@Value]";
            XmlNode nameNode = null;

            foreach (XmlNode node in pidNode.SelectNodes(xpath))
            {
                string value = node.Attributes["Value"].Value;
                // Empty patterns are skipped, since an empty Regex matches any string.
                if (!string.IsNullOrEmpty(value))
                {
                    // A pattern that is not a valid regular expression makes the Regex constructor
                    // throw ArgumentException. IsMatch is unanchored, so pattern ABC matches name
                    // XABCY unless the table adds ^ and $.
                    var rgx = new System.Text.RegularExpressions.Regex(value);

                    if (rgx.IsMatch(name))
                    {
                        nameNode = node;
                        break;
                    }
                }
            }

            // When no name pattern matches, the PID-level result is kept and the search still
            // returns true.
            if (nameNode == null)
            {
                device = pidDevice;
                return true;
            }

            #region PID-Name
            //PID-Name
            manifactor = nameNode.SelectSingleNode("./Information/Manufactory").InnerText;
            brand = nameNode.SelectSingleNode("./Information/Brand").InnerText;
            product = nameNode.SelectSingleNode("./Information/Product").InnerText;
            productId = nameNode.SelectSingleNode("./Information/ProductId").InnerText;
            support = bool.Parse(nameNode.SelectSingleNode("./Information/Support").InnerText);
            alias = nameNode.SelectSingleNode("./Information/Alias").InnerText;
            type = (DeviceType)int.Parse(nameNode.SelectSingleNode("./Information/Type").InnerText);
            smallIconPath = nameNode.SelectSingleNode("./Information/SmallIconPath").InnerText;
            largeIconPath = nameNode.SelectSingleNode("./Information/LargeIconPath").InnerText;
            #endregion

            // Same layering again: name-level values override PID-level ones, which in turn were
            // built on the VID level.
            Device nameDevice = GenerateDevice(type, deviceId, pidDevice);
            if (!string.IsNullOrEmpty(manifactor))
            {
                nameDevice.Manifactor = manifactor;
            }
            if (!string.IsNullOrEmpty(brand))
            {
                nameDevice.Brand = brand;
            }
            if (!string.IsNullOrEmpty(product))
            {
                nameDevice.Product = product;
            }
            if (!string.IsNullOrEmpty(productId))
            {
                nameDevice.ProductId = productId;
            }
            nameDevice.Support = support;
            if (!string.IsNullOrEmpty(alias))
            {
                nameDevice.Alias = alias;
            }
            if (!string.IsNullOrEmpty(smallIconPath))
            {
                nameDevice.SmallIconPath = smallIconPath;
            }
            if (!string.IsNullOrEmpty(largeIconPath))
            {
                nameDevice.LargeIconPath = largeIconPath;
            }
            RetrieveScreen(ref nameDevice, nameNode);
            RetrieveUsbConnection(ref nameDevice, nameNode);
            RetrieveStorage(ref nameDevice, nameNode);

            // The deepest level reached is the one handed back.
            device = nameDevice;
            return true;
        }

        /// <summary>
        /// 搜索存储设备
        /// </summary>
        /// <param name="deviceId">Device Instance Id</param>
        /// <param name="device">out 参数，返回特定的设备信息对象</param>
        /// <returns>如果在表中没有匹配信息，则返回false，否则返回true</returns>
        public bool SearchStorage(string deviceId, out Device device)
        {
            // Only WPD and USBSTOR enumerators are looked up; any other id gives a plain Device of
            // Unknown type and false.
            if (DeviceHelper.GetDeviceEnumerator(deviceId) == DeviceEnumerator.WPD ||
                DeviceHelper.GetDeviceEnumerator(deviceId) == DeviceEnumerator.USBSTOR)
            {
                // defaultDevice collects the matched text values for the typed result; when
                // nothing matches it is still passed to GenerateDevice, which copies only its
                // non-empty text fields.
                var defaultDevice = new Device(deviceId);
                string ven = DeviceHelper.GetVen(deviceId);
                string prod = DeviceHelper.GetProd(deviceId);
                string xpath = null;

                xpath = "//VEN";
                // VEN entries are gathered from the whole document, and each Value attribute is
                // used as a regular expression; an entry without Value makes Attributes["Value"]
                // null and the InnerText access throws.
                var venNodes = document.SelectNodes(xpath);
                foreach (XmlNode venNode in venNodes)
                {
                    var xpath1 = venNode.Attributes["Value"].InnerText;
                    var venRgx = new System.Text.RegularExpressions.Regex(xpath1);
                    // A null or empty vendor skips every entry, so the loop falls through to the
                    // UsbStorage fallback.
                    if (!string.IsNullOrEmpty(ven))
                    {
                        // The vendor is upper-cased before matching while the product string is
                        // matched as given, so an upper-case pattern ABC matches vendor abc, but
                        // product patterns must fit the product's own casing. A null prod makes
                        // IsMatch throw ArgumentNullException.
                        if (venRgx.IsMatch(ven.ToUpper()))
                        {
                            xpath = "./PROD";
                            // Only PROD children of the matched vendor are tried; if none matches,
                            // the outer loop goes on to the next VEN entry.
                            var prodNodes = venNode.SelectNodes(xpath);
                            foreach (XmlNode prodNode in prodNodes)
                            {
                                var xpath2 = prodNode.Attributes["Value"].InnerText;
                                var prodRgx = new System.Text.RegularExpressions.Regex(xpath2);
                                if (prodRgx.IsMatch(prod))
                                {
                                    // Unlike SearchPhone, these values are assigned even when
                                    // empty, and ProductId and Support are never read here; the
                                    // first matching vendor and product pair ends the search with
                                    // true.
                                    defaultDevice.Manifactor = prodNode.SelectSingleNode("./Information/Manufactory").InnerText;
                                    defaultDevice.Brand = prodNode.SelectSingleNode("./Information/Brand").InnerText;
                                    defaultDevice.Product = prodNode.SelectSingleNode("./Information/Product").InnerText;
                                    defaultDevice.Alias = prodNode.SelectSingleNode("./Information/Alias").InnerText;
                                    defaultDevice.SmallIconPath = prodNode.SelectSingleNode("./Information/SmallIconPath").InnerText;
                                    defaultDevice.LargeIconPath = prodNode.SelectSingleNode("./Information/LargeIconPath").InnerText;
                                    var type = (DeviceType)int.Parse(prodNode.SelectSingleNode("./Information/Type").InnerText);
                                    // The typed result is built from defaultDevice, so empty
                                    // values assigned above are not copied and the new object
                                    // keeps whatever its constructor set for them.
                                    var result = GenerateDevice(type, deviceId, defaultDevice);
                                    RetrieveScreen(ref result, prodNode);
                                    RetrieveUsbConnection(ref result, prodNode);
                                    RetrieveStorage(ref result, prodNode);
                                    device = result;
                                    return true;
                                }
                            }

                        }
                    }
                }
                // No match still hands back a UsbStorage object, together with false.
                device = GenerateDevice(DeviceType.UsbStorage, deviceId, defaultDevice);
                return false;
            }
            else
            {
                device = GenerateDevice(DeviceType.Unknown, deviceId, null);
                return false;
            }
        }

        /// <summary>
        /// Refines a device already returned by a search using a model string. Only IConnection
        /// devices are touched, and only Modal entries under the device's own VID are checked with
        /// a substring test. Every matching Modal is applied in document order, so a later match
        /// overrides values set by an earlier one.
        /// </summary>
        public void PostSearch(string modal, ref Device device)
        {
            // A null or empty model leaves the device unchanged.
            if (string.IsNullOrEmpty(modal))
            {
                return;
            }

            if (device is IConnection)
            {
                // The VID is taken again from the device's own instance id; a device whose VID is
                // not in the table is left unchanged.
                string vid = DeviceHelper.GetVid(device.DeviceInstanceId);
                XmlNode vidNode = document.SelectSingleNode(string.Format("//VID[@Value='{0}']", vid));

                if (vidNode == null)
                {
                    return;
                }

                XmlNodeList modalNodes = vidNode.SelectNodes("./Modals/Modal[@Value]");

                if (modalNodes == null)
                {
                    return;
                }

                foreach (XmlNode modalNode in modalNodes)
                {
                    var value = modalNode.Attributes["Value"].InnerText;

                    // The model is upper-cased but Value is not, so a Value needs upper-case
                    // letters to match: model abc-12 becomes ABC-12 and contains Value C-1. An
                    // empty Value matches every model.
                    if (modal.ToUpper().Contains(value))
                    {
                        string manifactor = modalNode.SelectSingleNode("./Information/Manufactory").InnerText;
                        string brand = modalNode.SelectSingleNode("./Information/Brand").InnerText;
                        string product = modalNode.SelectSingleNode("./Information/Product").InnerText;
                        string productId = modalNode.SelectSingleNode("./Information/ProductId").InnerText;
                        bool support = bool.Parse(modalNode.SelectSingleNode("./Information/Support").InnerText);
                        string alias = modalNode.SelectSingleNode("./Information/Alias").InnerText;
                        string smallIconPath = modalNode.SelectSingleNode("./Information/SmallIconPath").InnerText;
                        string largeIconPath = modalNode.SelectSingleNode("./Information/LargeIconPath").InnerText;
                        DeviceType type = (DeviceType)int.Parse(modalNode.SelectSingleNode("./Information/Type").InnerText);

                        //If types are inconsitency, then regenerate it.
                        if (!IsSameType(type, device))
                        {
                            // The replacement is built with the old device as its base, so
                            // non-empty text fields carry over while Support, screen, connection
                            // and storage do not; they are set again below from the Modal node,
                            // and the ref parameter lets the caller see the new object.
                            device = GenerateDevice(type, device.DeviceInstanceId, device);
                        }

                        if (!string.IsNullOrEmpty(manifactor))
                        {
                            device.Manifactor = manifactor;
                        }
                        if (!string.IsNullOrEmpty(brand))
                        {
                            device.Brand = brand;
                        }
                        if (!string.IsNullOrEmpty(product))
                        {
                            device.Product = product;
                        }
                        if (!string.IsNullOrEmpty(productId))
                        {
                            device.ProductId = productId;
                        }

                        device.Support = support;

                        if (!string.IsNullOrEmpty(alias))
                        {
                            device.Alias = alias;
                        }
                        if (!string.IsNullOrEmpty(smallIconPath))
                        {
                            device.SmallIconPath = smallIconPath;
                        }
                        if (!string.IsNullOrEmpty(largeIconPath))
                        {
                            device.LargeIconPath = largeIconPath;
                        }

                        // The call order differs from SearchPhone, but the three helpers each fill
                        // a separate part of the device.
                        RetrieveScreen(ref device, modalNode);
                        RetrieveStorage(ref device, modalNode);
                        RetrieveUsbConnection(ref device, modalNode);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the concrete Device subclass for type, then copies from baseDevice those of its
        /// seven text fields that are non-empty. Support, screen, USB connection and storage are
        /// never copied, so callers set or retrieve them afterwards. A null baseDevice returns the
        /// bare new object.
        /// </summary>
        private Device GenerateDevice(DeviceType type, string deviceId, Device baseDevice)
        {
            Device result = null;

            switch (type)
            {
                case DeviceType.Unknown:
                    {
                        result = new Device(deviceId);
                        break;
                    }
                case DeviceType.AndroidPhone:
                    {
                        result = new AndroidPhone(deviceId);
                        break;
                    }
                case DeviceType.Player:
                    {
                        result = new Player(deviceId);
                        break;
                    }
                case DeviceType.IPhone:
                    {
                        result = new IPhone(deviceId);
                        break;
                    }
                case DeviceType.UsbStorage:
                    {
                        result = new UsbStorage(deviceId);
                        break;
                    }
                case DeviceType.MP4:
                    {
                        result = new MP4(deviceId);
                        break;
                    }
            }

            // Empty base values are skipped so the new object keeps whatever its constructor set
            // instead of blank strings.
            if (baseDevice != null)
            {
                if (!string.IsNullOrEmpty(baseDevice.Manifactor))
                {
                    result.Manifactor = baseDevice.Manifactor;
                }

                if (!string.IsNullOrEmpty(baseDevice.Brand))
                {
                    result.Brand = baseDevice.Brand;
                }

                if (!string.IsNullOrEmpty(baseDevice.Product))
                {
                    result.Product = baseDevice.Product;
                }

                if (!string.IsNullOrEmpty(baseDevice.ProductId))
                {
                    result.ProductId = baseDevice.ProductId;
                }

                if (!string.IsNullOrEmpty(baseDevice.Alias))
                {
                    result.Alias = baseDevice.Alias;
                }

                if (!string.IsNullOrEmpty(baseDevice.SmallIconPath))
                {
                    result.SmallIconPath = baseDevice.SmallIconPath;
                }

                if (!string.IsNullOrEmpty(baseDevice.LargeIconPath))
                {
                    result.LargeIconPath = baseDevice.LargeIconPath;
                }
            }

            return result;
        }

        /// <summary>
        /// True only when the object's runtime type already fits type. DeviceType.Unknown is not
        /// listed, so for it the result is always false and PostSearch rebuilds the device as a
        /// plain Device. The checks use is, so a subclass of one of these classes also counts as
        /// matching.
        /// </summary>
        private bool IsSameType(DeviceType type, Device device)
        {
            return
                ((type == DeviceType.AndroidPhone) && (device is AndroidPhone)) ||
                ((type == DeviceType.IPhone) && (device is IPhone)) ||
                ((type == DeviceType.MP4) && (device is MP4)) ||
                ((type == DeviceType.Player) && (device is Player)) ||
                ((type == DeviceType.UsbStorage) && (device is UsbStorage));
        }

        /// <summary>
        /// The node's Screen child holds a Guid; Width and Height come from the Screens/Screen
        /// entry with that Guid anywhere in the document, so several devices can point at one
        /// definition. Both values must parse as int.
        /// </summary>
        private void RetrieveScreen(ref Device device, XmlNode node)
        {
            //Retrieve the screen
            if (device is IScreen)
            {
                IScreen s = device as IScreen;
                XmlNode screenNode = node.SelectSingleNode("./Screen");
                string screenId = screenNode.InnerText;
                XmlNode screenInfoNode = document.SelectSingleNode(string.Format("//Screens/Screen[@Guid='{0}']", screenId));
                s.Screen.Width = int.Parse(screenInfoNode.SelectSingleNode("./Width").InnerText);
                s.Screen.Height = int.Parse(screenInfoNode.SelectSingleNode("./Height").InnerText);
            }
        }

        /// <summary>
        /// The node's UsbConnection child holds a Guid into the shared UsbConnections list; Debug
        /// and Id are read from attributes of that entry, and each UsbConnectionMode child adds one
        /// mode.
        /// </summary>
        private void RetrieveUsbConnection(ref Device device, XmlNode node)
        {
            //Retrieve the usb connection
            if (device is IConnection)
            {
                IConnection c = device as IConnection;
                // A device kept by PostSearch already holds modes; the node's list replaces them.
                c.UsbConnection = UsbConnection.Default;
                XmlNode usbNode = node.SelectSingleNode("./UsbConnection");
                string usbId = usbNode.InnerText;
                XmlNode usbInfoNode = document.SelectSingleNode(string.Format("//UsbConnections/UsbConnection[@Guid='{0}']", usbId));
                //Retrieve the debug
                c.UsbConnection.Debug = bool.Parse(usbInfoNode.Attributes["Debug"].InnerText);
                //Retrieve the Id
                c.UsbConnection.Id = usbInfoNode.Attributes["Id"].InnerText;

                //Retrieve the mode list
                XmlNodeList modeNodes = usbInfoNode.SelectNodes("./UsbConnectionMode");
                // With no UsbConnectionMode children the list is empty and the loop adds nothing.
                if (modeNodes != null)
                {
                    foreach (XmlNode modeNode in modeNodes)
                    {
                        //Mode
                        string mode = modeNode.InnerText;
                        // Selected is optional and counts as false when the attribute is absent.
                        bool selected = false;
                        //If mode select is selected
                        if (modeNode.Attributes["Selected"] != null)
                        {
                            selected = bool.Parse(modeNode.Attributes["Selected"].InnerText);
                        }
                        UsbConnectionMode m = new UsbConnectionMode(mode, selected);
                        c.UsbConnection.AddMode(m);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike screen and USB data, storage values sit inline in the node rather than behind a
        /// Guid; the Video, Music, Book and Picture children are all required once the device
        /// implements IStorage.
        /// </summary>
        private void RetrieveStorage(ref Device device, XmlNode node)
        {
            //Retrieve the storage
            if (device is IStorage)
            {
                IStorage s = device as IStorage;
                XmlNode storageNode = node.SelectSingleNode("./Storage");
                s.Storage.Video = storageNode.SelectSingleNode("./Video").InnerText;
                s.Storage.Music = storageNode.SelectSingleNode("./Music").InnerText;
                s.Storage.Book = storageNode.SelectSingleNode("./Book").InnerText;
                s.Storage.Picture = storageNode.SelectSingleNode("./Picture").InnerText;
            }
        }
    }
}
