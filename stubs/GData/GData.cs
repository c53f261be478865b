// Stands in for the Google Data API client (Google.GData.Client, Google.GData.Extensions,
// Google.GData.Contacts, Google.Contacts) with the members the Gmail contact import uses. There is no
// online service: each request reads the accounts from $GDATA_STUB_DIR/accounts.xml, or from the seed
// built in (seed/accounts.xml) when that variable is not set: <account user=".." password="..">
// holding <group> and <contact> elements, a contact holding <PhoneNumber>, <EMail>, <GroupMembership>,
// <IMAddress>, <Organization> and <PostalAddress> elements, their attributes named after the classes'
// properties. Sign-in is plain: an unknown user or a wrong password is refused with
// InvalidCredentialsException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace Google.GData.Client
{
    public class InvalidCredentialsException : Exception
    {
        public InvalidCredentialsException(string message) : base(message)
        {
        }
    }

    public class RequestSettings
    {
        public RequestSettings(string applicationName, string userName, string password)
        {
            Application = applicationName;
            UserName = userName;
            Password = password;
        }

        public string Application { get; private set; }
        public string UserName { get; private set; }
        public string Password { get; private set; }
        /// <summary>
        /// AutoPaging is kept but never read in this stub, and every feed holds all of the
        /// account's entries at once. In the Google library this setting decides whether
        /// enumerating Entries goes on to fetch the feed's further pages.
        /// </summary>
        public bool AutoPaging { get; set; }
    }

    public class Feed<T>
    {
        readonly List<T> mEntries;

        public Feed(IEnumerable<T> entries)
        {
            mEntries = new List<T>(entries);
        }

        public IEnumerable<T> Entries
        {
            get { return mEntries; }
        }

        /// <summary>
        /// In this stub, TotalResults is just the count of entries held. In the Google library it
        /// is the total that the service reports for the query, which can be larger than the
        /// entries of one page.
        /// </summary>
        public int TotalResults
        {
            get { return mEntries.Count; }
        }
    }
}

namespace Google.GData.Extensions
{
    public class PhoneNumber
    {
        public string Value { get; set; }
        public string Rel { get; set; }
        public string Label { get; set; }
        public bool Home { get; set; }
        public bool Work { get; set; }
        public bool Other { get; set; }
    }

    public class EMail
    {
        public string Address { get; set; }
        public string Label { get; set; }
        public bool Home { get; set; }
        public bool Work { get; set; }
        public bool Other { get; set; }
    }

    public class IMAddress
    {
        public string Address { get; set; }
        public string Protocol { get; set; }
    }

    public class Organization
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public string Label { get; set; }
        public bool Other { get; set; }
    }

    public class PostalAddress
    {
        public string Value { get; set; }
        public string Label { get; set; }
        public bool Home { get; set; }
        public bool Work { get; set; }
        public bool Other { get; set; }
    }
}

namespace Google.GData.Contacts
{
    /// <summary>A contact's membership in a group, by the group's Id.</summary>
    public class GroupMembership
    {
        public string HRef { get; set; }
    }
}

namespace Google.Contacts
{
    using Google.GData.Client;
    using Google.GData.Contacts;
    using Google.GData.Extensions;

    public class Group
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string SystemGroup { get; set; }
        public bool Deleted { get; set; }
    }

    public class Contact
    {
        public Contact()
        {
            Phonenumbers = new List<PhoneNumber>();
            Emails = new List<EMail>();
            GroupMembership = new List<GroupMembership>();
            IMs = new List<IMAddress>();
            Organizations = new List<Organization>();
            PostalAddresses = new List<PostalAddress>();
        }

        public string Title { get; set; }
        public string Content { get; set; }
        public bool Deleted { get; set; }
        public List<PhoneNumber> Phonenumbers { get; private set; }
        public List<EMail> Emails { get; private set; }
        public List<GroupMembership> GroupMembership { get; private set; }
        public List<IMAddress> IMs { get; private set; }
        public List<Organization> Organizations { get; private set; }
        public List<PostalAddress> PostalAddresses { get; private set; }
    }

    public class ContactsRequest
    {
        readonly RequestSettings mSettings;

        public ContactsRequest(RequestSettings settings)
        {
            mSettings = settings;
        }

        public Feed<Group> GetGroups()
        {
            List<Group> groups = new List<Group>();
            foreach (XElement e in SignIn().Elements("group"))
            {
                groups.Add((Group)Read(typeof(Group), e));
            }
            return new Feed<Group>(groups);
        }

        public Feed<Contact> GetContacts()
        {
            List<Contact> contacts = new List<Contact>();
            foreach (XElement e in SignIn().Elements("contact"))
            {
                Contact contact = (Contact)Read(typeof(Contact), e);
                foreach (XElement child in e.Elements())
                {
                    // The list property whose item class is named as the element.
                    foreach (PropertyInfo list in typeof(Contact).GetProperties())
                    {
                        if (list.PropertyType.IsGenericType && list.PropertyType.GetGenericArguments()[0].Name == child.Name.LocalName)
                        {
                            ((IList)list.GetValue(contact, null)).Add(Read(list.PropertyType.GetGenericArguments()[0], child));
                        }
                    }
                }
                contacts.Add(contact);
            }
            return new Feed<Contact>(contacts);
        }

        /// <summary>A new object of the type with the element's attributes set as its properties.</summary>
        static object Read(Type type, XElement e)
        {
            object o = Activator.CreateInstance(type);
            foreach (XAttribute a in e.Attributes())
            {
                PropertyInfo p = type.GetProperty(a.Name.LocalName);
                p.SetValue(o, Convert.ChangeType(a.Value, p.PropertyType), null);
            }
            return o;
        }

        /// <summary>The signed-in account's element.</summary>
        XElement SignIn()
        {
            // Each request reads the accounts file again and checks the user and password against
            // it, with no network call and no sign-in token. The Google library sends its requests
            // to the online service instead.
            string dir = Environment.GetEnvironmentVariable("GDATA_STUB_DIR");
            XDocument doc;
            if (string.IsNullOrEmpty(dir))
            {
                using (Stream seed = typeof(ContactsRequest).Assembly.GetManifestResourceStream("seed.xml"))
                {
                    doc = XDocument.Load(seed);
                }
            }
            else
            {
                doc = XDocument.Load(Path.Combine(dir, "accounts.xml"));
            }
            foreach (XElement account in doc.Root.Elements("account"))
            {
                if (mSettings.UserName != null && string.Equals((string)account.Attribute("user"), mSettings.UserName, StringComparison.OrdinalIgnoreCase)
                    && (string)account.Attribute("password") == mSettings.Password)
                {
                    return account;
                }
            }
            throw new InvalidCredentialsException("Invalid credentials");
        }
    }
}
