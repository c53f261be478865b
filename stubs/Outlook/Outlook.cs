// Stands in for Microsoft.Office.Interop.Outlook (the Outlook COM interop) with the members the
// contact import uses: Application -> "MAPI" NameSpace -> default contacts folder -> Items (1-based)
// of ContactItem. There is no mail client here: the contacts folder is read, each time it is opened,
// from $OUTLOOK_STUB_DIR/contacts.xml, or from the seed built in (seed/contacts.xml) when that variable
// is not set: one <contact> a contact, its attributes named after ContactItem's properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders
    {
        olFolderContacts = 10
    }

    public class Application
    {
        /// <summary>
        /// The type argument is ignored and every call returns the one shared NameSpace, unlike
        /// Outlook, which supports only "MAPI".
        /// </summary>
        public NameSpace GetNamespace(string type)
        {
            return NameSpace.Mapi;
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class NameSpace
    {
        internal static readonly NameSpace Mapi = new NameSpace();

        /// <summary>
        /// The folder argument is ignored: each call returns a new contacts folder read afresh, so
        /// items added to one returned folder are missing from the next, unlike Outlook, which
        /// returns the requested default folder.
        /// </summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders folder)
        {
            string dir = Environment.GetEnvironmentVariable("OUTLOOK_STUB_DIR");
            XDocument doc;
            if (string.IsNullOrEmpty(dir))
            {
                using (Stream seed = typeof(NameSpace).Assembly.GetManifestResourceStream("seed.xml"))
                {
                    doc = XDocument.Load(seed);
                }
            }
            else
            {
                doc = XDocument.Load(Path.Combine(dir, "contacts.xml"));
            }
            MAPIFolder contacts = new MAPIFolder();
            foreach (XElement e in doc.Root.Elements("contact"))
            {
                ContactItem item = new ContactItem();
                foreach (XAttribute a in e.Attributes())
                {
                    typeof(ContactItem).GetProperty(a.Name.LocalName).SetValue(item, a.Value, null);
                }
                contacts.Items.Add(item);
            }
            return contacts;
        }
    }

    public class MAPIFolder
    {
        readonly Items mItems = new Items();

        public Items Items
        {
            get { return mItems; }
        }
    }

    public class Items : IEnumerable
    {
        readonly List<object> mList = new List<object>();

        public int Count
        {
            get { lock (mList) { return mList.Count; } }
        }

        /// <summary>Items are numbered from 1.</summary>
        public object this[object index]
        {
            // Only an int index works here; any other object throws InvalidCastException, unlike
            // Outlook, which also takes a value of the default property.
            get { lock (mList) { return mList[(int)index - 1]; } }
        }

        public void Add(object item)
        {
            lock (mList) { mList.Add(item); }
        }

        public IEnumerator GetEnumerator()
        {
            lock (mList) { return mList.ToArray().GetEnumerator(); }
        }
    }

    public class Attachment
    {
        public string FileName { get; set; }
        public byte[] Data { get; set; }

        public void SaveAsFile(string path)
        {
            File.WriteAllBytes(path, Data ?? new byte[0]);
        }
    }

    public class Attachments : IEnumerable
    {
        readonly List<Attachment> mList = new List<Attachment>();

        public int Count
        {
            get { return mList.Count; }
        }

        public void Add(Attachment attachment)
        {
            mList.Add(attachment);
        }

        public IEnumerator GetEnumerator()
        {
            return mList.GetEnumerator();
        }
    }

    public class ContactItem
    {
        readonly Attachments mAttachments = new Attachments();

        public string FullName { get; set; }
        public string Email1Address { get; set; }
        public string Email2Address { get; set; }
        public string Email3Address { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string Business2TelephoneNumber { get; set; }
        public string BusinessFaxNumber { get; set; }
        public string CallbackTelephoneNumber { get; set; }
        public string CarTelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string PagerNumber { get; set; }
        public string PrimaryTelephoneNumber { get; set; }
        public string RadioTelephoneNumber { get; set; }
        public string TelexNumber { get; set; }
        public string TTYTDDTelephoneNumber { get; set; }
        public string Categories { get; set; }
        public string BusinessAddress { get; set; }
        public string BusinessAddressStreet { get; set; }
        public string BusinessAddressCity { get; set; }
        public string BusinessAddressState { get; set; }
        public string BusinessAddressCountry { get; set; }
        public string BusinessAddressPostalCode { get; set; }
        public string BusinessAddressPostOfficeBox { get; set; }
        public string HomeAddress { get; set; }
        public string HomeAddressStreet { get; set; }
        public string HomeAddressCity { get; set; }
        public string HomeAddressState { get; set; }
        public string HomeAddressCountry { get; set; }
        public string HomeAddressPostalCode { get; set; }
        public string HomeAddressPostOfficeBox { get; set; }
        public string OtherAddress { get; set; }
        public string OtherAddressStreet { get; set; }
        public string OtherAddressCity { get; set; }
        public string OtherAddressState { get; set; }
        public string OtherAddressCountry { get; set; }
        public string OtherAddressPostalCode { get; set; }
        public string OtherAddressPostOfficeBox { get; set; }
        public string CompanyName { get; set; }
        public string JobTitle { get; set; }
        public string IMAddress { get; set; }
        public string Body { get; set; }

        /// <summary>True while the contact holds a picture attachment.</summary>
        public bool HasPicture
        {
            // Any attachment counts here, unlike Outlook, where only a contact picture sets
            // HasPicture.
            get { return mAttachments.Count > 0; }
        }

        public Attachments Attachments
        {
            get { return mAttachments; }
        }
    }
}
