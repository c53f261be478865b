/*
 * Hosts the cloud service's web pages and links them to the phone's contacts, mainly to compare
 * and replace contact photos. Load sends the browser to the server's login page, adding the stored
 * account when one exists. ProcessRequest dispatches the page's actions, and most of them record
 * allContactAction and NowUpdateType before asking the contact adapter for every contact.
 * GetContactCallback then branches on that stored action. Photo updates run as a queue:
 * doUpdateOne downloads one image, saves it to a temp file and submits it, and UpdatePhotoCallback
 * reports the result and calls doUpdateOne again. All replies go out through OutCallJS, which
 * raises the one registered event.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using CoreUtils.Common;
using CoreUtils.Network.TCP;
using CoreUtils.Cloud;
using Newtonsoft.Json;
using System.Drawing;
using System.Net;
using Contact = DALMEVIA.PCSuit.Contact;
using System.Drawing.Imaging;


namespace DALMEVIA.PCSuit.View.Cloud
{
    public class CloudView : WebView
    {
        /// <summary>
        /// These four types decide which JS message names callUpdateJSON and doUpdateOne use for
        /// replies.
        /// </summary>
        private const String UPDATE_TYPE_USERCHECK = "usercheck";
        private const String UPDATE_TYPE_AUTOCHECK = "autocheck";
        private const String UPDATE_TYPE_MANUALCHECK = "manualcheck";
        private const String UPDATE_TYPE_PREUSERCHECK = "preusercheck";

        /// <summary>
        /// Base of every page URL loaded into the browser by this view.
        /// </summary>
        private const String SERVER_HTTP_URL = "http://203.0.113.36:8080";
        /// <summary>
        /// Maps contact id to the page's photo entry. It is rebuilt for each update request, and a
        /// duplicate id in the page's list makes Add throw.
        /// </summary>
        private Dictionary<String, photoInfo> photoDataPool;
        /// <summary>
        /// Entries from the last do_checkupdatephoto request. Only the checkupdate_photo branch
        /// reads them.
        /// </summary>
        private photoInfo[] photoInfos;
        /// <summary>
        /// Queue of photo entries still to upload. doUpdateOne always takes the first one.
        /// </summary>
        private List<photoInfo> needSolvePhoto;
        /// <summary>
        /// Id of the contact whose photo is being uploaded. callUpdateJSON falls back to it when it
        /// is given a null id.
        /// </summary>
        private String NowUpdateID;

        private AllContactQueryAdapter allContactQueryAdapter;
        private AllContactInsertUpdateAdapter allContactUpsertAdapter;
        /// <summary>
        /// Read by GetContactCallback to choose its branch. A new request that arrives before the
        /// contacts come back replaces it.
        /// </summary>
        private String allContactAction;
        /// <summary>
        /// Set by do_recordlogin and do_loadmainpage. do_pagejump reads its cloudKey, so it needs
        /// one of those calls first.
        /// </summary>
        private loginInfo login;
        /// <summary>
        /// OutCallJS stores the JS function and arguments here before raising the event. The event
        /// args carry this view, so handlers can read the values.
        /// </summary>
        public String CallJS_FunctionName;
        public String[] CallJS_FunctionArgs;

        private String NowUpdateType;
        public CloudView(Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j, String p)
            : base(f, h, j, p)
        {
        }

        /// <summary>
        /// A single multicast delegate. SetEventHandler discards all earlier handlers, whereas the
        /// event accessors add and remove them.
        /// </summary>
        private MessageEventHandler ce;
        public event MessageEventHandler eventHandler
        {
            add
            {
                this.ce += value;
            }
            remove
            {
                this.ce -= value;
            }
        }

        public override void SetEventHandler(MessageEventHandler handler)
        {
            this.ce = null;
            this.ce += handler;
        }

        #region Base Data Method
        public override void RetrieveData()
        {
        }

        public override void SynchronizeData()
        {
        }

        public override void PushDataToView()
        {
        }
        #endregion

        /// <summary>
        /// The photo temp folder is created before anything else, so that later UpdatePhoto calls
        /// can save into it. If getting the adapters fails, the error goes to the global handler
        /// and the adapters stay null.
        /// </summary>
        public override void Load()
        {
            //初始化文件夹
            CheckFolder();
            //获取本地存储的信息
            CoreUtils.Cloud.CloudAccount tempinfo = CloudApi.GetCloudAccount();
            if (tempinfo.account != "")
            {
                // The stored account and password are passed to the login page as query
                // parameters, so the page can fill them in.
                mBrowser.Url = new Uri(SERVER_HTTP_URL + "/cloud/client/client_login.html?account=" + tempinfo.account +
                    "&password=" + tempinfo.password);
            }
            else
            {
                mBrowser.Url = new Uri(SERVER_HTTP_URL + "/cloud/client/client_login.html");
            }

            try
            {
                allContactQueryAdapter = AllContactQueryAdapter.GetInstance();
                allContactUpsertAdapter = AllContactInsertUpdateAdapter.GetInstance();
            }
            catch (Exception exception)
            {
                GlobalException.GetInstance().Handle(exception);
            }
        }

        public override void Refresh()
        {

        }

        /// <summary>
        /// 处理web发出的调用请求
        /// </summary>
        /// <param name="action">请求命令类型</param>
        /// <param name="json">发送的数据（可能为null，根据命令类型决定）</param>
        public override void ProcessRequest(string action, string json)
        {
            // An empty action throws, and an unknown action throws InvalidOperationException from
            // the default case.
            if (String.IsNullOrEmpty(action))
            {
                throw new ArgumentNullException("Action");
            }

            switch (action)
            {
                case "do_recordlogin":
                    //记录登录信息，前台的Ident的值不保存
                    login = JsonConvert.DeserializeObject<loginInfo>(json);
                    CloudApi.SetCloudSettings(login.account, login.password, login.cloudKey);
                    break;
                case "do_pagejump":
                    mBrowser.Url = new Uri(SERVER_HTTP_URL + "/cloud/client/" + json + "?cloudKey=" + login.cloudKey);
                    break;
                // Tells the page that it runs inside the client. It uses the base class CallJS
                // rather than OutCallJS.
                case "do_checkclient":
                    CallJS("clientCallback", new String[] { "inclient", null });
                    break;
                // User check: every matched contact is queued except those with neither a name nor
                // photos. The queue ends with "updatedone".
                case "do_updatephoto":
                    allContactAction = "update_photo";
                    NowUpdateType = UPDATE_TYPE_USERCHECK;
                    photoInfo[] updateList = JsonConvert.DeserializeObject<photoInfo[]>(json);
                    photoDataPool = new Dictionary<string, photoInfo>();

                    for (int i = 0; i < updateList.Length; i++)
                    {
                        photoDataPool.Add(updateList[i].id, updateList[i]);
                    }
                    allContactQueryAdapter.GetContacts(new DALMEVIA.PCSuit.GetContactsCallback(GetContactCallback), null);
                    break;
                // Automatic check, run with the stricter "update_photo2" rules: contacts with a
                // different name or an existing photo path are cancelled instead of queued.
                case "do_updatenewphoto":
                    allContactAction = "update_photo2";
                    NowUpdateType = UPDATE_TYPE_AUTOCHECK;
                    photoInfo[] autoCheckList = JsonConvert.DeserializeObject<photoInfo[]>(json);
                    photoDataPool = new Dictionary<string, photoInfo>();

                    for (int i = 0; i < autoCheckList.Length; i++)
                    {
                        photoDataPool.Add(autoCheckList[i].id, autoCheckList[i]);
                    }
                    allContactQueryAdapter.GetContacts(new DALMEVIA.PCSuit.GetContactsCallback(GetContactCallback), null);
                    break;
                case "do_getcontactlist":
                    allContactAction = "update_page";
                    allContactQueryAdapter.GetContacts(new DALMEVIA.PCSuit.GetContactsCallback(GetContactCallback), null);
                    break;
                // Manual check, using "update_photo" rules, except that contacts that already have
                // photos are always queued. No done message is sent when its queue empties.
                case "do_manualupdate":
                    allContactAction = "update_photo";
                    NowUpdateType = UPDATE_TYPE_MANUALCHECK;
                    photoInfo[] manualCheckList = JsonConvert.DeserializeObject<photoInfo[]>(json);
                    photoDataPool = new Dictionary<string, photoInfo>();

                    for (int i = 0; i < manualCheckList.Length; i++)
                    {
                        photoDataPool.Add(manualCheckList[i].id, manualCheckList[i]);
                    }
                    allContactQueryAdapter.GetContacts(new DALMEVIA.PCSuit.GetContactsCallback(GetContactCallback), null);
                    break;
                // Only compares the page's list with the phone. Nothing is queued or uploaded.
                case "do_checkupdatephoto":
                    allContactAction = "checkupdate_photo";
                    NowUpdateType = UPDATE_TYPE_PREUSERCHECK;
                    photoInfos = JsonConvert.DeserializeObject<photoInfo[]>(json);
                    allContactQueryAdapter.GetContacts(new DALMEVIA.PCSuit.GetContactsCallback(GetContactCallback), null);
                    break;
                case "do_loadmainpage":
                    //记录登录信息，前台的Ident的值不保存
                    login = JsonConvert.DeserializeObject<loginInfo>(json);
                    CloudApi.SetCloudSettings(login.account, login.password, login.cloudKey);
                    mBrowser.Url = new Uri(SERVER_HTTP_URL + "/cloud/client/cloud.html?cloudKey=" + login.cloudKey);
                    break;
                // Clears the stored account, so the next Load opens the login page without
                // parameters.
                case "do_clearlogininfo":
                    CloudApi.SetCloudSettings("", "", "");
                    break;
                case "do_contactsforcloud":
                    allContactAction = "contacts_for_cloud";
                    allContactQueryAdapter.GetContacts(new DALMEVIA.PCSuit.GetContactsCallback(GetContactCallback), null);
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        #region 获取通讯录频道
        /// <summary>
        /// 获取联系人回调
        /// </summary>
        /// <param name="error">错误</param>
        /// <param name="contacts">联系人集合</param>
        /// <param name="groups">组</param>
        /// <param name="contactAccounts">账户</param>
        /// <param name="status">状态</param>
        private void GetContactCallback(string error, List<Contact> contacts,
                                List<Group> groups, List<ContactAccount> contactAccounts, CacheWatcher.CacheStatus status)
        {

            if (contacts == null)
            {
                //缓存尚未就绪，或因其他原因导致加载失败，将展示为空列表
                contacts = new List<Contact>();
            }

            // Only contacts whose id is in photoDataPool are considered, so pool entries with no
            // matching contact get no reply at all. Any contact whose name and photos are both
            // null lands in the final else and is cancelled.
            if (allContactAction == "update_photo" || allContactAction == "update_photo2")
            {
                needSolvePhoto = new List<photoInfo>();
                foreach (Contact con in contacts)
                {
                    if (con.person._id != null && photoDataPool.ContainsKey(con.person._id))
                    {
                        photoInfo nowOne = photoDataPool[con.person._id];
                        // Same name and no photos is queued for both update actions.
                        if (con.name != null && con.name.value == nowOne.name && con.photos == null)
                        {
                            //if the name is match && don't have photo
                            needSolvePhoto.Add(nowOne);
                        }
                        else if (con.name != null && con.name.value != nowOne.name)
                        {
                            //if not match
                            if (allContactAction == "update_photo")
                            {
                                needSolvePhoto.Add(nowOne);
                            }
                            else
                            {
                                callUpdateJSON(nowOne.id, "cancel", null, null);
                                LogEx.TRACE("[Cloud]", "name(" + nowOne.name + ")not match,should not update...");
                            }
                        }
                        else if (con.photos != null)
                        {
                            // When photos exist, a manual check always queues. Otherwise an
                            // existing first photo path blocks only "update_photo2", and an empty
                            // photo list or null path is queued.
                            if (NowUpdateType == UPDATE_TYPE_MANUALCHECK)
                            {
                                needSolvePhoto.Add(nowOne);
                            }
                            else
                            {
                                if (con.photos.Count != 0 && con.photos.ToArray()[0].path != null)
                                {
                                    if (allContactAction == "update_photo")
                                    {
                                        needSolvePhoto.Add(nowOne);
                                    }
                                    else
                                    {
                                        callUpdateJSON(nowOne.id, "cancel", null, null);
                                        LogEx.TRACE("[Cloud]", "has photo,should not update...");
                                    }
                                }
                                else
                                {
                                    needSolvePhoto.Add(nowOne);
                                }
                            }
                        }
                        else
                        {
                            callUpdateJSON(nowOne.id, "cancel", null, null);
                            LogEx.TRACE("[Cloud]", "should not update...");
                        }
                    }
                }

                //remember to invoke function for do update
                doUpdateOne();
            }
            else if (allContactAction == "update_page")
            {
                // Sends one entry per contact, with the first photo file as Base64. The url is
                // null when there is no photo or the file read comes back short.
                photoInfo[] needwrite = new photoInfo[contacts.Count];
                int j = 0;
                foreach (Contact con in contacts)
                {
                    needwrite[j] = new photoInfo();
                    needwrite[j].id = con.person._id;
                    needwrite[j].name = con.name != null ? con.name.value : null;
                    if (con.photos != null && con.photos.Count != 0)
                    {
                        byte[] imagedata = GetImageDataFormPath(con.photos.ToArray()[0].path);
                        if (imagedata == null)
                        {
                            needwrite[j].url = null;
                        }
                        else
                        {
                            needwrite[j].url = Convert.ToBase64String(imagedata);
                        }
                    }
                    else
                    {
                        needwrite[j].url = null;
                    }

                    j++;
                }

                String toJS = Newtonsoft.Json.JsonConvert.SerializeObject(needwrite);
                OutCallJS("clientCallback", new String[] { "setcontactlist", toJS });
            }
            else if (allContactAction == "checkupdate_photo")
            {
                // Contacts without a person id are skipped. Two contacts with the same id make Add
                // throw.
                Dictionary<String, Contact> cons = new Dictionary<string, Contact>();

                foreach (Contact con in contacts)
                {
                    if (con != null && con.person != null && con.person._id != null)
                    {
                        cons.Add(con.person._id, con);
                    }
                }

                // Every entry gets one reply. "noupdate" means the id is not on the phone. On a
                // name match, "autoupdate" means no photo, and "userupdate" is sent with the
                // Base64 photo when one can be read. On a name mismatch, "userupdate" is sent with
                // the phone's name in the tip.
                for (int j = 0; j < photoInfos.Length; j++)
                {
                    if (cons.ContainsKey(photoInfos[j].id))
                    {
                        string conName = cons[photoInfos[j].id].name != null ? cons[photoInfos[j].id].name.value : null;
                        if (conName == photoInfos[j].name)
                        {
                            //若匹配，则返回头像的Base64，若没有则返回为null
                            if (cons[photoInfos[j].id].photos == null || cons[photoInfos[j].id].photos.Count == 0)
                            {
                                callUpdateJSON(photoInfos[j].id, "autoupdate", null, "匹配成功，该联系人无头像");
                            }
                            else
                            {
                                if (cons[photoInfos[j].id].photos.ToArray()[0].path == null)
                                {
                                    callUpdateJSON(photoInfos[j].id, "autoupdate", null, "匹配成功，该联系人无头像");
                                }
                                else
                                {
                                    byte[] imagedata = GetImageDataFormPath(
                                        cons[photoInfos[j].id].photos.ToArray()[0].path);
                                    if (imagedata == null)
                                    {
                                        callUpdateJSON(photoInfos[j].id, "userupdate", null, "匹配成功，该联系人有头像");
                                    }
                                    else
                                    {
                                        callUpdateJSON(photoInfos[j].id, "userupdate", Convert.ToBase64String(imagedata), "匹配成功，该联系人有头像");
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (cons[photoInfos[j].id].photos != null && cons[photoInfos[j].id].photos.Count != 0 &&
                                cons[photoInfos[j].id].photos.ToArray()[0].path != null)
                            {
                                byte[] imagedata = GetImageDataFormPath(cons[photoInfos[j].id].photos.ToArray()[0].path);
                                callUpdateJSON(photoInfos[j].id, "userupdate", Convert.ToBase64String(imagedata),
                                    "人名不匹配，手机上人名为" + conName);
                            }
                            else
                            {
                                callUpdateJSON(photoInfos[j].id, "userupdate", null,
                                    "人名不匹配，手机上人名为" + conName);
                            }
                        }
                    }
                    else
                    {
                        callUpdateJSON(photoInfos[j].id, "noupdate", null, "匹配失败，联系人不存在");
                    }
                }
                // Sent once after all replies, so the page knows the comparison is complete.
                OutCallJS("clientCallback", new String[] { "preupdatedone", null });
            }
            else if (allContactAction == "contacts_for_cloud")
            {
                // Only the id and the name of each contact are sent. Photos are not read.
                ContactForCloud[] needwrite = new ContactForCloud[contacts.Count];
                Contact[] contactarr = contacts.ToArray();
                for (int j = 0; j < contacts.Count; j++)
                {
                    needwrite[j] = new ContactForCloud(contactarr[j].person._id, contactarr[j].name != null ? contactarr[j].name.value : null);
                }

                String toJS = JsonConvert.SerializeObject(needwrite);
                OutCallJS("clientCallback", new String[] { "contactforcloud", toJS });
            }
        }

        /// <summary>
        /// NowUpdateID is set before the upload, so the reply from UpdatePhotoCallback carries this
        /// contact's id. The entry is removed only after UpdatePhoto returns. Manual and pre-check
        /// types send nothing when the queue is empty.
        /// </summary>
        private void doUpdateOne()
        {
            if (needSolvePhoto.Count != 0)
            {
                photoInfo nowUpdate = needSolvePhoto.ToArray()[0];
                NowUpdateID = nowUpdate.id;
                // An exception from the download or the temp-file save leaves the queue as it is,
                // and no done message follows.
                Image tempPhotoUpdate = GetWebImage(nowUpdate.url);

                UpdatePhoto(nowUpdate.id, nowUpdate.name, tempPhotoUpdate);
                needSolvePhoto.Remove(nowUpdate);
            }
            else
            {
                switch (NowUpdateType)
                {
                    case UPDATE_TYPE_USERCHECK:
                        OutCallJS("clientCallback", new String[] { "updatedone", null });
                        break;
                    case UPDATE_TYPE_AUTOCHECK:
                        OutCallJS("clientCallback", new String[] { "newupdatedone", null });
                        break;
                }
            }
        }

        /// <summary>
        /// 用于将Image.jpg文件通过Url拼接的方式显示
        /// </summary>
        /// <param name="Url"></param>
        /// <returns></returns>
        private Image GetWebImage(string Url)
        {
            // Reads the whole response into memory and then decodes it as an image. Network errors
            // are not caught here.
            HttpWebRequest myReq = (HttpWebRequest)HttpWebRequest.Create(Url);
            using (HttpWebResponse HttpWResp = (HttpWebResponse)myReq.GetResponse())
            {
                using (Stream myStream = HttpWResp.GetResponseStream())
                {
                    MemoryStream memStream = new MemoryStream();
                    myStream.CopyTo(memStream);
                    return Image.FromStream(memStream);
                }
            }
        }

        /// <summary>
        /// 从路径获取图片的字节序列
        /// </summary>
        /// <param name="path">图片路径</param>
        /// <returns>图片的字节序列</returns>
        private byte[] GetImageDataFormPath(String path)
        {
            if (path == null)
            {
                return null;
            }
            using (FileStream fileStream = File.OpenRead(path))
            {
                using (BinaryReader br = new BinaryReader(fileStream))
                {
                    byte[] data = new byte[fileStream.Length];
                    Int32 length = br.Read(data, 0, (int)fileStream.Length);

                    if (length != fileStream.Length)
                    {
                        return null;
                    }
                    else
                    {
                        return data;
                    }
                }
            }
        }
        #endregion

        #region 联系人更新通道
        /// <summary>
        /// 更新联系人头像
        /// </summary>
        /// <param name="id">联系人ID</param>
        /// <param name="name">联系人名称</param>
        /// <param name="photoNew">联系人头像</param>
        private Int32 UpdatePhoto(String id, String name, Image photoNew)
        {
            //存一个临时文件备用
            String temp = System.DateTime.UtcNow.Millisecond.ToString();

            System.IO.FileInfo file = new System.IO.FileInfo(Config.GetExternalTempPath() +
                "/snsPhoto/UpdatePhotoFile_" + id + "_" + temp + ".tmp");

            if (file.Exists) file.Delete();
            photoNew.Save(Config.GetExternalTempPath() + "/snsPhoto/UpdatePhotoFile_" + id + "_" + temp + ".tmp");

            // The contact sent for update holds only the person id and one photo path; no other
            // fields are set.
            Contact contact = new Contact();
            Contact.Person person = new Contact.Person();
            person._id = id;

            contact.person = person;
            contact.photos = new List<Contact.Photo>();
            Contact.Photo photo = new Contact.Photo();
            photo.path = Config.GetExternalTempPath() + "/snsPhoto/UpdatePhotoFile_" + id + "_" + temp + ".tmp";
            contact.photos.Add(photo);

            allContactUpsertAdapter.UpdateContact(contact, new DALMEVIA.PCSuit.UpdateContactCallback(UpdatePhotoCallback));
            // Always returns 0. The real outcome arrives later in UpdatePhotoCallback.
            return 0;
        }

        //辅助用的更新头像的回调
        private void UpdatePhotoCallback(string errMessage, Contact updatedContact)
        {
            // A null message means success. The id is passed as null, so the reply uses
            // NowUpdateID.
            if (errMessage == null)
            {
                callUpdateJSON(null, "done", null, null);
                LogEx.TRACE("[Cloud]", "Add photo to person done...");
            }
            else
            {
                callUpdateJSON(null, "error", null, null);
                LogEx.TRACE("[Cloud]", errMessage);
            }
            // The chain continues after an error too, so one failed contact does not stop the
            // remaining uploads.
            doUpdateOne();
        }

        /// <summary>
        /// The message name depends on NowUpdateType: "updatesolve", "newupdatesolve",
        /// "manualupdatesolve" or "preupdatesolve". When no type is set yet, nothing is sent.
        /// </summary>
        private void callUpdateJSON(String id, String solve, String photoData, String tips)
        {
            perUpdateInfo tt;
            if (id == null)
            {
                tt = new perUpdateInfo(NowUpdateID, solve, photoData, tips);
            }
            else
            {
                tt = new perUpdateInfo(id, solve, photoData, tips);
            }

            String totalSolve = Newtonsoft.Json.JsonConvert.SerializeObject(tt);
            switch (NowUpdateType)
            {
                case UPDATE_TYPE_USERCHECK:
                    OutCallJS("clientCallback", new String[] { "updatesolve", totalSolve });
                    break;
                case UPDATE_TYPE_AUTOCHECK:
                    OutCallJS("clientCallback", new String[] { "newupdatesolve", totalSolve });
                    break;
                case UPDATE_TYPE_MANUALCHECK:
                    OutCallJS("clientCallback", new String[] { "manualupdatesolve", totalSolve });
                    break;
                case UPDATE_TYPE_PREUSERCHECK:
                    OutCallJS("clientCallback", new String[] { "preupdatesolve", totalSolve });
                    break;
            }
        }

        //保证有目录存储头像的缓存文件
        private void CheckFolder()
        {
            if (!Directory.Exists(Config.GetExternalTempPath() + "/snsPhoto"))
            {
                Directory.CreateDirectory(Config.GetExternalTempPath() + "/snsPhoto");
            }
        }
        #endregion

        /// <summary>
        /// Out调用网页函数
        /// </summary>
        /// <param name="functionName"></param>
        /// <param name="functionArgs"></param>
        public void OutCallJS(String functionName, String[] functionArgs)
        {
            CallJS_FunctionName = functionName;
            CallJS_FunctionArgs = functionArgs;

            CallbackMessageEventArgs callbackEventArgs = new CallbackMessageEventArgs(this);

            callbackEventArgs.Operation = "CallJS";
            callbackEventArgs.ErrCode = "";
            callbackEventArgs.Arg = "";

            // There is no null check, so a handler must already be registered through the event or
            // SetEventHandler before any reply is sent.
            this.ce.Invoke(callbackEventArgs);
        }

        /// <summary>
        /// Connection mode changes are ignored by this view.
        /// </summary>
        public override void DoSwitchMode(Network.ConnectionService.DeviceConnectionStatus mode)
        {
            
        }
    }
}
