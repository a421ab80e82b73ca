/*
 * Shows all roles as children of one fixed root node and lets the user add, rename or delete a
 * role through two text boxes and three buttons. BuildTree rebuilds the whole tree from the role
 * store on first load and after every change. Selecting a role fills the text boxes with its name
 * and description and opens its field tree in a window named Field. The root is recognized by its
 * text. Every other node's NodeData carries the role id, which the handlers parse to load the
 * role.
 */
namespace XpGridFrame.Admin.EditRoles
{
	using System;
	using System.Collections;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.Web.UI.WebControls;

	/// <summary>
	///		角色树管理 的摘要说明。
	/// </summary>
	public class ActorsTree : System.Web.UI.Page
	{
		

		
		#region 页面控件
		
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.Button btnAdd;
		protected System.Web.UI.WebControls.Button btnEdit;
		protected System.Web.UI.WebControls.TextBox txtActorName;
		protected System.Web.UI.WebControls.TextBox txtActorDesc;
		protected System.Web.UI.WebControls.Button btnDel;
		protected Microsoft.Web.UI.WebControls.TreeView trvActorTree;
		#endregion

		#region 页面初装载
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				BuildTree();
			}
		}
		#endregion

		#region 页面局部方法
		/// <summary>
		/// 建立角色树
		/// </summary>
		private void BuildTree()
		{
			// The selected index is positional and saved before clearing. A delete selects the
			// root first, so the index never passes to the role that follows the deleted one.
			string selectedNodeIndex=string.Empty;
			if(this.trvActorTree.Nodes.Count>0)
			{
				if(this.trvActorTree.SelectedNodeIndex!=string.Empty)
				{
					selectedNodeIndex=this.trvActorTree.SelectedNodeIndex;	
				}
				this.trvActorTree.Nodes.Clear();
			}

			Microsoft.Web.UI.WebControls.TreeNode node=new Microsoft.Web.UI.WebControls.TreeNode();
		
			//第一级节点
			node.Text="系统角色树";
			// Three handlers compare node text with this exact string to skip the root, so the
			// strings must stay identical.
			node.NodeData="系统角色树";
			
			this.trvActorTree.Nodes.Add(node);
			
			//第二级节点
			XPGrid.Public.CActor tmpActor=new XPGrid.Public.CActor();
			ArrayList actorList=tmpActor.GetAllActors();
			foreach(object obj in actorList)
			{
				XPGrid.Public.CActor actor=(XPGrid.Public.CActor)obj;
				node=new Microsoft.Web.UI.WebControls.TreeNode();
				node.Text=actor.ActorName;
				// The id is stored as text and read back with int.Parse, so the root is the only
				// node whose NodeData is not numeric. Clicking a role also loads FuncTree.aspx for
				// that id into the frame named main.
				node.NodeData=actor.ActorId.ToString();
				node.NavigateUrl="FuncTree.aspx?ActorID="+actor.ActorId.ToString();
				node.Target="main";
				this.trvActorTree.Nodes[0].Nodes.Add(node);
			}
			if(selectedNodeIndex!=string.Empty)
			{
				// If no node exists at the saved position, the error is swallowed and the tree
				// keeps its default selection.
				try
				{
					this.trvActorTree.SelectedNodeIndex=selectedNodeIndex;
				}
				catch
				{
					;	
				}
			}
			
			
		}
		#endregion

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.trvActorTree.SelectedIndexChange += new Microsoft.Web.UI.WebControls.SelectEventHandler(this.trvActorTree_SelectedIndexChange);
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 页面控件事件
		/// <summary>
		/// 树节点选择事件处理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void trvActorTree_SelectedIndexChange(object sender, Microsoft.Web.UI.WebControls.TreeViewSelectEventArgs e)
		{
			// Selecting the root clears the inputs and returns before int.Parse, which would fail
			// on the root's non-numeric NodeData.
			Microsoft.Web.UI.WebControls.TreeNode node=this.trvActorTree.GetNodeFromIndex(e.NewNode);
			if(node.Text=="系统角色树")
			{
				this.txtActorName.Text="";
				this.txtActorDesc.Text="";
				return;
			}
			this.txtActorName.Text=node.Text;
			XPGrid.Public.CActor tmpActor=new XPGrid.Public.CActor(int.Parse(node.NodeData));
			this.txtActorDesc.Text=tmpActor.ActorDes;
			//打开相应角色的功能树
			this.Response.Write(string.Format("<script language=javascript>\r\n<!--\r\nwindow.open('FieldTree.aspx?ActorID={0}','Field');\r\n//-->\r\n</script>",node.NodeData));
		}

		/// <summary>
		/// 删除角色事件处理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnDel_Click(object sender, System.EventArgs e)
		{
			Microsoft.Web.UI.WebControls.TreeNode node=this.trvActorTree.GetNodeFromIndex(this.trvActorTree.SelectedNodeIndex);
			// The root cannot be deleted.
			if(node.Text=="系统角色树")
			{
				return;
			}
			XPGrid.Public.CActor tmpActor=new XPGrid.Public.CActor(int.Parse(node.NodeData));	
			tmpActor.DeleteActor();
			this.trvActorTree.SelectedNodeIndex="0";
			BuildTree();
		}

		/// <summary>
		/// 编辑角色信息事件处理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			Microsoft.Web.UI.WebControls.TreeNode node=this.trvActorTree.GetNodeFromIndex(this.trvActorTree.SelectedNodeIndex);
			if(node.Text=="系统角色树")
			{
				return;
			}
			XPGrid.Public.CActor tmpActor=new XPGrid.Public.CActor(int.Parse(node.NodeData));	
			tmpActor.ActorName=this.txtActorName.Text;
			tmpActor.ActorDes=this.txtActorDesc.Text;
			tmpActor.UpdateActor();
			// Rebuilding shows the new name while the saved selection position stays on the same
			// role.
			BuildTree();
		}

		/// <summary>
		/// 添加角色事件处理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			Microsoft.Web.UI.WebControls.TreeNode node=this.trvActorTree.GetNodeFromIndex(this.trvActorTree.SelectedNodeIndex);
			// Adding does not depend on the selection. The new role appears among the root's
			// children after BuildTree, and the selection keeps its previous position.
			XPGrid.Public.CActor tmpActor=new XPGrid.Public.CActor();	
			tmpActor.ActorName=this.txtActorName.Text;
			tmpActor.ActorDes=this.txtActorDesc.Text;
			tmpActor.AddActor();
			BuildTree();
		}
		#endregion

	}
}
