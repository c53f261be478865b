/*
 * Defines plain data holders for cloud albums, album edit entries, cloud logins and cloud
 * contacts. They have public fields and constructors only, with no behaviour.
 */
using System.Windows.Forms;
using DALMEVIA.PCSuit.Network.ConnectionService;



namespace DALMEVIA.PCSuit.View.Cloud
{
    //云相册里传输的相册信息
    public class photoInfo
    {
        public string id;
        public string name;
        public string url;

        public photoInfo()
        {
		}
	}

    //云相册里传输的需要编辑的相册列表信息
    public class perUpdateInfo
    {
        public string id;
        public string solve;
        public string photoData;
        public string tips;
        /// <summary>
        /// The default constructor leaves every field null, so callers must fill the fields before
        /// the object carries any data.
        /// </summary>
        public perUpdateInfo()
        {
            this.id = null;
            this.solve = null;
            this.solve = null;
            this.photoData = null;
            this.tips = null;
        }
        public perUpdateInfo(string id, string solve, string photoData, string tips)
        {
            this.id = id;
            this.solve = solve;
            this.solve = solve;
            this.photoData = photoData;
            this.tips = tips;
        }
    }

    //云相册里传输的登录信息
    public class loginInfo
    {
		public string cloudKey;
        public string account;
        public string password;
		
		//登录的返回信息
        public loginInfo()
        {
        }
    }

    //云联系人里使用的信息类
    public class ContactForCloud
    {
        public string id;
        public string name;

        /// <summary>
        /// Contacts can only be built with both an id and a name supplied.
        /// </summary>
        public ContactForCloud(string id, string name)
        {
            this.id = id;
            this.name = name;
        }

    }
}
