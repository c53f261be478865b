/*
 * Loads a decrypted XML rule file and indexes driver and ADB pairs in a search tree with five
 * levels, keyed in order by VID, PID, name, version and OS bits. Insert walks or grows that tree
 * and ties the leaf it reaches to a pair, while Search walks the same levels with a query and
 * returns the pair tied to its final node. A level with no fitting child falls through to the
 * parent's Other node. Load reads the Version element to pick the subclass, whose Init override
 * fills the tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.CPTable
{
    /// <summary>
    /// 规则对应表.
    /// </summary>
    class ConnectionPairTable
    {
        /// <summary>
        /// 安装的Driver.
        /// </summary>
        protected Dictionary<Guid, Driver> drivers;
        /// <summary>
        /// 安装的ADB.
        /// </summary>
        protected Dictionary<Guid, ADB> adbs;
        /// <summary>
        /// 已安装的Driver和ADB的集合.
        /// </summary>
        protected Dictionary<Guid, ConnectionPair> connectionPairs;

        /// <summary>
        /// 规则和该规则下对应的Driver和ADB的集合.
        /// </summary>
        protected Dictionary<Search.TreeNode, ConnectionPair> mapping;

        /// <summary>
        /// 查找树.
        /// </summary>
        protected Search.TreeNode root;
        /// <summary>
        /// Scratch state for Traverse: TraverseCore overwrites the field of its level before going
        /// deeper, so at a leaf these five hold the keys along the current path.
        /// </summary>
        protected Search.VID vid;
        protected Search.PID pid;
        protected Search.Name name;
        protected Search.Version version;
        protected Search.Bits bits;

        /// <summary>
        /// 规则集合.
        /// </summary>
        protected Dictionary<Search.TreeNode, Rule> rules;

        public ConnectionPairTable(string path) 
        {
            drivers = new Dictionary<Guid, Driver>();
            adbs = new Dictionary<Guid, ADB>();
            connectionPairs = new Dictionary<Guid, ConnectionPair>();
            mapping = new Dictionary<Search.TreeNode, ConnectionPair>();
            root = new Search.TreeNode(null);
            rules = new Dictionary<Search.TreeNode, Rule>();
            using (XmlTextReader reader = new XmlTextReader(path))
            {
                // With no resolver, the reader does not fetch external DTDs or entities that the
                // file names.
                reader.XmlResolver = null;
                XmlDocument xmlDocument = XMLHelper.DecryptXml(reader);
                // Init is virtual and is called from this constructor, so an override runs before
                // the body of the derived constructor.
                this.Init(xmlDocument);
            }
        }

        /// <summary>
        /// 初始化.
        /// </summary>
        protected virtual void Init(XmlDocument xmlDoc) { }

        /// <summary>
        /// 插入规则.
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="connectionPair"></param>
        public void Insert(Rule rule, ConnectionPair connectionPair) 
        {
            // The driver, ADB and pair are registered by Guid first, and an existing entry is kept
            // rather than replaced; these entries stay even if the conflict check at the end
            // throws.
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

            // Each of the five blocks below repeats one step: reuse the first child whose key
            // Equals the rule's key, else add a new child, unless the rule's key is the level's
            // Other value, in which case the walk enters the parent's Other node.
            Search.TreeNode tempNode = root;
            Search.TreeNode targetNode = null;
            foreach (Search.TreeNode children in tempNode.Children)
            {
                if (children.Key.Equal(rule.VID))
                {
                    targetNode = children;
                    break;
                }
            }
            // New children are appended, so insertion order decides which child a later Equal or
            // Match check reaches first.
            if (targetNode == null && !rule.VID.Equal(DeviceConnectionLayer.Search.VID.Other))
            {
                Search.TreeNode newNode = new Search.TreeNode(rule.VID);
                tempNode.Children.Add(newNode);
                tempNode = newNode;
            }
            else if(targetNode != null)
            {
                tempNode = targetNode;
            }
            else
            {
                tempNode = tempNode.Other;
            }

            targetNode = null;
            foreach (Search.TreeNode children in tempNode.Children)
            {
                if (children.Key.Equal(rule.PID))
                {
                    targetNode = children;
                    break;
                }
            }
            if (targetNode == null && !rule.PID.Equal(DeviceConnectionLayer.Search.PID.Other))
            {
                Search.TreeNode newNode = new Search.TreeNode(rule.PID);
                tempNode.Children.Add(newNode);
                tempNode = newNode;
            }
            else if (targetNode != null)
            {
                tempNode = targetNode;
            }
            else
            {
                tempNode = tempNode.Other;
            }

            targetNode = null;
            foreach (Search.TreeNode children in tempNode.Children)
            {
                if (children.Key.Equal(rule.Name))
                {
                    targetNode = children;
                    break;
                }
            }
            if (targetNode == null && !rule.Name.Equal(DeviceConnectionLayer.Search.Name.Other))
            {
                Search.TreeNode newNode = new Search.TreeNode(rule.Name);
                tempNode.Children.Add(newNode);
                tempNode = newNode;
            }
            else if (targetNode != null)
            {
                tempNode = targetNode;
            }
            else
            {
                tempNode = tempNode.Other;
            }

            targetNode = null;
            foreach (Search.TreeNode children in tempNode.Children)
            {
                if (children.Key.Equal(rule.Version))
                {
                    targetNode = children;
                    break;
                }
            }
            if (targetNode == null && !rule.Version.Equal(DeviceConnectionLayer.Search.Version.Other))
            {
                Search.TreeNode newNode = new Search.TreeNode(rule.Version);
                tempNode.Children.Add(newNode);
                tempNode = newNode;
            }
            else if (targetNode != null)
            {
                tempNode = targetNode;
            }
            else
            {
                tempNode = tempNode.Other;
            }

            targetNode = null;
            foreach (Search.TreeNode children in tempNode.Children)
            {
                if (children.Key.Equal(rule.Bit))
                {
                    targetNode = children;
                    break;
                }
            }
            // A rule with OSBit.None equals Bits.Other and goes to the Other branch; any other
            // value is compared exactly with the existing children.
            if (targetNode == null && !rule.Bit.Equal(DeviceConnectionLayer.Search.Bits.Other))
            {
                Search.TreeNode newNode = new Search.TreeNode(rule.Bit);
                tempNode.Children.Add(newNode);
                tempNode = newNode;
            }
            else if (targetNode != null)
            {
                tempNode = targetNode;
            }
            else
            {
                tempNode = tempNode.Other;
            }

            if (mapping.ContainsKey(tempNode))
            {
                if (mapping[tempNode].Guid != connectionPair.Guid)
                {
                    // Reaching the same leaf again is accepted only with the same pair Guid; a
                    // different pair at an occupied leaf throws.
                    throw new DriverConflictException();
                }
            }
            else
            {
                mapping.Add(tempNode, connectionPair);
            }
        }

        /// <summary>
        /// 新增Driver.
        /// </summary>
        /// <param name="driver"></param>
        public void Insert(Driver driver)
        {
            if (!drivers.ContainsKey(driver.Guid))
            {
                drivers.Add(driver.Guid, driver);
            }
        }

        /// <summary>
        /// 新增ADB.
        /// </summary>
        /// <param name="adb"></param>
        public void Insert(ADB adb)
        {
            if (!adbs.ContainsKey(adb.Guid))
            {
                adbs.Add(adb.Guid, adb);
            }
        }

        /// <summary>
        /// 新增ConnectionPair.
        /// </summary>
        /// <param name="cp"></param>
        public void Insert(ConnectionPair cp)
        {
            // A pair whose Guid is already known is skipped entirely, including its driver and
            // ADB.
            if (!connectionPairs.ContainsKey(cp.Guid))
            {
                this.Insert(cp.Driver);
                this.Insert(cp.ADB);
                connectionPairs.Add(cp.Guid, cp);
            }
        }

        /// <summary>
        /// Returns the first child, in insertion order, whose key Matches the query key, or the
        /// parent's Other node when none does.
        /// </summary>
        private Search.TreeNode MatchChildren(Search.Key key, Search.TreeNode parent) 
        {
            Search.TreeNode target = null;
            foreach (Search.TreeNode children in parent.Children)
            {
                // Match is called on the stored key with the query key as argument, so the stored
                // key decides how loose the test is; a stored Bits with OSBit.None matches any
                // query bits.
                if (children.Key.Match(key))
                {
                    target = children;
                    break;
                }
            }
            if (target == null)
            {
                target = parent.Other;
            }
            return target;
        }

        /// <summary>
        /// There is no backtracking: once a level picks a child, later levels look only below it
        /// and fall back to that child's Other node, never to an Other node higher up.
        /// </summary>
        private Search.TreeNode MatchChildren(Query query) 
        {
            Search.VID vid = new Search.VID(query.VID);
            Search.TreeNode topNode = this.MatchChildren(vid, this.root);

            Search.PID pid = new Search.PID(query.PID);
            Search.TreeNode middleNode = this.MatchChildren(pid, topNode);

            Search.Name name = new Search.Name(query.Name);
            Search.TreeNode middleNode2 = this.MatchChildren(name, middleNode);

            Search.Version version = new Search.Version(query.Version);
            Search.TreeNode middleNode3 = this.MatchChildren(version, middleNode2);

            Search.Bits bits = new Search.Bits(query.Bit);
            Search.TreeNode bottomNode = this.MatchChildren(bits, middleNode3);

            return bottomNode;
        }

        /// <summary>
        /// 查找匹配.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public ConnectionPair Search(Query query)
        {
            // The final node yields a pair only if Insert tied one to it; otherwise the result is
            // null.
            Search.TreeNode targetLeave = this.MatchChildren(query);
            if (mapping.ContainsKey(targetLeave))
            {
                return mapping[targetLeave];
            }
            return null;
        }

        /// <summary>
        /// 加载.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static ConnectionPairTable Load(string path) 
        {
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
                reader.XmlResolver = null;
                XmlDocument xmlDocument = XMLHelper.DecryptXml(reader);
                XPathNavigator navigator = xmlDocument.CreateNavigator();
                // The first Version element anywhere in the document picks the format; the
                // constructor of the chosen class opens and decrypts the file again.
                XPathNodeIterator versionIterator = navigator.Select("//Version");
                if (versionIterator.MoveNext())
                {
                    // The element text is read as an int and cast to the enum, with no check that
                    // the value is defined.
                    ConnectionPairTableVersion version = (ConnectionPairTableVersion)versionIterator.Current.ValueAs(typeof(int));
                    switch (version) 
                    {
                        // V2 is the only value handled, and it builds a ConnectionPairTableV1; any
                        // other number reaches the throw below.
                        case ConnectionPairTableVersion.V2:
                            return new ConnectionPairTableV1(path);
                    }
                    throw new ConnectionPairTableParseException("Can not find matched Version.");
                }
                else 
                {
                    throw new ConnectionPairTableParseException("Do not contain Version Element.");
                }
            }
        }

        /// <summary>
        /// 保存.
        /// </summary>
        public virtual void Save(string path) { }

        /// <summary>
        /// Clears the path fields and the rules, then starts at the root as level 0, so the root's
        /// null key is never recorded.
        /// </summary>
        protected void Traverse() 
        {
            vid = null;
            pid = null;
            name = null;
            version = null;
            bits = null;
            rules.Clear();
            this.TraverseCore(root, 0);
        }

        /// <summary>
        /// Walks depth first over each child and then the Other node of each inner node, from level
        /// 0 at the root to level 5 at the leaves; an as cast gives null when a key is not of that
        /// level's type.
        /// </summary>
        protected void TraverseCore(Search.TreeNode parent, int level)
        {
            switch (level)
            {
                case 1:
                    vid = parent.Key as Search.VID;
                    break;
                case 2:
                    pid = parent.Key as Search.PID;
                    break;
                case 3:
                    name = parent.Key as Search.Name;
                    break;
                case 4:
                    version = parent.Key as Search.Version;
                    break;
                case 5:
                    bits = parent.Key as Search.Bits;
                    break;
            }
            // At level 5 the path is complete, and the ContainsKey check keeps a single Rule for
            // each leaf node.
            if (level == 5)
            {
                if (!rules.ContainsKey(parent))
                {
                    rules.Add(parent,
                        new Rule(
                            vid,
                            pid,
                            name,
                            version,
                            bits
                        )
                    );
                }
            }
            else
            {
                foreach (Search.TreeNode children in parent.Children)
                {
                    TraverseCore(children, level + 1);
                }
                // The Other branch is walked after the specific children, and its Key is read one
                // level down, so Other must be non-null at levels 0 to 4.
                TraverseCore(parent.Other, level + 1);
            }
        }

        #region IDispose.
        /// <summary>
        /// Holds no resources, so Dispose does nothing.
        /// </summary>
        public void Dispose() { }
        #endregion
    }
}
