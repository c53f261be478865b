namespace CoreUtils.DeviceMgr.Search {
using System;
using System.Collections.Generic;

/// <summary>
/// A search tree node
/// </summary>
public class TreeNode {
    /// <summary>
    /// List of child nodes of type TreeNode
    /// </summary>
    private List<TreeNode> mChildren;

    /// <summary>
    /// Guid identifies a node in the tree
    /// uniquely
    /// </summary>
    private readonly Guid guid;

    /// <summary>
    /// The key associated that this node
    /// </summary>
    private Key mKey;

    /// <summary>
    /// Pointer to the OTHER node of the same key type
    /// </summary>
    private TreeNode mOther;

    /// <summary>
    /// Default constructor
    /// </summary>
    public TreeNode() {
        this.guid = Guid.NewGuid();
        // This constructor leaves Children null; code that builds a node this way must set
        // Children before adding to it.
        this.mKey = null;
        this.mOther = null;
        this.mChildren = null;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="key"></param>
    public TreeNode(Key key) {
        this.guid = Guid.NewGuid();
        this.mKey = key;
        this.mChildren = new List<TreeNode>();

        /* build up the other nodes too */
        this.mOther = BuildOtherNodes(key);
    }

    /// <summary>
    /// Gets the unique guid for this node
    /// </summary>
    public Guid Guid {
        get { return this.guid; }
    }

    /// <summary>
    /// Gets/sets the key
    /// </summary>
    public Key Key {
        get { return this.mKey; }
        set { this.mKey = value; }
    }

    /// <summary>
    /// Gets/sets the list of child nodes
    /// </summary>
    public List<TreeNode> Children {
        get { return this.mChildren; }
        set { this.mChildren = value; }
    }

    /// <summary>
    /// Gets/sets the other node
    /// </summary>
    public TreeNode Other {
        get { return this.mOther; }
        set { this.mOther = value; }
    }

    /// <summary>
    /// Construct the OTHER nodes for this matching tree
    /// following the pattern:
    /// 
    /// key ->
    ///     VID ->
    ///         PID ->
    ///             name ->
    ///                 version ->
    ///                     bits
    /// 
    /// Each OTHER node points to the next taxonimy name one 
    /// level-down to the parent key and its key is the OTHER
    /// equivalent
    /// </summary>
    public TreeNode BuildOtherNodes(Key key) {

        // Built fresh on each call, so every keyed node gets its own OTHER chain and children
        // added under one node's OTHER never show up under another's.
        TreeNode node = new TreeNode();

        /* dispatch based on Key type */
        if (key is Bits) {
            
            /* Bits OTHER is the last OTHER node
             * so stop processing
             */
            node = null;
        }
        else if (key is Version) {
            // A Version node's fallback sits one level down, at Bits, with its own empty child
            // list.
            node.Key = Bits.Other;
            node.Children = new List<TreeNode>();
            node.Other   = BuildOtherNodes(Bits.Other);
        }
        else if (key is Name) {
            node.Key = Version.Other;
            node.Children = new List<TreeNode>();
            node.Other = BuildOtherNodes(Version.Other);
        }
        else if (key is PID) {
            node.Key = Name.Other;
            node.Children = new List<TreeNode>();
            node.Other = BuildOtherNodes(Name.Other);
        }
        else if (key is VID) {
            node.Key = PID.Other;
            node.Children = new List<TreeNode>();
            node.Other = BuildOtherNodes(PID.Other);
        }
        else {
            // Any key that is not one of the five types, including null from a root, starts the
            // chain at VID, so a root gets five OTHER nodes: VID, PID, Name, Version and Bits.
            node.Key = VID.Other;
            node.Children = new List<TreeNode>();
            node.Other = BuildOtherNodes(VID.Other);
        }

        return node;
    }
}

}
