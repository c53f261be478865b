/*
 * Finds a device driver description in an XML map that Load reads through
 * XMLHelper.Decryptdecompress. Search narrows the map step by step: Rule nodes by the device's
 * VID, then the first of them whose PIDs is empty or contains the PID, then a ConnectionPair
 * picked by OS version and bit width with 0 as a wildcard, then the Driver node whose Guid that
 * pair names. GetUniversalDriver skips the rule steps and picks a Driver by a fixed Guid chosen
 * from the OS bit width. Both pass the Driver node to CreateDriver, which builds the Driver model,
 * and both return null when a lookup step finds no node.
 */
using System;
using System.Collections.Generic;
using CoreUtils.DeviceMgr.Model;
using CoreUtils.DeviceMgr.Utility;
using XMLHelper = DALMEVIA.PCSuit.DeviceConnectionLayer.Utility.XMLHelper;
using System.IO;
using System.Xml;

namespace CoreUtils.DeviceMgr.CPTable
{
    public class DriverTable
    {
        /// <summary>
        /// Parsed map, loaded once in the constructor and only read afterwards by every lookup.
        /// </summary>
        private XmlDocument staticMapFile;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static DriverTable Load(string path)
        {
            // 零参数合法性检查
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException();
            }
            // A missing file is reported here, before any decoding is attempted.
            if (!File.Exists(path))
            {
                throw new FileNotFoundException();
            }

            return new DriverTable(path);
        }

        /// <summary>
        /// Private, so Load is the only way to get an instance and its path checks always run
        /// first.
        /// </summary>
        private DriverTable(string path)
        {
            staticMapFile = XMLHelper.Decryptdecompress(path);
        }

        /// <summary>
        /// 根据OS和deviceInstanceId搜索对应的驱动程序
        /// </summary>
        /// <param name="deviceInstanceId"></param>
        /// <param name="os"></param>
        /// <returns></returns>
        public Driver Search(string deviceInstanceId, OSEnvironment os)
        {
            string vid = DeviceHelper.GetVid(deviceInstanceId);
            String pid = DeviceHelper.GetPid(deviceInstanceId);

            // 根据vid定位Rule节点
            string xpath = null;

            
            // The VID text goes straight into the XPath, and string equality with the VID element
            // text must match exactly.
            xpath = "//Rule[VID='" + vid + "']";
            
            XmlNodeList ruleNodeList = staticMapFile.SelectNodes(xpath);
            if (ruleNodeList == null)
            {
                return null;
            }

            // 遍历所有Rule节点，定位第一个PIDs为空或包含pid的Rule节点下的ConnectionPairs节点
            XmlNode connPairsNode = null;
            foreach (XmlNode ruleNode in ruleNodeList)
            {
                xpath = "./PIDs";
                string pids = ruleNode.SelectSingleNode(xpath).InnerText;
                // The first Rule in document order that passes wins. An empty PIDs accepts every
                // PID of that VID, so such a rule placed before a specific one hides it. Contains
                // is a substring test on the whole PIDs text, so for PIDs "1234,5678" the PID
                // "5678" matches.
                if (string.IsNullOrEmpty(pids) || pids.Contains(pid))
                {
                    xpath = "./ConnectionPairs";
                    connPairsNode = ruleNode.SelectSingleNode(xpath);
                    break;
                }
            }
            // Reached when no Rule has this VID or none of those rules accepts the PID.
            if (connPairsNode == null)
            {
                return null;
            }

            // 根据OS定位对应ConnectionPair节点
            int ver = (int)os.OSVersion;
           

            // The enum values are compared as decimal text with the Version and Bit element text.
            string osver = ver.ToString();
            string osbit = ((int)os.OSBit).ToString();


            XmlNode connPairNode = null;

            // The most specific pair is tried first. A pair marked 0/0 is therefore chosen only
            // when no pair names this version or bit.
            xpath = "./ConnectionPair[Version='" + osver + "' and Bit='" + osbit + "']";//完全匹配的Node
            connPairNode = connPairsNode.SelectSingleNode(xpath);
            if (connPairNode == null)
            {
                // For version V and bit B the order tried is V/B, V/0, 0/B, 0/0, so a pair naming
                // only the version wins over one naming only the bit.
                xpath = "./ConnectionPair[Version='" + osver + "' and Bit='0']";
                connPairNode = connPairsNode.SelectSingleNode(xpath);//OS Version匹配的,Bit无限制的Node
                if (connPairNode == null)
                {
                    xpath = "./ConnectionPair[Version='0' and Bit='" + osbit + "']";
                    connPairNode = connPairsNode.SelectSingleNode(xpath);//OS Bit匹配的,Version无限制的Node
                    if (connPairNode == null)
                    {
                        xpath = "./ConnectionPair[Version='0' and Bit='0']";
                        connPairNode = connPairsNode.SelectSingleNode(xpath);//没有OS限制的Node
                    }
                }
            }

            // None of the four combinations exists under this rule's ConnectionPairs.
            if (connPairNode == null)
            {
                return null;
            }

            // 根据Driver定位对应的Driver节点
            string driver = connPairNode.SelectSingleNode("./Driver").InnerText;
            // The search uses "//", so the Driver node may sit anywhere in the map, and the first
            // one in document order with this Guid is taken.
            xpath = "//Driver[Guid='" + driver + "']";
            XmlNode driverNode = staticMapFile.SelectSingleNode(xpath);
            if (driverNode == null)
            {
                return null;
            }
            #region 迁移到static map

            return CreateDriver(driverNode);

            #endregion
        }

