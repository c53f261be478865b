/*
 * Public-field data classes for backup, restore, progress and cloud-backup records, nested into
 * one another by field type. Newtonsoft.Json, which this file uses, maps each public field to a
 * JSON key of the same name, so renaming or retyping a field changes the JSON shape.
 * ContactsContent and SMSContent derive from ContentHead and set its type key in their
 * constructors. ContactsContent also fills each contact photo's data with that image's bytes
 * written as JSON. Beyond that, only RestoreLocation.GetFullPath and BackupHead's default
 * sysVersion hold logic.
 */
using DALMEVIA.PCSuit;
using System.Collections.Generic;
using CoreUtils.Common;
using Newtonsoft.Json;
using System.Drawing;
using System;

namespace DALMEVIA.PCSuit
{

    /// <summary>
    /// Bundles per-item entries, an overall progress block, and local and remote location details
    /// into one object.
    /// </summary>
    public class BackupInfo
    {
        public BackupItem[] items;
        public OverallInfo overall;
        public BackupLocation location;
        public RomoteLocation remoteInfo;
    }

    public class BackupInfoV2
    {
        /// <summary>
        /// Typed as object, so any runtime value is written out. When read back through
        /// Newtonsoft.Json, a JSON object here comes back as a JObject, not as one of the location
        /// classes.
        /// </summary>
        public object location;
        public List<BackupItemV2> infos;
    }

    public class BackupItemV2 //此处是要备份的东西
    {
        public bool enable;
        public string type; //  app/data/setting/wifi
        public string text;
        public string name;
    }

    public class BackupItem
    {
        public string type;
        public string value;
        /// <summary>
        /// progress and count are plain ints, and nothing in this class bounds them.
        /// </summary>
        public int progress;
        public string caption;
        public int count;
    }

    public class BackupAppList
    {
        public string wdtype;
        public PackageInfo[] package;
    }

    public class PackageInfo
    {
        public string path;
        public string name;
        public string savedpath;
    }

    public class OverallInfo
    {
        public int progress;
        public string caption;
    }

    public class BackupLocation
    {
        public string localDir;
        public string localSpace;
    }

    public class RomoteLocation
    {
        public string account;
        public string remoteSpace;
    }

    public class SnsAccount
    {
        public string snsAccount;
        public string snsPassword;
        public string snsType;
    }

    /// <summary>
    /// items carry entry types with counts, and files carry per-file details; every size and
    /// timestamp stays a string and is not parsed here.
    /// </summary>
    public class RestoreDirInfo
    {
        public string dir;
        public BackupEntry[] items;
        public BakFileInfo[] files;
    }

    public class BakFileInfo
    {
        public string fileName;
        public string timeStamp;
        public string size;
        public string version;
    }

    public class RestoreItems
    {
        public string fileName;
        public string timeStamp;
        public string size;
        public OverallInfo overall;
        public BackupItem[] items;
    }

    public class AppProgress
    {
        public int current;
        public int all;
    }

    public class RestoreDetails
    {
        public Division[] divs;
    }

    public class Division
    {
        public string type;
        public string detailInHandset;
        public string detailInBakFile;
    }

    public class AppContent
    {
        public string wdtype;
        public int number;
    }

    public class ContentHead
    {
        public string type;
    }

    public class ContactsContent : ContentHead
    {
        public List<Contact> listContact;
        public List<Group> listGroup;
        /// <summary>
        /// Starts as "-1" and keeps that value until something assigns it.
        /// </summary>
        public string myContactId = "-1";
        /// <summary>
        /// For each photo with a non-null path, the constructor loads the file, converts it to
        /// bytes with TypeConvert.Image2Bytes and stores them in that photo's data. Photos with a
        /// null path keep their data unchanged.
        /// </summary>
        public ContactsContent(List<Contact> contactsList)
        {
            type = "contact";
            this.listContact = new List<Contact>(contactsList);

            if (contactsList != null)
            {
                Image image = null;
                for (int i = 0; i < contactsList.Count; i++)
                {
                    if (contactsList[i].photos != null)
                    {
                        for (int k = 0; k < contactsList[i].photos.Count; k++)
                        {
                            string loopPath = contactsList[i].photos[k].path;
                            if (loopPath != null)
                            {
                                // A missing or unreadable image file makes Image.FromFile throw,
                                // and that exception ends the constructor.
                                image = Image.FromFile(loopPath);
                                byte[] tmpByteArray = TypeConvert.Image2Bytes(image);
                                // Newtonsoft.Json writes a byte array as a Base64 string, so data
                                // holds a quoted Base64 JSON string; for example, bytes {1,2,3}
                                // give "\"AQID\"".
                                this.listContact[i].photos[k].data = JsonConvert.SerializeObject(tmpByteArray);
                                // Image.FromFile keeps its file open until disposal, so disposing
                                // after each photo releases it before the next load.
                                image.Dispose();
                                image = null;
                            }
                        }
                    }
                }
                if (image != null)
                {
                    image.Dispose();
                }
            }
        }
    }

