// Stands in for the Google Data API client (Google.GData.Client, Google.GData.Extensions,
// Google.GData.Contacts, Google.Contacts) with the members the Gmail contact import uses. There is no
// online service: accounts live in this process (ContactsRequest.AddAccount), each holding a list of
// groups and contacts. Sign-in is plain: an unknown user or a wrong password is refused with
// InvalidCredentialsException.
using System;
using System.Collections.Generic;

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
        class Account
        {
            public string Password;
            public List<Group> Groups;
            public List<Contact> Contacts;
        }

        static readonly Dictionary<string, Account> sAccounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);

        readonly RequestSettings mSettings;

        public ContactsRequest(RequestSettings settings)
        {
            mSettings = settings;
        }

        /// <summary>Creates (or replaces) an account of this stand-in service with its groups and contacts.</summary>
        public static void AddAccount(string userName, string password, IEnumerable<Group> groups, IEnumerable<Contact> contacts)
        {
            lock (sAccounts)
            {
                sAccounts[userName] = new Account
                {
                    Password = password,
                    Groups = new List<Group>(groups ?? new Group[0]),
                    Contacts = new List<Contact>(contacts ?? new Contact[0])
                };
            }
        }

        public Feed<Group> GetGroups()
        {
            return new Feed<Group>(SignIn().Groups);
        }

        public Feed<Contact> GetContacts()
        {
            return new Feed<Contact>(SignIn().Contacts);
        }

        Account SignIn()
        {
            Account account;
            lock (sAccounts)
            {
                if (mSettings.UserName == null || !sAccounts.TryGetValue(mSettings.UserName, out account) || account.Password != mSettings.Password)
                {
                    throw new InvalidCredentialsException("Invalid credentials");
                }
            }
            return account;
        }
    }
}
