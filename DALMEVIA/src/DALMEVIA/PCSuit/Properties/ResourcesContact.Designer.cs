namespace DALMEVIA.PCSuit.Properties
{

    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourcesContact
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourcesContact()
        {
        }

        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DALMEVIA.PCSuit.Properties.ResourcesContact", typeof(ResourcesContact).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   查找类似 无法添加联系人，请稍后重试！ 的本地化字符串。
        /// </summary>
        internal static string Contact_Add_Contact_Failed
        {
            get
            {
                return ResourceManager.GetString("Contact_Add_Contact_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 组名已经存在，请重新输入组名。 的本地化字符串。
        /// </summary>
        internal static string Contact_Add_Group_Existed
        {
            get
            {
                return ResourceManager.GetString("Contact_Add_Group_Existed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 无法添加组，请稍后重试！ 的本地化字符串。
        /// </summary>
        internal static string Contact_Add_Group_Failed
        {
            get
            {
                return ResourceManager.GetString("Contact_Add_Group_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 成功加入群： 的本地化字符串。
        /// </summary>
        internal static string Contact_AddtoGroup_Success_Text
        {
            get
            {
                return ResourceManager.GetString("Contact_AddtoGroup_Success_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 添加到群： 的本地化字符串。
        /// </summary>
        internal static string Contact_AddtoGroup_Text
        {
            get
            {
                return ResourceManager.GetString("Contact_AddtoGroup_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 所有联系人 的本地化字符串。
        /// </summary>
        internal static string Contact_All_Text
        {
            get
            {
                return ResourceManager.GetString("Contact_All_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 无法删除联系人，请稍后重试！ 的本地化字符串。
        /// </summary>
        internal static string Contact_Delete_Contact_Failed
        {
            get
            {
                return ResourceManager.GetString("Contact_Delete_Contact_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 无法删除组，请稍后重试！ 的本地化字符串。
        /// </summary>
        internal static string Contact_Delete_Group_Failed
        {
            get
            {
                return ResourceManager.GetString("Contact_Delete_Group_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 删除中... 的本地化字符串。
        /// </summary>
        internal static string Contact_Deleting
        {
            get
            {
                return ResourceManager.GetString("Contact_Deleting", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 无法编辑联系人，请稍后重试！ 的本地化字符串。
        /// </summary>
        internal static string Contact_Edit_Contact_Failed
        {
            get
            {
                return ResourceManager.GetString("Contact_Edit_Contact_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 组名已经存在，请重新输入组名。 的本地化字符串。
        /// </summary>
        internal static string Contact_Edit_Group_Existed
        {
            get
            {
                return ResourceManager.GetString("Contact_Edit_Group_Existed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 无法编辑组，请稍后重试！ 的本地化字符串。
        /// </summary>
        internal static string Contact_Edit_Group_Failed
        {
            get
            {
                return ResourceManager.GetString("Contact_Edit_Group_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 请输入邮箱地址 的本地化字符串。
        /// </summary>
        internal static string Contact_Email_Address_Empty
        {
            get
            {
                return ResourceManager.GetString("Contact_Email_Address_Empty", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 请注意邮箱地址要求是半角格式 的本地化字符串。
        /// </summary>
        internal static string Contact_Email_Address_Invalided
        {
            get
            {
                return ResourceManager.GetString("Contact_Email_Address_Invalided", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 无法打开邮件客户端。 的本地化字符串。
        /// </summary>
        internal static string Contact_Email_Client_Invalided
        {
            get
            {
                return ResourceManager.GetString("Contact_Email_Client_Invalided", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 收件人总数不能超过100个，发送邮件失败，请修改后重新发送。 的本地化字符串。
        /// </summary>
        internal static string Contact_Email_Count_Exceed
        {
            get
            {
                return ResourceManager.GetString("Contact_Email_Count_Exceed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 邮箱地址里不能含有中文字符 的本地化字符串。
        /// </summary>
        internal static string Contact_Email_Name_Invalided
        {
            get
            {
                return ResourceManager.GetString("Contact_Email_Name_Invalided", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 无法获取联系人数据，请稍后重试！ 的本地化字符串。
        /// </summary>
        internal static string Contact_Fetch_Data_Failed
        {
            get
            {
                return ResourceManager.GetString("Contact_Fetch_Data_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 来自文件 的本地化字符串。
        /// </summary>
        internal static string Contact_File_Text
        {
            get
            {
                return ResourceManager.GetString("Contact_File_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 此联系人已经在本群里了。 的本地化字符串。
        /// </summary>
        internal static string Contact_Group_Contact_Existed
        {
            get
            {
                return ResourceManager.GetString("Contact_Group_Contact_Existed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 加入群失败。 的本地化字符串。
        /// </summary>
        internal static string Contact_Group_Contact_Failed
        {
            get
            {
                return ResourceManager.GetString("Contact_Group_Contact_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 组名已经存在。 的本地化字符串。
        /// </summary>
        internal static string Contact_Group_Existed
        {
            get
            {
                return ResourceManager.GetString("Contact_Group_Existed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 只显示电话 的本地化字符串。
        /// </summary>
        internal static string Contact_Hasphone_Text
        {
            get
            {
                return ResourceManager.GetString("Contact_Hasphone_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 联系人导入过程中出现错误： 的本地化字符串。
        /// </summary>
        internal static string Contact_Import_Read_Failed
        {
            get
            {
                return ResourceManager.GetString("Contact_Import_Read_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 读取... 的本地化字符串。
        /// </summary>
        internal static string Contact_Import_Reading
        {
            get
            {
                return ResourceManager.GetString("Contact_Import_Reading", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 导入出错 的本地化字符串。
        /// </summary>
        internal static string Contact_Importing_Error
        {
            get
            {
                return ResourceManager.GetString("Contact_Importing_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 导入联系人... 的本地化字符串。
        /// </summary>
        internal static string Contact_Importing_Title
        {
            get
            {
                return ResourceManager.GetString("Contact_Importing_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 加载... 的本地化字符串。
        /// </summary>
        internal static string Contact_Loading
        {
            get
            {
                return ResourceManager.GetString("Contact_Loading", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 发送短信失败！ 的本地化字符串。
        /// </summary>
        internal static string Contact_Message_Send_Failed
        {
            get
            {
                return ResourceManager.GetString("Contact_Message_Send_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 我的名片 的本地化字符串。
        /// </summary>
        internal static string Contact_Mine_Text
        {
            get
            {
                return ResourceManager.GetString("Contact_Mine_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 移动联系人账户失败，请稍后重试！ 的本地化字符串。
        /// </summary>
        internal static string Contact_Move_Account_Group_Failed
        {
            get
            {
                return ResourceManager.GetString("Contact_Move_Account_Group_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 未分组 的本地化字符串。
        /// </summary>
        internal static string Contact_NoGroup_Text
        {
            get
            {
                return ResourceManager.GetString("Contact_NoGroup_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 此联系人不存在。 的本地化字符串。
        /// </summary>
        internal static string Contact_Not_Exist
        {
            get
            {
                return ResourceManager.GetString("Contact_Not_Exist", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 收件人无效。 的本地化字符串。
        /// </summary>
        internal static string Contact_Null
        {
            get
            {
                return ResourceManager.GetString("Contact_Null", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 常用联系人 的本地化字符串。
        /// </summary>
        internal static string Contact_Often_Text
        {
            get
            {
                return ResourceManager.GetString("Contact_Often_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 PC版正在试图与您的手机设备通讯，但失败了。建议您先关闭Outlook，再重试。 的本地化字符串。
        /// </summary>
        internal static string Contact_Outlook_Exception
        {
            get
            {
                return ResourceManager.GetString("Contact_Outlook_Exception", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 无法添加图片，请稍后重试！ 的本地化字符串。
        /// </summary>
        internal static string Contact_Photo_SetError
        {
            get
            {
                return ResourceManager.GetString("Contact_Photo_SetError", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 公司信息... 的本地化字符串。
        /// </summary>
        internal static string Contact_Query_Progress_Company
        {
            get
            {
                return ResourceManager.GetString("Contact_Query_Progress_Company", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 通讯信息... 的本地化字符串。
        /// </summary>
        internal static string Contact_Query_Progress_Contact_Methods
        {
            get
            {
                return ResourceManager.GetString("Contact_Query_Progress_Contact_Methods", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 组成员信息... 的本地化字符串。
        /// </summary>
        internal static string Contact_Query_Progress_GroupMember
        {
            get
            {
                return ResourceManager.GetString("Contact_Query_Progress_GroupMember", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 组信息... 的本地化字符串。
        /// </summary>
        internal static string Contact_Query_Progress_GroupName
        {
            get
            {
                return ResourceManager.GetString("Contact_Query_Progress_GroupName", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 基本信息... 的本地化字符串。
        /// </summary>
        internal static string Contact_Query_Progress_People
        {
            get
            {
                return ResourceManager.GetString("Contact_Query_Progress_People", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 电话信息... 的本地化字符串。
        /// </summary>
        internal static string Contact_Query_Progress_Phone
        {
            get
            {
                return ResourceManager.GetString("Contact_Query_Progress_Phone", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 图片信息... 的本地化字符串。
        /// </summary>
        internal static string Contact_Query_Progress_Photo
        {
            get
            {
                return ResourceManager.GetString("Contact_Query_Progress_Photo", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 开始读取... 的本地化字符串。
        /// </summary>
        internal static string Contact_Query_Progress_Start
        {
            get
            {
                return ResourceManager.GetString("Contact_Query_Progress_Start", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 正在加载联系人列表.. 的本地化字符串。
        /// </summary>
        internal static string Contact_Query_Progressing
        {
            get
            {
                return ResourceManager.GetString("Contact_Query_Progressing", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 刷新改动 的本地化字符串。
        /// </summary>
        internal static string Contact_Refresh_Update
        {
            get
            {
                return ResourceManager.GetString("Contact_Refresh_Update", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 分组重命名处理中... 的本地化字符串。
        /// </summary>
        internal static string Contact_Removing_Contact_Group
        {
            get
            {
                return ResourceManager.GetString("Contact_Removing_Contact_Group", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 无法保存联系人，请稍后重试！ 的本地化字符串。
        /// </summary>
        internal static string Contact_Save_Failed
        {
            get
            {
                return ResourceManager.GetString("Contact_Save_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 搜索出错，请稍后重试！ 的本地化字符串。
        /// </summary>
        internal static string Contact_Search_Failed
        {
            get
            {
                return ResourceManager.GetString("Contact_Search_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 设置联系人的铃声失败。 的本地化字符串。
        /// </summary>
        internal static string Contact_Set_Ringtone_Failed
        {
            get
            {
                return ResourceManager.GetString("Contact_Set_Ringtone_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 查找联系人的短信失败。 的本地化字符串。
        /// </summary>
        internal static string Contact_Show_ContactSMS_Failed
        {
            get
            {
                return ResourceManager.GetString("Contact_Show_ContactSMS_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 SMS集 表加载失败。 的本地化字符串。
        /// </summary>
        internal static string Contact_SMS_Load_Failed
        {
            get
            {
                return ResourceManager.GetString("Contact_SMS_Load_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 无法收藏联系人，请稍后重试！ 的本地化字符串。
        /// </summary>
        internal static string Contact_Star_Contact_Failed
        {
            get
            {
                return ResourceManager.GetString("Contact_Star_Contact_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 星标联系人 的本地化字符串。
        /// </summary>
        internal static string Contact_Star_Text
        {
            get
            {
                return ResourceManager.GetString("Contact_Star_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 请稍候。 的本地化字符串。
        /// </summary>
        internal static string Contact_Waiting
        {
            get
            {
                return ResourceManager.GetString("Contact_Waiting", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 网络不可用，请检查您的网络连接设置。 的本地化字符串。
        /// </summary>
        internal static string Error_Network
        {
            get
            {
                return ResourceManager.GetString("Error_Network", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 导出的手机联系人 的本地化字符串。
        /// </summary>
        internal static string Export_Contact_Name
        {
            get
            {
                return ResourceManager.GetString("Export_Contact_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 保存vCard文件失败 的本地化字符串。
        /// </summary>
        internal static string Export_Error
        {
            get
            {
                return ResourceManager.GetString("Export_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 加载保存vCard文件失败，文件为空 的本地化字符串。
        /// </summary>
        internal static string Export_Error_EmptyFile
        {
            get
            {
                return ResourceManager.GetString("Export_Error_EmptyFile", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 加载保存vCard文件失败，没有指定保存文件 的本地化字符串。
        /// </summary>
        internal static string Export_Error_NoFile
        {
            get
            {
                return ResourceManager.GetString("Export_Error_NoFile", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 加载联系人... 的本地化字符串。
        /// </summary>
        internal static string Load_Contact
        {
            get
            {
                return ResourceManager.GetString("Load_Contact", resourceCulture);
            }
        }
    }
}
