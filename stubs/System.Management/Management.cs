// Stand-in for System.Management (WMI): the searcher, collection and object members the code
// calls, answering "select * from <class>" from this machine. A new WMI class is one more entry
// in ManagementObjectSearcher.Query.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            // Only the class after "from" is read; the select list and any where clause are
            // ignored.
            Match m = Regex.Match(queryString, @"\bfrom\s+(\w+)", RegexOptions.IgnoreCase);
            return new ManagementObjectCollection(Query(m.Success ? m.Groups[1].Value : ""));
        }

        private static List<ManagementObject> Query(string wmiClass)
        {
            List<ManagementObject> rows = new List<ManagementObject>();
            // An unknown class gives an empty collection, unlike WMI, which throws
            // ManagementException; Win32_Processor gives one row holding only AddressWidth.
            switch (wmiClass.ToLowerInvariant())
            {
                case "win32_processor":
                    ManagementObject cpu = new ManagementObject();
                    cpu.Properties.Set("AddressWidth", (ushort)(Environment.Is64BitOperatingSystem ? 64 : 32));
                    rows.Add(cpu);
                    break;
            }
            return rows;
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            this.items = items;
        }

        public int Count { get { return items.Count; } }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class ManagementBaseObject
    {
        private readonly PropertyDataCollection properties = new PropertyDataCollection();

        public PropertyDataCollection Properties { get { return properties; } }

        public object this[string propertyName] { get { return properties[propertyName].Value; } }
    }

    public class ManagementObject : ManagementBaseObject
    {
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, PropertyData> items = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);

        public PropertyData this[string propertyName]
        {
            get
            {
                PropertyData p;
                if (!items.TryGetValue(propertyName, out p))
                {
                    throw new ManagementException("Not found");
                }
                return p;
            }
        }

        internal void Set(string name, object value)
        {
            items[name] = new PropertyData(name, value);
        }
    }

    public class PropertyData
    {
        internal PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message)
        {
        }
    }
}
