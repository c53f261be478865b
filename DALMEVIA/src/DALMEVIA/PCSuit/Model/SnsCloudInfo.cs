namespace DALMEVIA.PCSuit.Model
{
    // JSON bodies of the cloud SNS calls (read and written by CloudSnsDataModel and SNSAdapter).

    /// <summary>The friends of one SNS account.</summary>
    public class FriendsInfo
    {
        public FriendInfo[] friends;
    }

    /// <summary>One friend of an SNS account.</summary>
    public class FriendInfo
    {
        public string id;
        public string name;
        public string login;
        public string birthday;
    }

    /// <summary>The contact bindings stored in the cloud.</summary>
    public class BindingsInfo
    {
        public BindingInfo[] bindings;
    }

    /// <summary>One contact binding stored in the cloud.</summary>
    public class BindingInfo
    {
    }

    /// <summary>The bindings the cloud proposes for the uploaded contacts.</summary>
    public class AutoBindsInfo
    {
    }

    /// <summary>The phone contacts uploaded for binding.</summary>
    public class ContactsInfo
    {
        public ContactInfo[] contacts;
    }

    /// <summary>One uploaded phone contact: raw contact id and name.</summary>
    public class ContactInfo
    {
        public string id;
        public string name;
    }

    /// <summary>The phone's bindings uploaded to the cloud.</summary>
    public class Bindings4CInfo
    {
        public Binding4CInfo[] bindings;
    }

    /// <summary>One uploaded binding: raw contact id, SNS friend id and SNS type.</summary>
    public class Binding4CInfo
    {
        public string id;
        public string snsid;
        public string type;
    }
}
