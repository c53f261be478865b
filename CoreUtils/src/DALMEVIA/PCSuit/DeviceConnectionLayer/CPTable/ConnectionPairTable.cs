using System;
using System.Collections.Generic;
using System.Linq;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.CPTable
{
    using DALMEVIA.PCSuit.DeviceConnectionLayer.Search;
    using System.Xml;
    using System.IO;
    using System.Xml.XPath;
    using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;

    /// <summary>
    /// Lookup tree with five levels in fixed order: VID, PID, Name, Version, Bits. Each node holds
    /// children with concrete keys plus one Other node used as the fallback; a node reached at the
    /// Bits level is a leaf that maps to at most one ConnectionPair.
    /// </summary>
    public class ConnectionPairTable
    {
        /// <summary>
        /// The drivers records.
        /// </summary>
        protected Dictionary<Guid, Driver> drivers = new Dictionary<Guid, Driver>();

        /// <summary>
        /// The adbs records.
        /// </summary>
        protected Dictionary<Guid, ADB> adbs = new Dictionary<Guid, ADB>();

        /// <summary>
        /// The <seealso cref="ConnectionPair"/> records.
        /// </summary>
        protected Dictionary<Guid, ConnectionPair> connectionPairs = new Dictionary<Guid, ConnectionPair>();

        /// <summary>
        /// The mapping between <seealso cref="TreeNode"/> and <seealso cref="ConnectionPair"/>
        /// </summary>
        protected Dictionary<TreeNode, ConnectionPair> mapping = new Dictionary<TreeNode, ConnectionPair>();

        /// <summary>
        /// The root node.
        /// </summary>
        protected TreeNode root = new TreeNode(null);

        /// <summary>
        /// The VID key.
        /// </summary>
        protected VID vid;

        /// <summary>
        /// The PID key.
        /// </summary>
        protected PID pid;

        /// <summary>
        /// The Device Name key.
        /// </summary>
        protected Name name;

        /// <summary>
        /// The version key.
        /// </summary>
        protected Version version;

        /// <summary>
        /// The bits key.
        /// </summary>
        protected Bits bits;

        /// <summary>
        /// The corresponding Rule for drivers.
        /// </summary>
        protected Dictionary<TreeNode, Rule> rules = new Dictionary<TreeNode, Rule>();

        /// <summary>
        /// Create an instance of <see cref="ConnectionPairTable"/> from XML file.
        /// </summary>
        /// <param name="path">The path of XML file.</param>
        public ConnectionPairTable(string path)
        {
            // Subclasses fill the table from the decrypted document through Init, which runs
            // inside this constructor, before any subclass constructor body.
            using (XmlTextReader reader = new XmlTextReader(path))
            {
                this.Init(XMLHelper.DecryptXml(reader));
            }
        }

        /// <summary>
        /// Initiate the instance.
        /// </summary>
        /// <param name="xmlDoc">The decrypted XML document.</param>
        protected virtual void Init(System.Xml.XmlDocument xmlDoc)
        {
        }

        /// <summary>
        /// Insert <seealso cref="Rule"/> and <seealso cref="ConnectionPair"/> into the
        /// table.
        /// </summary>
        /// <param name="rule"><seealso cref="Rule"/></param>
        /// <param name="connectionPair"><seealso cref="ConnectionPair"/></param>
        public void Insert(Rule rule, ConnectionPair connectionPair)
        {
            // Records are keyed by Guid; the first object registered under a Guid is kept and
            // later ones with the same Guid are ignored.
            if (!drivers.ContainsKey(connectionPair.Driver.Guid))
            {
                drivers.Add(connectionPair.Driver.Guid, connectionPair.Driver);
            }

            if (!adbs.ContainsKey(connectionPair.ADB.Guid))
            {
                adbs.Add(connectionPair.ADB.Guid, connectionPair.ADB);
            }

            if (!connectionPairs.ContainsKey(connectionPair.Guid))
            {
                connectionPairs.Add(connectionPair.Guid, connectionPair);
            }

            // Each of the five blocks below descends one level: a child with an equal key is
            // reused, a new concrete key gets a new child, and an Other key goes to parent.Other,
            // which is never added to Children.
            TreeNode parent = root;
            TreeNode found = null;

            // VID Level
            foreach (TreeNode kid in parent.Children)
            {
                TreeNode child = kid as TreeNode;
                if (child.Key.Equal(rule.VID))
                {
                    found = child;
                    break;
                }
            }

            if (found == null && !rule.VID.Equal(VID.Other))
            {
                TreeNode newNode = new TreeNode(rule.VID);
                parent.Children.Add(newNode);
                parent = newNode;
            }
            else if (found != null)
            {
                parent = found;
            }
            else
            {
                parent = parent.Other;
            }

            found = null;

            foreach (TreeNode kid in parent.Children)
            {
                TreeNode child = kid as TreeNode;
                if (child.Key.Equal(rule.PID))
                {
                    found = child;
                    break;
                }
            }

            // For example, a rule with a concrete VID and PID.Other follows or creates the VID
            // child, then continues under that child's Other node.
            if (found == null && !rule.PID.Equal(PID.Other))
            {
                TreeNode newNode = new TreeNode(rule.PID);
                parent.Children.Add(newNode);
                parent = newNode;
            }
            else if (found != null)
            {
                parent = found;
            }
            else
            {
                parent = parent.Other;
            }

            found = null;

            foreach (TreeNode kid in parent.Children)
            {
                TreeNode child = kid as TreeNode;
                if (child.Key.Equal(rule.Name))
                {
                    found = child;
                    break;
                }
            }

            if (found == null && !rule.Name.Equal(Name.Other))
            {
                TreeNode newNode = new TreeNode(rule.Name);
                parent.Children.Add(newNode);
                parent = newNode;
            }
            else if (found != null)
            {
                parent = found;
            }
            else
            {
                parent = parent.Other;
            }

            found = null;

            foreach (TreeNode kid in parent.Children)
            {
                TreeNode child = kid as TreeNode;
                if (child.Key.Equal(rule.Version))
                {
                    found = child;
                    break;
                }
            }

            if (found == null && !rule.Version.Equal(Version.Other))
            {
                TreeNode newNode = new TreeNode(rule.Version);
                parent.Children.Add(newNode);
                parent = newNode;
            }
            else if (found != null)
            {
                parent = found;
            }
            else
            {
                parent = parent.Other;
            }

            found = null;

            foreach (TreeNode kid in parent.Children)
            {
                TreeNode child = kid as TreeNode;
                if (child.Key.Equal(rule.Bit))
                {
                    found = child;
                    break;
                }
            }

            if (found == null && !rule.Bit.Equal(Bits.Other))
            {
                TreeNode newNode = new TreeNode(rule.Bit);
                parent.Children.Add(newNode);
                parent = newNode;
            }
            else if (found != null)
            {
                parent= found;
            }
            else
            {
                parent = parent.Other;
            }

            // Last Level
            if (mapping.ContainsKey(parent))
            {
                // Inserting the same path again is allowed only with the same pair Guid. A
                // different pair on an occupied leaf throws DriverConflictException, after its
                // driver, ADB, pair and any new nodes were already added above.
                if (mapping[parent].Guid != connectionPair.Guid)
                {
                    throw new DriverConflictException();
                }
            }
            else
            {
                mapping.Add(parent, connectionPair);
            }
        }

        /// <summary>
        /// Insert <seealso cref="Driver"/> into the table.
        /// </summary>
        /// <param name="driver">The <seealso cref="Driver"/> that need to insert.</param>
        public void Insert(Driver driver)
        {
            if (!drivers.ContainsKey(driver.Guid))
            {
                drivers.Add(driver.Guid, driver);
            }
        }

        /// <summary>
        /// Insert <seealso cref="ADB"/> into the table.
        /// </summary>
        /// <param name="adb">The <seealso cref="ADB"/> that need to insert.</param>
        public void Insert(ADB adb)
        {
            if (!adbs.ContainsKey(adb.Guid))
            {
                adbs.Add(adb.Guid, adb);
            }
        }

        /// <summary>
        /// Insert <seealso cref="ConnectionPair"/> into the table.
        /// </summary>
        /// <param name="cp">The <seealso cref="ConnectionPair"/> that need to insert.</param>
        public void Insert(ConnectionPair cp)
        {
            // Driver and ADB are registered only when the pair itself is new. No tree path is
            // added, so Search cannot return this pair until a rule leads to it.
            if (!connectionPairs.ContainsKey(cp.Guid))
            {
                Insert(cp.Driver);
                Insert(cp.ADB);
                connectionPairs.Add(cp.Guid, cp);
            }
        }

        /// <summary>
        /// Finding the best match child node for current key in <seealso cref="TreeNode"/>.
        /// </summary>
        /// <param name="key">The match key.</param>
        /// <param name="parent">The parent <seealso cref="TreeNode"/></param>
        /// <returns>The best matched child <seealso cref="TreeNode"/></returns>
        private TreeNode MatchChildren(Key key, TreeNode parent)
        {
            // Search uses Match where Insert uses Equal. Children are tried in insertion order and
            // the first match wins, so an earlier-inserted key shadows later keys that also match.
            TreeNode node = null;
            foreach (TreeNode kid in parent.Children)
            {
                TreeNode child = kid as TreeNode;
                if (child.Key.Match(key))
                {
                    node = child;
                    break;
                }
            }

            // Match the Other TreeNode.
            if (node == null)
            {
                node = parent.Other;
            }

            return node;
        }

        /// <summary>
        /// Finding the best match <seealso cref="TreeNode"/> for <seealso cref="Query"/>.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns>The best matched <seealso cref="TreeNode"/> in the tree.</returns>
        private TreeNode MatchChildren(Query query)
        {
            // Descent is greedy with no backtracking: once a concrete child is chosen at one
            // level, a miss deeper down falls to that child's Other path, never to the Other
            // branch of a level above.
            VID newVid = new VID(query.VID);
            TreeNode newVidNode = MatchChildren(newVid, root);

            PID newPid = new PID(query.PID);
            TreeNode newPidNode = MatchChildren((Key)newPid, newVidNode);

            Name newName = new Name(query.Name);
            TreeNode newNameNode = MatchChildren((Key)newName, newPidNode);

            Version newVersion = new Version(query.Version);
            TreeNode newVersionNode = MatchChildren((Key)newVersion, newNameNode);

            Bits newBit = new Bits(query.Bit);
            TreeNode newBitNode = MatchChildren((Key)newBit, newVersionNode);

            return newBitNode;
        }

        /// <summary>
        /// Searching the corresponding <seealso cref="ConnectionPair"/> for the given <seealso cref="Query"/>.
        /// </summary>
        /// <param name="query">The <seealso cref="Query"/>.</param>
        /// <returns>The corresponding <seealso cref="ConnectionPair"/> for the given <seealso cref="Query"/>.</returns>
        public ConnectionPair Search(Query query)
        {
            TreeNode node = MatchChildren(query);

            // Null when the reached node carries no pair, such as an Other path that no rule
            // created.
            if (mapping.ContainsKey(node))
            {
                return mapping[node];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Load an instance from the XML file.
        /// </summary>
        /// <param name="path">The XML file path.</param>
        public static ConnectionPairTable Load(string path)
        {
            // Null and empty paths both throw ArgumentNullException.
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException();
            }

            if (!File.Exists(path))
            {
                throw new FileNotFoundException();
            }

            using (XmlTextReader reader = new XmlTextReader(path))
            {

                // The file is decrypted here only to read the version; the constructor of the
                // returned table opens and decrypts it again.
                XmlDocument xmlDoc = XMLHelper.DecryptXml(reader);

                XPathNavigator navigator = xmlDoc.CreateNavigator();

                // '//Version' searches the whole document, and only the first match in document
                // order is read.
                XPathNodeIterator it_version = navigator.Select("//Version");

                if (it_version.MoveNext())
                {
                    // Switch the version
                    ConnectionPairTableVersion rawVersion = (ConnectionPairTableVersion)it_version.Current.ValueAs(typeof(int));
                    // The element text must convert to int, otherwise ValueAs throws; any value
                    // other than V2 is rejected.
                    switch (rawVersion)
                    {
                        case ConnectionPairTableVersion.V2:
                            return new ConnectionPairTableV1(path);
                        default:
                            throw new ConnectionPairTableParseException("Can not find matched Version.");
                    }
                }
                else
                {
                    throw new ConnectionPairTableParseException("Do not contain Version Element.");
                }
            }
        }

        /// <summary>
        /// Saving the document to a file.
        /// </summary>
        /// <param name="path">Path of XML file.</param>
        public virtual void Save(string path)
        {

        }

        /// <summary>
        /// Traverse the whole tree and rebuild the rules.
        /// </summary>
        protected void Traverse()
        {
            // Key fields hold the path of the branch being visited; clearing them together with
            // the rules makes this a full rebuild.
            vid = null;
            pid = null;
            name = null;
            version = null;
            bits = null;
            rules.Clear();

            TraverseCore(root, 0);
        }

        /// <summary>
        /// Traverse the whole tree and build rules.
        /// </summary>
        /// <param name="parent">The parent <seealso cref="TreeNode"/>.</param>
        /// <param name="level">The level of current node.</param>
        protected void TraverseCore(TreeNode parent, int level)
        {
            // Each level writes only its own key field, so on reaching a leaf the five fields hold
            // the keys of every node on its path; sibling branches overwrite them as the recursion
            // moves on.
            switch(level)
            {
                // Vid
                case (int)TreeNodeLevel.Vid:
                    vid = parent.Key as VID;
                    break;

                // Pid
                case (int)TreeNodeLevel.Pid:
                    pid = parent.Key as PID;
                    break;

                // Name
                case (int)TreeNodeLevel.Name:
                    name = parent.Key as Name;
                    break;

                // Version
                case (int)TreeNodeLevel.Version:
                    version = parent.Key as Version;
                    break;

                // Bit
                case (int)TreeNodeLevel.Bits:
                    bits = parent.Key as Bits;
                    break;
            }

            // Last Level and Add corresponding rule.
            if (level == (int)TreeNodeLevel.Bits)
            {
                // A leaf that already has a rule keeps the first one.
                if (!rules.ContainsKey(parent))
                {
                    rules.Add(parent, new Rule(vid, pid, name, version, bits));
                }
            }
            else
            {
                foreach (TreeNode kid in parent.Children)
                {
                    TreeNode child = kid as TreeNode;
                    TraverseCore(child, level + 1);
                }

                // The Other branch is walked after the concrete children of the same node.
                TraverseCore(parent.Other, level + 1);
            }

        }

        public void Dispose()
        {
        }
    }
}
