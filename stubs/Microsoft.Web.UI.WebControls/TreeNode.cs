// Stand-in for the IE Web Controls tree's node and node collection: only what the site's pages use.
namespace Microsoft.Web.UI.WebControls
{
	using System;
	using System.Collections;

	/// <summary>
	/// A node of the tree. Parent is the node above it, or the TreeView for a top node.
	/// </summary>
	public class TreeNode
	{
		public string Text = "";
		public string NodeData = "";
		public string ID = "";
		public string ImageUrl = "";
		public string NavigateUrl = "";
		public string Target = "";
		public bool CheckBox;
		public bool Checked;
		internal object parent;
		private TreeNodeCollection nodes;

		public TreeNode()
		{
			nodes = new TreeNodeCollection(this);
		}

		public TreeNodeCollection Nodes
		{
			get { return nodes; }
		}

		public object Parent
		{
			get { return parent; }
		}

		/// <summary>The node's properties and children as view state can keep them.</summary>
		internal object[] Save()
		{
			object[] children = new object[nodes.Count];
			for(int i = 0; i < nodes.Count; i++)
				children[i] = nodes[i].Save();
			return new object[] { Text, NodeData, ID, ImageUrl, NavigateUrl, Target, CheckBox, Checked, children };
		}

		internal static TreeNode Load(object[] state)
		{
			TreeNode node = new TreeNode();
			node.Text = (string)state[0];
			node.NodeData = (string)state[1];
			node.ID = (string)state[2];
			node.ImageUrl = (string)state[3];
			node.NavigateUrl = (string)state[4];
			node.Target = (string)state[5];
			node.CheckBox = (bool)state[6];
			node.Checked = (bool)state[7];
			foreach(object[] child in (object[])state[8])
				node.Nodes.Add(Load(child));
			return node;
		}
	}

	/// <summary>
	/// The nodes under a node or a tree, in order.
	/// </summary>
	public class TreeNodeCollection : IEnumerable
	{
		private ArrayList list = new ArrayList();
		private object owner;

		internal TreeNodeCollection(object owner)
		{
			this.owner = owner;
		}

		public int Count
		{
			get { return list.Count; }
		}

		public TreeNode this[int index]
		{
			get { return (TreeNode)list[index]; }
		}

		public void Add(TreeNode node)
		{
			node.parent = owner;
			list.Add(node);
		}

		public void Clear()
		{
			list.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}
}