    public class SMSContent : ContentHead
    {
        public List<SMS> listSMS;

        /// <summary>
        /// Stores the caller's list reference rather than a copy, so later changes to that list
        /// show up here.
        /// </summary>
        public SMSContent(List<SMS> l)
        {
            type = "sms";
            listSMS = l;
        }
    }

    public class RestoreProgress
    {
        public string module;
        public string operation;
        public int percentage;
    }

    public class CloudBackupItem
    {
        /// <summary>
        /// createTime is a DateTime here, while CloudBackup keeps its time and sizes as strings.
        /// </summary>
        public System.DateTime createTime;
        public int id;
        public string imei;
        public int[] itemSizes;
        public string summary;
        public int totalSize;
    }

    public class RestoreInfo
    {
        public RestoreLocation location;
        public List<BackupFile> infos;
    }

    public class RestoreCheckInfo
    {
        public RestoreLocation location;
        public List<RestoreSingleItemInBackupFile> items;
    }

    public class BackupFile
    {
        //记录文件标识
        public string fileId;
        //记录文件名称
        public string fileName;
        //记录文件版本
        public string fileVersion;
        //记录文件生成时间
        public string fileDate;
        //记录文件额外信息
        public string fileInfo;
        //记录文件大小
        public string fileSize;

        /// <summary>
        /// Every other field of BackupFile is text, and its size and date are not parsed here.
        /// </summary>
        public bool isValid;
    }

    /// <summary>
    /// 此结构由app主动请求赋值传给wd_server，前端不用赋值，由app自动赋值。
    /// </summary>
    public class RestoreLocation
    {
        public string localDir;
        public string fileName;
        public string fileID;

        /// <summary>
        /// Joins the two parts with one backslash, e.g. "D:\bak" and "a.bak" give "D:\bak\a.bak"; a
        /// null part concatenates as empty.
        /// </summary>
        internal string GetFullPath()
        {
            return (localDir + "\\" + fileName);
        }
    }

    /// <summary>
    /// 此结构由app主动请求赋值，前端不用赋值，由app自动赋值。
    /// </summary>
    public class BackupHead
    {
        public List<BackupEntry> entries;
        public long timeStamp;
        /// <summary>
        /// Read once per instance at construction, so a later change to
        /// PCSuiteSpecific.phoneSysBuild does not reach existing heads unless the JSON supplies
        /// sysVersion.
        /// </summary>
        public string sysVersion = PCSuiteSpecific.phoneSysBuild;
        public string extraInfo;
    }

    public class BackupEntry
    {
        public string type;
        public int count;
    }

    public class RestoreSingleItemInBackupFile
    {
        public string itemId;
        public string itemName;
        public string itemInfo;
    }

    public class RestoreSingleItem
    {
        public BackupFile title;
        public List<RestoreSingleItemInBackupFile> items;
    }

    #region 云备份接口数据标准
    public class CloudBackup
    {
        public string id;
        public string size;
        public string filePath;
        public string summary;
        public string imei;
        public int slot;
        public string createTime;
        public CloudBackupInfo stat;
    }

    public class CloudBackupInfo
    {
        //备份版本
        public string version;
        // 备份文件中群组的大小
        public string groupSize;
        // 备份文件中设置信息的大小
        public string settingSize;
        // 备份文件中应用程序的大小
        public string applicationSize;
        // 备份文件中联系人的大小
        public string contactSize;
        // 通话记录的大小
        public string callLogSize;
        // 备份文件中书签的大小
        public string bookmarkSize;
        // 多媒体信息索引的大小
        public string index;
        // 备份文件中短信的大小
        public string messageSize;
        // 备份文件中文件的大小
        public string fileSize;
        // 备份文件的mmd5校验值
        public string mark;
        //备份文件中日历的大小
        public string calendarSize;
        //备份时手机的时间
        public string date;
    }

    #endregion

    /// <summary>
    /// Uses the same three keys as RestoreProgress, but percentage is a string here instead of an
    /// int.
    /// </summary>
    public class ProgressPara
    {
        public string percentage;
        public string operation;
        public string module;
    }
}
