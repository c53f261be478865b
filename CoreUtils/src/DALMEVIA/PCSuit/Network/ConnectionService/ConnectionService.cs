using System;
using System.Net.Sockets;
using CoreUtils.DeviceMgr.Model;
using CoreUtils.Common;
namespace DALMEVIA.PCSuit.Network.ConnectionService
{
    /// <summary>
    /// Describes one detected device, which starts as TYPE.UNKNOWN with State NOTSET until
    /// detection fills it in.
    /// </summary>
    public class DeviceInfo
    {
        public String Name;
        public enum STATE { ONLINE, OFFLINE, UNKNOWN, NOTSET }
        public STATE State;
        public enum TYPE { HANDSET, EMULATOR, USBSTORAGE, WIFIDEVICE, UNKNOWN, CDROM }
        public TYPE Type;
        public String Model;
        public String Brand;
        public bool isMatchCompositeDevice;
        public DeviceInfo()
        {
            State = STATE.NOTSET;
            Type = TYPE.UNKNOWN;
        }
    }

    public class AutoConnectInfo
    {
        public string id;
        public string key;

        /// <summary>
        /// Equal when ids match, or when compared with a plain string equal to id, so a list can be
        /// searched by id alone.
        /// </summary>
        public override bool Equals(object obj)
        {
            var stub = obj as AutoConnectInfo;
            if (stub == null)
            {
                if (obj is string)
                {
                    if (id == obj.ToString())
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    return false;
                }
            }
            if (stub.id.Equals(this.id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Packs the last up to four characters of id into an int. Each character is shifted by its
        /// absolute index times 8, and C# keeps only the low five bits of an int shift count. For
        /// "ab" this gives 97 + (98 &lt;&lt; 8) = 25185.
        /// </summary>
        public override int GetHashCode()
        {
            // A null or empty id hashes to 0.
            if (string.IsNullOrEmpty(id))
            {
                return 0;
            }
            // The loop takes at most four characters, counting back from the end.
            int len = id.Length > 4 ? 4 : id.Length;
            int sum = 0;
            for (int i = id.Length - 1; i > id.Length - len - 1; i--)
            {
                sum = sum + (((int)id[i]) << ((i) * 8));
            }
            return sum;
        }
    }

    /// <summary>
    /// Detail info of connected android device
    /// </summary>
    public class ConntectedDevice
    {
        /// <summary>
        /// Device serial no
        /// </summary>
        public string id;
        /// <summary>
        /// IP address of device
        /// </summary>
        public string ip;
        /// <summary>
        /// Connect time
        /// </summary>
        public DateTime time;
    }

    /// <summary>
    /// Install result
    /// </summary>
    public class InstallResult : EventArgs
    {
        public INSTALL_STATE State;
    }

    /// <summary>
    /// General Device structure 
    /// </summary>
    public class GeneralDevice
    {
        /// <summary>
        /// name is the device path; for storage devices it is the disk root that copies compare
        /// paths against.
        /// </summary>
        public string name;
        public string displayName;
        public string nickName;
        public Device physicalDevice;
        public DeviceInfo.TYPE Type;
        public DeviceInfo.STATE State;
        public GeneralDevice()
        {
            Type = DeviceInfo.TYPE.UNKNOWN;
            State = DeviceInfo.STATE.NOTSET;
        }

        /// <summary>
        /// Shallow copy: physicalDevice and other references stay shared with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    /// <summary>
    /// The extend local storage device, like SD card or USB disk
    /// </summary>
    public class StorageDevice : GeneralDevice
    {
        /// <summary>
        /// Storage devices count as already connected; handsets start as not yet connected.
        /// </summary>
        public StorageDevice()
        {
            Type = DeviceInfo.TYPE.USBSTORAGE;
            isEverSuccessConnected = true;
        }
        /// <summary>
        /// Capacity of free space
        /// </summary>
        public long availableFreeSpace;
        /// <summary>
        /// Total size of the disk
        /// </summary>
        public long totalSize;
        /// <summary>
        /// Label of disk ,like name of disk
        /// </summary>
        public string volumeLabel;
        /// <summary>
        /// Whether support cluster
        /// </summary>
        public bool clusterred;

        public bool isEverSuccessConnected;
        /// <summary>
        /// The new method hides the base Clone, so which one runs depends on the declared type of
        /// the reference.
        /// </summary>
        public new object Clone()
        {
            return this.MemberwiseClone();
        }

    }

    public class CDRomDevice : GeneralDevice
    {
        public CDRomDevice()
        {
            Type = DeviceInfo.TYPE.CDROM;
        }
        public long availableFreeSpace;
        public long totalSize;
        public string volumeLabel;
        public bool clusterred;
        public new object Clone()
        {
            return this.MemberwiseClone();
        }
    }
    /// <summary>
    /// A phone found over USB, identified by its serial number.
    /// </summary>
    public class AndroidDevice : GeneralDevice
    {
        public AndroidDevice()
        {
            Type = DeviceInfo.TYPE.HANDSET;
            isEverSuccessConnected = false;
        }
        /// <summary>
        /// The devide serial number
        /// </summary>
        public string deviceID;
        /// <summary>
        /// Android device name
        /// </summary>
        public string adbName;

        public bool isEverSuccessConnected;
        public new object Clone()
        {
            return this.MemberwiseClone();
        }


    }

    public class WifiDevice : GeneralDevice
    {
        public String ip;
        public int port;
        public bool isFromList;
        /// <summary>
        /// if the iscan find a exist device, mark this tag
        /// </summary>
        public bool isAutoConnect;
        /// <summary>
        /// use for autoconnect
        /// </summary>
        public string id;
        /// <summary>
        /// user 
        /// </summary>
        public string password;
        /// <summary>
        ///  public key for encrypt password
        /// </summary>
        public string key;
        /// <summary>
        /// change UI by same time
        /// </summary>
        public bool selected;
        /// <summary>
        /// Icon for UI drawing
        /// </summary>
        public string smallIconPath;
        /// <summary>
        /// the lastest receive time from device
        /// </summary>
        public DateTime lastReceive;
        public string description;

        public bool useKey;
        public bool saveKey;
        /// <summary>
        /// Type is fixed at construction; the other fields are filled in by whoever builds the
        /// entry.
        /// </summary>
        public WifiDevice()
        {
            Type = DeviceInfo.TYPE.WIFIDEVICE;
        }
        public new object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Identity is the id alone, so two entries with different ip or port but the same id are
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var stub = obj as WifiDevice;
            if (stub == null)
            {
                return false;
            }
            if (string.Equals(stub.id, this.id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null or empty id hashes to 0, and any other id uses the string hash, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            if (string.IsNullOrEmpty(id))
            {
                return 0;
            }
            return id.GetHashCode();
        }
    }
}
