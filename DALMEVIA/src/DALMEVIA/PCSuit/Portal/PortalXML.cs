/*
 * Keeps named entries with urls, grouped by type, in a local XML file, and can fetch such lists
 * from a remote server. Load must run first: it reads the local file, or creates it from a
 * skeleton with one empty element per type. GetPortalList, Add and Remove then work on that
 * in-memory document, and Add and Remove write it straight back to disk. GetRemotePortalList
 * downloads to a temp file, waits on a field that the downloader callback sets, then parses the
 * result.
 */
using System;
using System.Xml;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Downloading;

namespace DALMEVIA.PCSuit.Portal
{
	class PortalXML
	{
		//portal.xml的文件名
		private const string PORTAL_XML_NAME = "portal.xml";
		//默认的portal.xml内容
		private const string PORTAL_XML_DEFAULT = 
			"<portal>"
				+ "<video></video>"
				+ "<music></music>"
				+ "<appman></appman>"
				+ "<ebook></ebook>"
				+ "<photo></photo>"
				+ "<sms></sms>"
			+ "</portal>";

		//门户的配置文件本地路径
		private readonly string mLocalPortalFilename = Config.GetExternalAppDataPath() + PORTAL_XML_NAME;
		//远程门户配置文件地址
		private readonly string mRemotePortalFilename = "http://portal.example/config/portal.php";
		//本地Xml
		private XmlDocument mXmldoc;
		//下载完毕后的Xml路径
		private string mDownloadPortalFilename;

		//加载portal.xml
		public void Load()
		{
			try
			{
				// A fresh document is assigned before loading, so if loading throws,
				// DocumentElement stays null and GetPortalList, Add and Remove do nothing.
				mXmldoc = new XmlDocument();
				if (File.Exists(mLocalPortalFilename))
				{
					mXmldoc.Load(mLocalPortalFilename);
				}
				else
				{
					// No file yet: build the skeleton, put a UTF-8, standalone XML declaration
					// before the root, save it, then reload it from disk.
					mXmldoc.LoadXml(PORTAL_XML_DEFAULT);
					//load xml declaration
					XmlDeclaration xmldecl = mXmldoc.CreateXmlDeclaration("1.0", null, null);
					xmldecl.Encoding = "UTF-8";
					xmldecl.Standalone = "yes";
					// Add the new node to the document.
					XmlElement root = mXmldoc.DocumentElement;
					mXmldoc.InsertBefore(xmldecl, root);
					mXmldoc.PreserveWhitespace = false;
					mXmldoc.Save(mLocalPortalFilename);
					mXmldoc.Load(mLocalPortalFilename);
				}
			}
			catch (Exception e)
			{
				GlobalException.GetInstance().Handle(e);
			}
		}

		//根据类型获取门户列表，本地
		public void GetPortalList(string type, ref List<PortalItem> listret)
		{
			if (mXmldoc != null && mXmldoc.DocumentElement != null)
			{
				// Only the first element named after the type is read, and each of its children
				// becomes one item.
				XmlNodeList typeItems = mXmldoc.DocumentElement.GetElementsByTagName(type);
				if (typeItems.Count > 0)
				{
					if (listret == null)
						listret = new List<PortalItem>();
					XmlNode typeNode = typeItems[0];
					foreach (XmlNode item in typeNode)
					{
						PortalItem p = new PortalItem();
						p.name = item.Attributes["name"].Value;
						p.url = item.Attributes["url"].Value;
						// The id is the list's count plus one when the item is built, so kept
						// items are numbered on from what listret already holds; with two existing
						// entries the next kept item gets 3.
						p.id = listret.Count + 1;
						if(!string.IsNullOrEmpty(p.name) && !string.IsNullOrEmpty(p.url))
							listret.Add(p);
					}
				}
			}
		}

		/// <summary>
		/// 下载器回调，处理下载门户返回
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void downloaderCallback(object sender, EventArgs e)
		{
			// The shared field has three states: null while waiting, the file path on success, and
			// an empty string on error. The wait loop stops on any non-null value.
			DownloadState state = (sender as Downloader).State;
			if (state == Downloading.DownloadState.FINISHED)
			{
				lock (this)
				{
					mDownloadPortalFilename = (sender as Downloader).LocalFile;
				}
			}
			else if (state == Downloading.DownloadState.ERROR)
			{
				mDownloadPortalFilename = string.Empty;
			}
		}

