/*
 * Loads an XML device table through XMLHelper.Decryptdecompress and turns a device instance id or
 * a model string into a typed Device. The search methods find a ProductId in different parts of
 * the table: SearchPhone uses VID, Names and PIDs nodes, SearchStorage uses VEN and PROD nodes,
 * and ModalSearch and PostSearch use Modal nodes. Each of them hands that ProductId to the private
 * GenerateDevice. GenerateDevice picks a subclass from the matching Devices/Device entry and
 * copies its fields, then adds screen and storage data when the instance implements IScreen or
 * IStorage. The document is parsed once in the constructor, and every later call only runs XPath
 * queries against it.
 */
namespace CoreUtils.DeviceMgr.DTable
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Windows.Forms;
    using System.Management;

    using CoreUtils.Common;
    using DeviceType = DALMEVIA.PCSuit.DeviceConnectionLayer.DeviceType;
    using CoreUtils.DeviceMgr.Model;
    using Microsoft.Win32;
    using CoreUtils.DeviceMgr.Utility;
    using XMLHelper = DALMEVIA.PCSuit.DeviceConnectionLayer.Utility.XMLHelper;

    public class DeviceTable
    {
        /// <summary>
        /// Parsed table shared by every lookup; nothing in this class changes it after
        /// construction.
        /// </summary>
        private XmlDocument document;

        /// <summary>
        /// Checks the path before the private constructor parses it: a null or empty path throws
        /// ArgumentNullException and a path with no file throws FileNotFoundException, so the
        /// constructor is only reached for an existing file.
        /// </summary>
        public static DeviceTable Load(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException();
            }

            if (!File.Exists(path))
            {
                throw new FileNotFoundException();
            }

            return new DeviceTable(path);
        }

        private DeviceTable(string path)
        {
            document = XMLHelper.Decryptdecompress(path);
        }

        /// <summary>
        /// Looks under the VID node in up to three steps: the VID's own ProductId is required as a
        /// baseline, then a Names/Name entry whose Value pattern matches the device name wins, and
        /// otherwise a PIDs/PID entry equal to the PID overrides the baseline. Returns false with a
        /// null device when there is no VID-level ProductId or when GenerateDevice finds no Devices
        /// entry.
        /// </summary>
        public bool SearchPhone(string deviceId, out Device device)
        {
            string vid = DeviceHelper.GetVid(deviceId);
            string pid = DeviceHelper.GetPid(deviceId);
            string devName = DeviceHelper.GetName(deviceId);
            string xPath = null;
            string productId = null;
            XmlNode vidNode = null;
            
            // An empty VID skips the lookup, which leaves productId null so the method returns
            // false below.
            if (!string.IsNullOrEmpty(vid))
            {
                xPath = string.Format("//VID[@Value='{0}']", vid);
                vidNode = document.SelectSingleNode(xPath);
                if (vidNode != null)
                {
                    XmlNode productIdNode = vidNode.SelectSingleNode("./ProductId");
                    if (productIdNode != null)
                    {
                        productId = productIdNode.InnerText;
                    }
                }
            }

            // Without a VID-level ProductId the name and PID steps never run, even if they would
            // match; passing this check also means vidNode is non-null below.
            if (string.IsNullOrEmpty(productId))
            {
                device = null;
                return false;
            }

            XmlNode nameNode = null;
            if (!string.IsNullOrEmpty(devName))
            {
                xPath = "./Names/Name";
                XmlNodeList names = vidNode.SelectNodes(xPath);
                // Each Name can list several Value patterns; the break only leaves the Value loop,
                // and the block below then returns with that Name's ProductId, or with the
                // VID-level one when the Name has no ProductId element.
                for (int i = 0; i < names.Count; i++)
                {
                    xPath = "./Value";
                    XmlNodeList valueNodes = names.Item(i).SelectNodes(xPath);
                    foreach (XmlNode valueNode in valueNodes)
                    {
                        string v = valueNode.InnerText;
                        if (!string.IsNullOrEmpty(v))
                        {
                            // Value text is used as an unanchored regular expression, so it may
                            // match anywhere in the name: a Value "ABC" matches the name "XABC1".
                            Regex r = new Regex(v);
                            if (r.IsMatch(devName))
                            {
                                nameNode = names.Item(i);
                                break;
                            }
                        }
                    }

                    if (nameNode != null)
                    {
                        XmlNode productIdNode = nameNode.SelectSingleNode("./ProductId");
                        if (productIdNode != null)
                        {
                            productId = productIdNode.InnerText;
                        }

                        if (!string.IsNullOrEmpty(productId))
                        {
                            device = GenerateDevice(productId, deviceId);
                            // A name match is final: if GenerateDevice returns null the method
                            // returns false and does not fall back to the PID lookup.
                            return device != null;
                        }
                    }
                }
            }

            XmlNode pidNode = null;
            if (!string.IsNullOrEmpty(pid))
            {
                // Unlike the VID attribute lookup, the PID is compared with a child Value element
                // and must equal it exactly.
                xPath = string.Format("./PIDs/PID[Value='{0}']", pid);
                pidNode = vidNode.SelectSingleNode(xPath);
                if (pidNode != null)
                {
                    XmlNode productIdNode = pidNode.SelectSingleNode("./ProductId");
                    if (productIdNode != null)
                    {
                        productId = productIdNode.InnerText;
                    }
                }
            }

            // When no PID node matches, productId still holds the VID-level value, so the VID's
            // product is the fallback result.
            if (string.IsNullOrEmpty(productId))
            {
                device = null;
                return false;
            }

            device = GenerateDevice(productId, deviceId);

            if (device == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only WPD and USBSTOR ids are looked up. VEN and PROD Value attributes are both used as
        /// regexes: the vendor pattern is tested against the upper-cased vendor string and the
        /// product pattern against the product string as given. A miss still yields a non-null
        /// device, a UsbStorage for those two enumerators and a plain Device otherwise, and false
        /// is returned in both cases.
        /// </summary>
        public bool SearchStorage(string deviceId, out Device device)
        {
            DeviceEnumerator enumerator = DeviceHelper.GetDeviceEnumerator(deviceId);
            if (enumerator == DeviceEnumerator.WPD || enumerator == DeviceEnumerator.USBSTOR)
            {
                string ven = DeviceHelper.GetVen(deviceId);
                string prod = DeviceHelper.GetProd(deviceId);
                string xPath = null;
                xPath = "//VEN";
                XmlNodeList vens = document.SelectNodes(xPath);
                foreach (XmlNode v in vens)
                {
                    // Expects every VEN and PROD element to carry a Value attribute, since it is
                    // read without a check.
                    string vValue = v.Attributes["Value"].InnerText;
                    Regex vRegex = new Regex(vValue);
                    if(!string.IsNullOrEmpty(ven) && vRegex.IsMatch(ven.ToUpper()))
                    {
                        xPath = "./PROD";
                        XmlNodeList prods = v.SelectNodes(xPath);
                        foreach (XmlNode p in prods)
                        {
                            string pValue = p.Attributes["Value"].InnerText;
                            Regex pRegex = new Regex(pValue);
                            if (pRegex.IsMatch(prod))
                            {
                                XmlNode productIdNode = p.SelectSingleNode("./ProductId");
                                if (productIdNode != null)
                                {
                                    string productId = productIdNode.InnerText;
                                    if (!string.IsNullOrEmpty(productId))
                                    {
                                        device = GenerateDevice(productId, deviceId);
                                        // A PROD match whose product has no Devices entry does not
                                        // end the search; later PROD and VEN entries are still
                                        // tried.
                                        if (device != null)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            } 
                        }
                    }
                }
            
                device = new UsbStorage(deviceId);
                return false;
            }
            else
            {
                device = new Device(deviceId);
                return false;
            }
        }

        /// <summary>
        /// Refines a device that was already found, using a model string. Under the device's VID,
        /// the first Modals/Modal with a Value contained in the model and a non-empty ProductId
        /// decides the result. If that ProductId equals the current one nothing changes; otherwise
        /// the caller's reference is replaced by a new device with the same instance id. An empty
        /// model, or a device that is not IConnection, is left untouched.
        /// </summary>
        public void PostSearch(string modal, ref Device device)
        {
            if (string.IsNullOrEmpty(modal))
            {
                return;
            }

            if (device is IConnection)
            {
                string vid = DeviceHelper.GetVid(device.DeviceInstanceId);
                XmlNode vidNode = document.SelectSingleNode(string.Format("//VID[@Value='{0}']", vid));
                if (vidNode != null)
                {
                    XmlNodeList nameNodes = vidNode.SelectNodes("./Modals/Modal");
                    if (nameNodes != null)
                    {
                        foreach (XmlNode nameNode in nameNodes)
                        {
                            bool hint = false;
                            XmlNodeList valueNodes = nameNode.SelectNodes("./Value");
                            if (valueNodes != null)
                            {
                                foreach (XmlNode valueNode in valueNodes)
                                {
                                    string v = valueNode.InnerText;
                                    // Substring test, not a regex, after both sides are
                                    // upper-cased: model "ABC123X" matches the Value "c123".
                                    if (modal.ToUpper().Contains(v.ToUpper()))
                                    {
                                        //find it
                                        XmlNode productIdNode = nameNode.SelectSingleNode("./ProductId");
                                        if (productIdNode != null)
                                        {
                                            string productId = productIdNode.InnerText;
                                            if (!string.IsNullOrEmpty(productId))
                                            {
                                                hint = true;
                                                if (string.Equals(productId, device.ProductId))
                                                {
                                                    break;
                                                }
                                                else
                                                {
                                                    // GenerateDevice can return null, and then the
                                                    // caller's reference is kept as it is.
                                                    Device generated = GenerateDevice(productId, device.DeviceInstanceId);
                                                    if (generated != null)
                                                    {
                                                        device = generated;
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                // Stops at the first Modal that has a usable ProductId, whether or
                                // not the device was replaced; a matching Modal without one lets
                                // the search go on.
                                if (hint)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches every Modal element in the table, under any VID, for a Value contained
        /// case-insensitively in the model, and builds a device from the first match's ProductId.
        /// The model string itself becomes the device instance id, and an empty model returns
        /// false.
        /// </summary>
        public bool ModalSearch(string modal, out Device device)
        {
            if (string.IsNullOrEmpty(modal))
            {
                device = null;
                return false;
            }

            string productId = null;

            XmlNodeList nameNodes = document.SelectNodes("//Modal");
            if (nameNodes != null)
            {
                foreach (XmlNode nameNode in nameNodes)
                {
                    bool hint = false;
                    XmlNodeList valueNodes = nameNode.SelectNodes("./Value");
                    if (valueNodes != null)
                    {
                        foreach (XmlNode valueNode in valueNodes)
                        {
                            string v = valueNode.InnerText;
                            if (modal.ToUpper().Contains(v.ToUpper()))
                            {
                                //find it
                                XmlNode productIdNode = nameNode.SelectSingleNode("./ProductId");
                                // Unlike PostSearch, a ProductId element with empty text still
                                // counts as a hit here and ends the search.
                                if (productIdNode != null)
                                {
                                    productId = productIdNode.InnerText;
                                    hint = true;
                                    break;
                                }
                            }
                        }
                        if (hint)
                        {
                            break;
                        }
                    }
                }
            }

            if (productId != null)
            {
                device = GenerateDevice(productId, modal);
                return device != null;
            }

            device = null;
            return false;
        }

        /// <summary>
        /// Builds a device from a product id alone, giving it a fixed instance id string; returns
        /// null when the id is not in the table.
        /// </summary>
        public Device GenerateDevice(string productId)
        {
            string deviceInstanceId = @"USB\VID_8888&PID_8888\Android_Device";
            return GenerateDevice(productId, deviceInstanceId);
        }

        /// <summary>
        /// Finds the Devices/Device entry whose ProductId element exactly equals productId, and
        /// returns null if there is none. The integer in Type, cast to DeviceType, picks the
        /// subclass. Manufactory, Brand, Product, Alias, Support, SmallIconPath and LargeIconPath
        /// are read as required children, while Rotate and SD are optional.
        /// </summary>
        private Device GenerateDevice(string productId, string deviceInstanceId)
        {
            string xPath = null;
            Device device = null;
            DeviceType deviceType = DeviceType.Unknown;

            xPath = string.Format("//Devices/Device[ProductId='{0}']", productId);
            XmlNode deviceNode = document.SelectSingleNode(xPath);
            if (deviceNode == null)
            {
                return null;
            }

            deviceType = (DeviceType)int.Parse(deviceNode.SelectSingleNode("./Type").InnerText);
            switch (deviceType)
            {
                case DeviceType.Unknown:
                    device = new Device(deviceInstanceId);
                    break;
                case DeviceType.AndroidPhone:
                    device = new AndroidPhone(deviceInstanceId);
                    break;
                case DeviceType.Player:
                    device = new Player(deviceInstanceId);
                    break;
                case DeviceType.IPhone:
                    device = new IPhone(deviceInstanceId);
                    break;
                case DeviceType.UsbStorage:
                    device = new UsbStorage(deviceInstanceId);
                    break;
                case DeviceType.MP4:
                    device = new MP4(deviceInstanceId);
                    break;
                default:
                    break;
            }

            // Stored in lower case, although the XPath lookup above used productId as given.
            device.ProductId = productId.ToLower();
            device.Manifactor = deviceNode.SelectSingleNode("./Manufactory").InnerText;
            device.Brand = deviceNode.SelectSingleNode("./Brand").InnerText;
            device.Product = deviceNode.SelectSingleNode("./Product").InnerText;
            device.Alias = deviceNode.SelectSingleNode("./Alias").InnerText;
            device.Support = bool.Parse(deviceNode.SelectSingleNode("./Support").InnerText);
            device.SmallIconPath = deviceNode.SelectSingleNode("./SmallIconPath").InnerText;
            device.LargeIconPath = deviceNode.SelectSingleNode("./LargeIconPath").InnerText;
            XmlNode rotateNode = deviceNode.SelectSingleNode("./Rotate");
            if (rotateNode != null)
            {
                int rotateDeg = 0;
                // An unparsable Rotate leaves RotateDeg at 0, because TryParse sets its out value
                // to 0 on failure.
                int.TryParse(rotateNode.InnerText, out rotateDeg);
                device.RotateDeg = rotateDeg;
            }
            XmlNode sdNode = deviceNode.SelectSingleNode("./SD");
            if (sdNode != null)
            {
                // Replaces the default SD path that every Device constructor sets.
                device.SDPath = sdNode.InnerText;
            }

            string basePath = "http://static.example/files/devices/";
            // Non-empty icon names become full addresses by prefixing the fixed base path; empty
            // names stay empty.
            if (!string.IsNullOrEmpty(device.SmallIconPath))
            {
                device.SmallIconPath = string.Format("{0}{1}", basePath, device.SmallIconPath);
            }
            if (!string.IsNullOrEmpty(device.LargeIconPath))
            {
                device.LargeIconPath = string.Format("{0}{1}", basePath, device.LargeIconPath);
            }

            // Screen and storage data are added after the base properties, and only for types that
            // implement those interfaces.
            PostPropSceenSize(ref device, deviceNode);

            PostPropStrageSize(ref device, deviceNode);

            return device;
        }

        /// <summary>
        /// For IScreen devices, reads the required Screen element as width and height around a
        /// lower-case 'x', so "480x800" gives Width 480 and Height 800. Text that does not split
        /// into exactly two parts is ignored, and a half that fails to parse leaves its dimension
        /// unchanged.
        /// </summary>
        private void PostPropSceenSize(ref Device device, XmlNode deviceNode)
        {
            if (device is IScreen)
            {
                IScreen screen = device as IScreen;

                string screenSize = deviceNode.SelectSingleNode("./Screen").InnerText;
                if (!string.IsNullOrEmpty(screenSize))
                {
                    string[] widthAndHeight = screenSize.Split('x');
                    if (widthAndHeight.Length == 2)
                    {
                        int width = 0;
                        if (int.TryParse(widthAndHeight[0], out width))
                        {
                            screen.Screen.Width = width;
                        }
                        if (int.TryParse(widthAndHeight[1], out width))
                        {
                            screen.Screen.Height = width;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For IStorage devices, copies the Video, Music, Book and Picture texts; the Storage
        /// element and all four children must exist.
        /// </summary>
        private void PostPropStrageSize(ref Device device, XmlNode deviceNode)
        {
            if (device is IStorage)
            {
                IStorage storage = device as IStorage;

                XmlNode storageNode = deviceNode.SelectSingleNode("./Storage");
                storage.Storage.Video = storageNode.SelectSingleNode("./Video").InnerText;
                storage.Storage.Music = storageNode.SelectSingleNode("./Music").InnerText;
                storage.Storage.Book = storageNode.SelectSingleNode("./Book").InnerText;
                storage.Storage.Picture = storageNode.SelectSingleNode("./Picture").InnerText;
            }
        }
    }
}
