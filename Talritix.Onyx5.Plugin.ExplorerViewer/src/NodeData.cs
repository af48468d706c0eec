/*
 * Defines the data objects stored in the Tag of each explorer tree node, with one subclass for
 * each tree level. Each subclass fixes its NodeType in its constructor so the viewer can switch on
 * Type. Each object keeps a reference back to its TreeNode and holds the values the detail panel
 * for that level needs.
 */
using System;
using System.Windows.Forms;

using Talritix.NTag;

namespace Talritix.Onyx5.Plugin.ExplorerViewer
{
	public enum NodeType
	{
		Undefined,
		Root,
		Group,
		Item,
		Detail
	}
    /// <summary>
    /// Type is set at construction and is internal; the viewer's selection, expand and collapse
    /// handlers read it to choose what to do.
    /// </summary>
    public abstract class NodeDataBase
    {
        private NodeType type;
        internal NodeType Type { get { return type; } set { type=value; }}

        public TreeNode node;

        public NodeDataBase(NodeType type, TreeNode node)
        {
            this.type=type;
            this.node=node;
        }
    }

    /// <summary>
    /// Count holds the number of tblOpen rows, shown in the root node's detail text.
    /// </summary>
    public class NodeDataRoot : NodeDataBase
    {
        private int count=0;
        public int Count { get { return count; } set { count=value; } }

        public NodeDataRoot(TreeNode node) : base(NodeType.Root, node)
        { }

        public override string ToString()
        {
            return String.Format("Root count={0}",count);
        }
    }

    public class NodeDataGroup : NodeDataBase
    {
        private string title=null;
        public string Title { get { return title; } set { title=value; } }

        public NodeDataGroup(TreeNode node) : base(NodeType.Group, node)
        { }

        public override string ToString()
        {
            return String.Format("Group title={0}", title);
        }}


    /// <summary>
    /// Ids holds the OpenIDs of every scan row grouped under one lead artist, in table row order;
    /// ToString joins them with commas.
    /// </summary>
    public class NodeDataItem : NodeDataBase
    {
        private int [] ids=null;
        private string title=null;

        public int [] Ids { get { return ids; } set { ids=value; }}
        public string Title { get { return title; } set { title=value; }}

        public NodeDataItem(TreeNode node) : base(NodeType.Item, node)
        { }

        public override string ToString()
        {
            return String.Format("Item title={0} ids={1}", title,NTagUtils.IntArrayToString(ids,","));
        }
    }

    /// <summary>
    /// ID is the OpenID of a single scan row, and Title is its title tag or the "(No Title)"
    /// placeholder.
    /// </summary>
    public class NodeDataDetail : NodeDataBase
    {
        private int id=0;
        private string title=null;

        public int ID { get { return id; }  set { id=value; }}
        public string Title { get { return title; } set { title=value; }}
        public NodeDataDetail(TreeNode node) : base(NodeType.Detail, node)
        { }

        public override string ToString()
        {
            return String.Format("Detail title={0} id={1}", title,id);
        }
    }


}