		//从服务器上获取门户列表
		public void GetRemotePortalList(string type, ref List<PortalItem> listret)
		{
			string portalx = Path.GetTempFileName();
			string portalurl = mRemotePortalFilename + @"?source=" + Config.GetLastSource() + @"&version=" + Application.ProductVersion + @"&guid=" + Config.GetGUIDValue();
			lock (this)
			{
				// Reset under the lock before starting, so a value left from an earlier call
				// cannot end the wait early.
				mDownloadPortalFilename = null;
			}
			Downloader downloader = new Downloader(portalurl, portalx);
			downloader.StateListener += downloaderCallback;
			downloader.Start();
			// Each pass sleeps 100 ms, so 300 passes make the 30-second limit; on timeout the
			// field is still null and listret is left unchanged.
			int totaltime = 0;
			//等待门户文件下载成功，超时为30秒
			while (totaltime < 300)
			{
				Thread.Sleep(100);
				totaltime++;
				lock (this)
				{
					//下载完毕或者下载失败
					if (mDownloadPortalFilename != null)
					{
						break;
					}
				}
			}
			//如果远程门户无响应那就返回
			if (string.IsNullOrEmpty(mDownloadPortalFilename) || !File.Exists(mDownloadPortalFilename))
				return;
			//成功下载门户数据，开始解析
			try
			{
				XmlDocument dote = new XmlDocument();
				// With no resolver, external resources referenced by the downloaded document are
				// not fetched.
				dote.XmlResolver = null;
				// 加载数据到内存对象
				dote.Load(mDownloadPortalFilename);

				if (dote.DocumentElement != null)
				{
					// 得到所有节点
					XmlNodeList typeItems = dote.DocumentElement.GetElementsByTagName(type);

					if (typeItems.Count > 0)
					{
						if (listret == null)
							listret = new List<PortalItem>();
						XmlNode typeNode = typeItems[0];

						//遍历门户节点，封装成相应的数据类型
						foreach (XmlNode item in typeNode)
						{
							string p_id = item.Attributes["id"] == null ? null : item.Attributes["id"].Value;
							string p_url = item.Attributes["url"] == null ? null : item.Attributes["url"].Value;
							string p_name = item.Attributes["name"] == null ? null : item.Attributes["name"].Value;
							string p_rootid = item.Attributes["rootid"] == null ? null : item.Attributes["rootid"].Value;
							string p_isroot = item.Attributes["isroot"] == null ? null : item.Attributes["isroot"].Value;
							string p_ishot = item.Attributes["ishot"] == null ? null : item.Attributes["ishot"].Value;
							string p_isnew = item.Attributes["isnew"] == null ? null : item.Attributes["isnew"].Value;
							// A missing id falls back to count plus one and a missing rootid to 0.
							// A non-numeric value makes int.Parse throw into the catch below,
							// which keeps items added so far and skips the rest. Each flag is true
							// whenever its attribute is non-empty.
							PortalItem p = new PortalItem()
							{
								name = p_name,
								url = p_url,
								id = (string.IsNullOrEmpty(p_id) ? (listret.Count+1):(int.Parse(p_id))),
								rootid = (string.IsNullOrEmpty(p_rootid) ? (0) : (int.Parse(p_rootid))),
								isroot = (string.IsNullOrEmpty(p_isroot) ? (0) : (1))==0?false:true,
								ishot = (string.IsNullOrEmpty(p_ishot) ? (0) : (1))==0?false:true,
								isnew = (string.IsNullOrEmpty(p_isnew) ? (0) : (1)) == 0 ? false : true
							};
							// Items without a name are dropped; an empty url is kept.
							if(!string.IsNullOrEmpty(p.name))
								listret.Add(p);
						}
					}
				}
			}
			catch (Exception de)
			{
				GlobalException.GetInstance().Handle(de);
			}
		}
		/// <summary>
		/// Appends an item with only name and url under the first element for the type, then saves
		/// and reloads the file.
		/// </summary>
		public void Add(string type, PortalItem item)
		{
			if (mXmldoc != null && mXmldoc.DocumentElement != null)
			{
				XmlNodeList typeItems = mXmldoc.DocumentElement.GetElementsByTagName(type);
				if (typeItems.Count > 0)
				{
					XmlNode typeNode = typeItems[0];
					XmlElement xe1 = mXmldoc.CreateElement("item");
					xe1.SetAttribute("name", item.name);
					xe1.SetAttribute("url", item.url);
					typeNode.AppendChild(xe1);
					mXmldoc.Save(mLocalPortalFilename);
					mXmldoc.Load(mLocalPortalFilename);
				}
			}
		}

		/// <summary>
		/// Removes only the first child whose name matches item.name exactly, then saves, reloads
		/// and leaves the loop.
		/// </summary>
		public void Remove(string type, PortalItem item)
		{
			if (mXmldoc != null && mXmldoc.DocumentElement != null)
			{
				XmlNodeList typeItems = mXmldoc.DocumentElement.GetElementsByTagName(type);
				if (typeItems.Count > 0)
				{
					XmlNode typeNode = typeItems[0];
					foreach (XmlNode xmlitem in typeNode)
					{
						string name = xmlitem.Attributes["name"].Value;
						if (name.Equals(item.name))
						{
							typeNode.RemoveChild(xmlitem);
							mXmldoc.Save(mLocalPortalFilename);
							mXmldoc.Load(mLocalPortalFilename);
							break;
						}
					}
				}
			}
		}

	}
}
