/*
 * TreeNode is a search-tree node holding a Key, a list of children and an Other fallback node. A
 * keyed constructor builds that fallback at once through BuildOtherNodes. Each fallback is keyed
 * with the wildcard Other of the next level in the sequence VID, PID, Name, Version, Bits. Every
 * node gets its own Guid.
 */
using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Search
{
    /**
     * Represent a node in the tree.
     */
    public class TreeNode
    {

        #region Varibles
        private readonly Guid guid;
        private Key mKey;
        private List<TreeNode> mChildren;
        private TreeNode mOther;
        #endregion

        #region Constructor

        /// <summary>
        /// Key, Other and Children stay null here. BuildOtherNodes fills them in on the fallback
        /// nodes it creates.
        /// </summary>
        public TreeNode() {
            this.guid = Guid.NewGuid();
            this.mKey = null;
            this.mOther = null;
            this.mChildren = null;
        }

        public TreeNode(Key key)
        {
            this.guid = Guid.NewGuid();
            this.mKey = key;
            this.mChildren = new List<TreeNode>();
            // The fallback chain is built eagerly, so each keyed node owns a separate chain of
            // wildcard nodes.
            this.mOther = this.BuildOtherNodes(key);
        }
        #endregion

        #region Method
        /**
         * Returns the GUID of this node.
         * 
         * @return  guid of this node.
         */
        public Guid Guid
        {
            get { return this.guid; } // end getter
        }

        /**
         * Gets the attribute key for this node.
         * 
         * @return key attribute.
         */
        public Key Key
        {
            get { return this.mKey; } // end getter
            set { this.mKey = value; } // end setter
        }

        /**
         * Gets the nodes that are children of this node.
         * 
         * @return list of children nodes.
         */
        public List<TreeNode> Children
        {
            get { return this.mChildren; } // end getter
            set { this.mChildren = value; } // end setter
        }

        public TreeNode Other
        {
            get { return this.mOther; } // end getter
            set { this.mOther = value; } // end setter
        }
        #endregion

        /// <summary>
        /// The method picks the next level's wildcard key by the runtime type of the key it is
        /// given. It then recurses on that key, so the chain continues by that key's type. For
        /// example, a Name key gets a node keyed Version.Other, whose Other is keyed Bits.Other.
        /// </summary>
        public TreeNode BuildOtherNodes(Key key)
        {

            TreeNode other = new TreeNode();
            if (key is Bits)
            {
                // A Bits key ends the chain, so it has no fallback node.
                other = null;
            }
            else if (key is Version)
            {
                other.Key = Bits.Other;
                other.Children = new List<TreeNode>();
                other.Other = this.BuildOtherNodes(Bits.Other);
            }
            else if (key is Name)
            {
                other.Key = Version.Other;
                other.Children = new List<TreeNode>();
                other.Other = this.BuildOtherNodes(Version.Other);
            }
            else if (key is PID)
            {
                other.Key = Name.Other;
                other.Children = new List<TreeNode>();
                other.Other = this.BuildOtherNodes(Name.Other);
            }
            else if (key is VID)
            {
                other.Key = PID.Other;
                other.Children = new List<TreeNode>();
                other.Other = this.BuildOtherNodes(PID.Other);
            }
            else
            {
                // Any key not matched above, including null, starts the chain at the VID level.
                other.Key = VID.Other;
                other.Children = new List<TreeNode>();
                other.Other = this.BuildOtherNodes(VID.Other);
            }
            return other;

        }


    }
}
