// Stand-in for the IE Web Controls TreeView: it renders every node with its image, checkbox and a
// link that selects it by a postback, keeps the nodes and the selection in view state, and reads
// the checkboxes back on each postback.
namespace Microsoft.Web.UI.WebControls
{
	using System;
	using System.Collections.Specialized;
	using System.Web;
	using System.Web.UI;

	public delegate void SelectEventHandler(object sender, TreeViewSelectEventArgs e);

	/// <summary>
	/// The indexes of the node selected before and after a selection.
	/// </summary>
	public class TreeViewSelectEventArgs : EventArgs
	{
		public readonly string OldNode;
		public readonly string NewNode;

		public TreeViewSelectEventArgs(string oldNode, string newNode)
		{
			OldNode = oldNode;
			NewNode = newNode;
		}
	}

	/// <summary>
	/// A tree whose node index is the dotted path from the top ("0", "0.2", "0.2.1").
	/// </summary>
	public class TreeView : Control, IPostBackEventHandler, IPostBackDataHandler
	{
		private TreeNodeCollection nodes;
		private string selectedNodeIndex = "0";

		public event SelectEventHandler SelectedIndexChange;

		public TreeView()
		{
			nodes = new TreeNodeCollection(this);
		}

		public TreeNodeCollection Nodes
		{
			get { return nodes; }
		}

		/// <summary>Setting an index that names no node throws ArgumentException.</summary>
		public string SelectedNodeIndex
		{
			get { return selectedNodeIndex; }
			set
			{
				if(GetNodeFromIndex(value) == null)
					throw new ArgumentException("No node has the index " + value);
				selectedNodeIndex = value;
			}
		}

		/// <summary>The node at the dotted index, or null where there is none.</summary>
		public TreeNode GetNodeFromIndex(string index)
		{
			TreeNode node = null;
			TreeNodeCollection level = nodes;
			foreach(string part in (index == null ? "" : index).Split('.'))
			{
				int i;
				if(!int.TryParse(part, out i) || i < 0 || i >= level.Count)
					return null;
				node = level[i];
				level = node.Nodes;
			}
			return node;
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			Page.RegisterRequiresPostBack(this);
		}

		protected override object SaveViewState()
		{
			object[] top = new object[nodes.Count];
			for(int i = 0; i < nodes.Count; i++)
				top[i] = nodes[i].Save();
			return new object[] { base.SaveViewState(), top, selectedNodeIndex };
		}

		protected override void LoadViewState(object savedState)
		{
			object[] state = (object[])savedState;
			base.LoadViewState(state[0]);
			nodes.Clear();
			foreach(object[] node in (object[])state[1])
				nodes.Add(TreeNode.Load(node));
			selectedNodeIndex = (string)state[2];
		}

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			ReadChecks(nodes, "", postCollection);
			return false;
		}

		private void ReadChecks(TreeNodeCollection level, string prefix, NameValueCollection postCollection)
		{
			for(int i = 0; i < level.Count; i++)
			{
				if(level[i].CheckBox)
					level[i].Checked = postCollection[UniqueID + "$" + prefix + i] != null;
				ReadChecks(level[i].Nodes, prefix + i + ".", postCollection);
			}
		}

		public void RaisePostDataChangedEvent()
		{
		}

		public void RaisePostBackEvent(string eventArgument)
		{
			string oldNode = selectedNodeIndex;
			SelectedNodeIndex = eventArgument;
			if(SelectedIndexChange != null)
				SelectedIndexChange(this, new TreeViewSelectEventArgs(oldNode, eventArgument));
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			Page.ClientScript.GetPostBackEventReference(this, "");
		}

		/// <summary>
		/// Every node is rendered as a plain nested div with a link, indented 8 pixels for each
		/// character of its dotted prefix, so all levels always show and nothing can be expanded or
		/// collapsed. The IE Web Controls TreeView, unlike this stub, lets nodes be expanded and
		/// collapsed.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<div id=\"" + ClientID + "\">");
			RenderNodes(writer, nodes, "");
			writer.Write("</div>");
		}

		private void RenderNodes(HtmlTextWriter writer, TreeNodeCollection level, string prefix)
		{
			for(int i = 0; i < level.Count; i++)
			{
				TreeNode node = level[i];
				string index = prefix + i;
				string postBack = Page.ClientScript.GetPostBackEventReference(this, index);
				writer.Write("<div style=\"margin-left:" + (prefix.Length * 8) + "px\">");
				if(node.ImageUrl.Length > 0)
					writer.Write("<img src=\"" + HttpUtility.HtmlAttributeEncode(ResolveUrl(node.ImageUrl)) + "\"> ");
				if(node.CheckBox)
					writer.Write("<input type=\"checkbox\" name=\"" + UniqueID + "$" + index + "\"" + (node.Checked ? " checked=\"checked\"" : "") + "> ");
				if(node.NavigateUrl.Length > 0)
					writer.Write("<a href=\"" + HttpUtility.HtmlAttributeEncode(ResolveUrl(node.NavigateUrl)) + "\" target=\"" + HttpUtility.HtmlAttributeEncode(node.Target) + "\" onclick=\"" + HttpUtility.HtmlAttributeEncode(postBack) + "\">");
				else
					writer.Write("<a href=\"javascript:" + HttpUtility.HtmlAttributeEncode(postBack) + "\">");
				writer.Write(index == selectedNodeIndex ? "<b>" + HttpUtility.HtmlEncode(node.Text) + "</b></a>" : HttpUtility.HtmlEncode(node.Text) + "</a>");
				writer.Write("</div>");
				RenderNodes(writer, node.Nodes, index + ".");
			}
		}
	}
}
