/*
 * Loads and saves a version-1 connection-pair table as XML under a StaticMapFile root. Init reads
 * five sections in a fixed order: drivers and ADB entries first, then connection pairs that refer
 * to them by Guid, then rules held in a local dictionary, and last the mappings that join a rule
 * to a connection pair. Init moves between the children of each record by position rather than by
 * element name. For that reason, Save must write every child element in exactly the order Init
 * steps through. While loading, any pair or mapping whose referenced Guid cannot be found is
 * skipped rather than treated as an error.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Search;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.CPTable
{
    public class ConnectionPairTableV1 : ConnectionPairTable
    {
        public ConnectionPairTableV1(string path)
            : base(path)
        {
        }

        /// <summary>
        /// Each record is read by moving to its first child and then calling MoveToNext for every
        /// later field. A missing or reordered element therefore shifts all the fields after it,
        /// and the load can end in a FormatException from the Guid constructor or from ValueAs.
        /// </summary>
        protected override void Init(XmlDocument xmlDoc)
        {
            XPathNavigator navigator = xmlDoc.CreateNavigator();

            #region get drivers

            // Each Driver element holds Guid, Type, Interfaces and Location, in that order, which
            // is the order Save writes them.
            XPathNodeIterator driversNode = navigator.Select("//Drivers/Driver");
            while (driversNode.MoveNext())
            {
                // get guid

                driversNode.Current.MoveToFirstChild();
                // The Guid constructor throws FormatException on text that is not a Guid, and that
                // aborts the whole load.
                Guid guid = new Guid(driversNode.Current.Value);
                driversNode.Current.MoveToNext();

                // get type

                DriverType type = (DriverType)driversNode.Current.ValueAs(typeof(int));
                // The Type text must parse as an int, or ValueAs throws. The value is cast to
                // DriverType without a range check, so an unknown number becomes an unnamed enum
                // value.
                driversNode.Current.MoveToNext();

                // get driver interfaces

                List<DriverInterface> driverInterfaces = new List<DriverInterface>();

                // iterators is the navigator now on the Interfaces element. The Select below finds
                // only its Interface children, and iterators itself is then moved on to the
                // Location sibling.
                XPathNavigator iterators = driversNode.Current;
                XPathNodeIterator iterator = iterators.Select("Interface");
                while (iterator.MoveNext())
                {
                    // Each Interface holds InstallPath and then FileExt, with FileExt read as an
                    // int. An Interfaces element with no Interface children gives an empty list.
                    iterator.Current.MoveToFirstChild();
                    String InstallPath = iterator.Current.Value;
                    iterator.Current.MoveToNext();

                    FileExt ext = (FileExt)iterator.Current.ValueAs(typeof(int));

                    DriverInterface driverInterface = new DriverInterface(InstallPath, ext);
                    driverInterfaces.Add(driverInterface);
                }
                // Steps from Interfaces to Location, so Location must directly follow Interfaces.
                iterators.MoveToNext();

                // get location

                iterators.MoveToFirstChild();
                // Location has the children Type, an int cast to LocationType, and then Path.
                LocationType locationType = (LocationType)iterators.ValueAs(typeof(int));
                iterators.MoveToNext();
                String locationPath = iterators.Value;

                Location location = new Location(locationType, locationPath);

                // insert

                Insert(new Driver(type, guid, driverInterfaces, location));
            }

            #endregion

            #region get adbs

            // Each Adb element holds Guid, ExePath, AdbWinUsbDllPath, AdbWinApiDllPath and
            // Location, in the order Save writes them.
            XPathNodeIterator adbsNode = navigator.Select("//Adbs/Adb");
            while (adbsNode.MoveNext())
            {
                adbsNode.Current.MoveToFirstChild();
                Guid guid = new Guid(adbsNode.Current.Value);
                adbsNode.Current.MoveToNext();

                String exePath = adbsNode.Current.Value;
                adbsNode.Current.MoveToNext();

                String adbWinUsbDllPath = adbsNode.Current.Value;
                adbsNode.Current.MoveToNext();

                String adbWinApiDllPath = adbsNode.Current.Value;
                adbsNode.Current.MoveToNext();

                // get location

                adbsNode.Current.MoveToFirstChild();
                // After the fourth MoveToNext, Current is on Location, which has the same
                // Type-then-Path shape as a driver's Location.
                LocationType locationType = (LocationType)adbsNode.Current.ValueAs(typeof(int));
                adbsNode.Current.MoveToNext();
                String locationPath = adbsNode.Current.Value;

                // insert

                Insert(new ADB(guid, exePath, adbWinUsbDllPath, adbWinApiDllPath, new Location(locationType, locationPath)));
            }

            #endregion

            #region get connectionpairs

            // Each pair names a driver Guid and an ADB Guid, so this section has to run after the
            // Drivers and Adbs sections above. A pair whose Guid is not in drivers or adbs is
            // skipped by continue instead of failing.
            XPathNodeIterator connectionPairsNode = navigator.Select("//ConnectionPairs/ConnectionPair");
            while (connectionPairsNode.MoveNext())
            {
                connectionPairsNode.Current.MoveToFirstChild();
                Guid guid = new Guid(connectionPairsNode.Current.Value);
                connectionPairsNode.Current.MoveToNext();

                Guid driverGuid = new Guid(connectionPairsNode.Current.Value);
                Driver driver = null;
                if (drivers.ContainsKey(driverGuid))
                {
                    driver = drivers[driverGuid];
                }
                else
                {
                    continue;
                }
                connectionPairsNode.Current.MoveToNext();

                Guid adbGuid = new Guid(connectionPairsNode.Current.Value);
                ADB adb = null;
                if (adbs.ContainsKey(adbGuid))
                {
                    adb = adbs[adbGuid];
                }
                else
                {
                    continue;
                }

                // The constructor takes (guid, adb, driver), while the XML stores the driver
                // before the ADB.
                Insert(new ConnectionPair(guid, adb, driver));
            }

            #endregion

            #region get rules

            // Rules go only into this local dictionary, keyed by the Guid in the file, and reach
            // the table only through a mapping below. A rule with no usable mapping is therefore
            // dropped. Dictionary.Add throws ArgumentException if two Rule elements share a Guid.
            XPathNodeIterator rulesNode = navigator.Select("//Rules/Rule");
            Dictionary<Guid, Rule> rules = new Dictionary<Guid, Rule>();
            while (rulesNode.MoveNext())
            {
                rulesNode.Current.MoveToFirstChild();
                Guid guid = new Guid(rulesNode.Current.Value);
                rulesNode.Current.MoveToNext();

                // Each Rule holds Guid, VID, PID, Name, Version and Bit. VID, PID and Name are
                // taken as text, and Version and Bit as ints cast to OSVersion and OSBit.
                VID vid = new VID(rulesNode.Current.Value);
                rulesNode.Current.MoveToNext();

                PID pid = new PID(rulesNode.Current.Value);
                rulesNode.Current.MoveToNext();

                Name name = new Name(rulesNode.Current.Value);
                rulesNode.Current.MoveToNext();

                // A Version built from OSVersion.None matches any other Version key (see
                // Version.Equal).
                Search.Version version = new Search.Version((OSVersion)rulesNode.Current.ValueAs(typeof(int)));
                rulesNode.Current.MoveToNext();

                Bits bit = new Bits((OSBit)rulesNode.Current.ValueAs(typeof(int)));

                rules.Add(guid, new Rule(vid, pid, name, version, bit));
            }

            #endregion

            #region get mappings

            // Each Mapping names a Rule Guid and then a ConnectionPair Guid. If either Guid is
            // unknown, the mapping is skipped.
            XPathNodeIterator mapppingsNode = navigator.Select("//Mappings/Mapping");
            while (mapppingsNode.MoveNext())
            {
                mapppingsNode.Current.MoveToFirstChild();
                Guid guid = new Guid(mapppingsNode.Current.Value);
                Rule rule = null;
                if (rules.ContainsKey(guid))
                {
                    rule = rules[guid];
                }
                else
                {
                    continue;
                }
                mapppingsNode.Current.MoveToNext();

                Guid cpGuid = new Guid(mapppingsNode.Current.Value);
                ConnectionPair cp = null;
                if (connectionPairs.ContainsKey(cpGuid))
                {
                    cp = connectionPairs[cpGuid];
                }
                else
                {
                    continue;
                }

                Insert(rule, cp);
            }

            #endregion
        }

        /// <summary>
        /// new StreamWriter(path) creates the file or overwrites it. Leaving the using blocks
        /// disposes the XmlWriter and then the StreamWriter, which flushes the XML to disk.
        /// </summary>
        public override void Save(string path)
        {
            using (StreamWriter sw = new StreamWriter(path))
            {
                using (XmlWriter writer = XmlWriter.Create(sw))
                {
                    writer.WriteStartElement("StaticMapFile");

                    #region File Version

                    // Init does not read this format version element, because it selects each
                    // section by path.
                    writer.WriteStartElement("Version");
                    writer.WriteValue(1);
                    writer.WriteEndElement();

                    #endregion

                    #region Write Drivers

                    // Driver children are written as Guid, Type, Interfaces and Location, the
                    // sibling order Init walks through, so reordering them here breaks loading.
                    writer.WriteStartElement("Drivers");
                    foreach (Driver d in drivers.Values)
                    {
                        writer.WriteStartElement("Driver");

                        writer.WriteStartElement("Guid");
                        writer.WriteString(d.Guid.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("Type");
                        // Enums are stored as their int values, which matches the
                        // ValueAs(typeof(int)) reads in Init.
                        writer.WriteValue((int)d.Type);
                        writer.WriteEndElement();

                        #region Write Driver Interface

                        // An Interfaces element is written even when the list is empty, since Init
                        // steps across it by position to reach Location. A null DriverInterfaces
                        // makes the foreach throw.
                        writer.WriteStartElement("Interfaces");
                        List<DriverInterface> driverInterfaces = d.DriverInterfaces;
                        foreach (DriverInterface driverInterface in driverInterfaces)
                        {
                            writer.WriteStartElement("Interface");

                            writer.WriteStartElement("InstallPath");
                            writer.WriteString(driverInterface.InstallPath);
                            writer.WriteEndElement();

                            writer.WriteStartElement("FileExt");
                            writer.WriteValue((int)driverInterface.Ext);
                            writer.WriteEndElement();

                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();

                        #endregion

                        #region Write Driver Location

                        writer.WriteStartElement("Location");

                        writer.WriteStartElement("Type");
                        writer.WriteValue((int)d.Location.Type);
                        writer.WriteEndElement();

                        writer.WriteStartElement("Path");
                        writer.WriteString(d.Location.Path);
                        writer.WriteEndElement();

                        writer.WriteEndElement();

                        #endregion

                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    #endregion

                    #region Write Adbs

                    // Adb children follow the order Init reads: Guid, ExePath, the two DLL paths,
                    // then Location.
                    writer.WriteStartElement("Adbs");
                    foreach (ADB adb in adbs.Values)
                    {
                        writer.WriteStartElement("Adb");

                        writer.WriteStartElement("Guid");
                        writer.WriteString(adb.Guid.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("ExePath");
                        writer.WriteString(adb.ExePath);
                        writer.WriteEndElement();

                        writer.WriteStartElement("AdbWinUsbDllPath");
                        writer.WriteString(adb.AdbWinUsbDllPath);
                        writer.WriteEndElement();

                        writer.WriteStartElement("AdbWinApiDllPath");
                        writer.WriteString(adb.AdbWinApiDllPath);
                        writer.WriteEndElement();

                        #region Write ADB Location

                        writer.WriteStartElement("Location");

                        writer.WriteStartElement("Type");
                        writer.WriteValue((int)adb.Location.Type);
                        writer.WriteEndElement();

                        writer.WriteStartElement("Path");
                        writer.WriteString(adb.Location.Path);
                        writer.WriteEndElement();

                        writer.WriteEndElement();

                        #endregion

                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    #endregion

                    #region Write ConnectionPairs

                    // Pairs store only the Guids of their driver and ADB. On load, Init resolves
                    // these against the Drivers and Adbs sections written above.
                    writer.WriteStartElement("ConnectionPairs");
                    foreach (ConnectionPair cp in connectionPairs.Values)
                    {
                        writer.WriteStartElement("ConnectionPair");

                        writer.WriteStartElement("Guid");
                        writer.WriteString(cp.Guid.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("Driver");
                        writer.WriteString(cp.Driver.Guid.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("ADB");
                        writer.WriteString(cp.ADB.Guid.ToString());
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    #endregion

                    // Traverse is called before the Rules and Mappings sections, which read the
                    // rules and mapping collections.
                    Traverse();

                    #region Write Rules

                    writer.WriteStartElement("Rules");
                    // Each entry's key supplies the rule Guid and its value the VID, PID, Name,
                    // Version and Bit. Version and Bit are written as ints.
                    foreach (var rule in rules)
                    {
                        writer.WriteStartElement("Rule");

                        writer.WriteStartElement("Guid");
                        writer.WriteString(rule.Key.Guid.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("VID");
                        writer.WriteString(rule.Value.VID.Value);
                        writer.WriteEndElement();

                        writer.WriteStartElement("PID");
                        writer.WriteString(rule.Value.PID.Value);
                        writer.WriteEndElement();

                        writer.WriteStartElement("Name");
                        writer.WriteString(rule.Value.Name.Value);
                        writer.WriteEndElement();

                        writer.WriteStartElement("Version");
                        writer.WriteValue((int)rule.Value.Version.Value);
                        writer.WriteEndElement();

                        writer.WriteStartElement("Bit");
                        writer.WriteValue((int)rule.Value.Bit.Value);
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    #endregion

                    #region Write Mappings

                    writer.WriteStartElement("Mappings");
                    // Each entry writes the key's Guid under Rule and the value's Guid under
                    // ConnectionPair, the two Guids Init looks up in its rules dictionary and in
                    // connectionPairs.
                    foreach (var map in mapping)
                    {
                        writer.WriteStartElement("Mapping");

                        writer.WriteStartElement("Rule");
                        writer.WriteString(map.Key.Guid.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("ConnectionPair");
                        writer.WriteString(map.Value.Guid.ToString());
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    #endregion

                    writer.WriteEndElement();
                }
            }
        }
    }
}