        /// <summary>
        /// Throws FormatException when Guid or a numeric field is not parseable. Numeric text is
        /// cast to the enums without checking that it names a defined member.
        /// </summary>
        private Driver CreateDriver(XmlNode driverNode)
        {
            string guid = driverNode.SelectSingleNode("./Guid").InnerText;
            Guid driverGuid = new Guid(guid);

            string type = driverNode.SelectSingleNode("./Type").InnerText;
            DriverType driverType = (DriverType)Convert.ToInt32(type);

            // 生成DriverInterfaces
            List<DriverInterface> driverInterfaces = new List<DriverInterface>();
            // No Interface nodes gives an empty interface list, not null.
            XmlNodeList interfaceNodeList = driverNode.SelectNodes("./Interfaces/Interface");
            foreach (XmlNode interfaceNode in interfaceNodeList)
            {
                string installPath = interfaceNode.SelectSingleNode("./InstallPath").InnerText;
                string fe = interfaceNode.SelectSingleNode("./FileExt").InnerText;
                FileExt fileExt = (FileExt)Convert.ToInt32(fe);
                driverInterfaces.Add(new DriverInterface(installPath, fileExt));
            }

            // 生成Location
            string BASE_URL = "http://static.example/files/drivers_v3/";
            XmlNode locationNode = driverNode.SelectSingleNode("./Location");
            string path = locationNode.SelectSingleNode("./Path").InnerText;
            string _type = locationNode.SelectSingleNode("./Type").InnerText;
            LocationType locationType = (LocationType)Convert.ToInt32(_type);
            // Only Remote locations get BASE_URL prepended, with no separator added. Other
            // location types keep Path exactly as stored.
            if (locationType == LocationType.Remote)
            {
                path = string.Format("{0}{1}", BASE_URL, path);
            }
            Location location = new Location(locationType, path);

            return new Driver(driverType, driverGuid, driverInterfaces, location);
        }

        /// <summary>
        /// 获取Universal版本的驱动
        /// </summary>
        /// <param name="os"></param>
        /// <returns></returns>
        public Driver GetUniversalDriver(OSEnvironment os)
        {
            string guid = null;
            // Any OSBit value other than OS64Bits takes the second Guid.
            if (os.OSBit == OSBit.OS64Bits)
            {
                guid = "12345678-1234-1234-1234-123456789222";
            }
            else
            {
                guid = "12345678-1234-1234-1234-123456789111";
            }
            string xpath = "//Driver[Guid='" + guid + "']";
            XmlNode driverNode = staticMapFile.SelectSingleNode(xpath);

            // Null when the map holds no Driver with that Guid.
            if (driverNode == null)
            {
                return null;
            }
            #region 迁移到static map

            return CreateDriver(driverNode);

            #endregion
        }

    }
}
