/*
 * Shows the functions an actor may use as a checkbox tree and saves the ticked set. Rows from
 * CFuncFrame form a hierarchy in which each row's FuncParent names its parent's FuncCode, starting
 * from the root code "00". A node is pre-checked when its code appears in the actor's permitted
 * list. Save walks the whole tree, wraps each checked node's code in a CFunAssign, and hands the
 * list to the actor to store.
 */
namespace XpGridFrame.Admin.EditRoles
{
	using System;
	using System.Collections;
	using System.Data.SqlClient;
	using System.Web.UI.WebControls;
    using XPGrid.Public;
    using System.Data;

	/// <summary>
	/// Summary description for FuncTree.
	/// </summary>
	public class FuncTree : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView trvFuncTree;
		protected System.Data.DataView dvFun;
		protected System.Web.UI.WebControls.Button btnSave;

		
		
		/// <summary>
		/// Filled by BuildTree before AddFunc runs; AddFunc uses it to decide which boxes start
		/// checked.
		/// </summary>
		protected ArrayList funcList;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack&&Request.QueryString["ActorID"]!=null)
			{
				BuildTree(Int32.Parse(Request.QueryString["ActorID"]));
			}

		}

		private void BuildTree(int actorID) 
		{
			CFuncFrame funFrame = new CFuncFrame();
			dvFun = funFrame.GetFunctions();
			
			Microsoft.Web.UI.WebControls.TreeNode root = new Microsoft.Web.UI.WebControls.TreeNode();

			root.Text = "功能权限";
			root.NodeData = "00";
			trvFuncTree.Nodes.Add(root);

            CActor actor = new CActor(actorID);
            funcList = actor.GetPermittedFunctions();
			AddFunc(root.NodeData, root);
		}

		private void AddFunc(string FuncCode,Microsoft.Web.UI.WebControls.TreeNode ANode) 
		{
			// Single quotes are doubled so a code containing an apostrophe stays a valid filter
			// literal. Each recursive call overwrites this shared filter.
			dvFun.RowFilter = "FuncParent = '" + (FuncCode == null ? FuncCode : FuncCode.Replace("'", "''")) + "'";
			if (dvFun.Count <= 0) 
			{
				return ;
			}

			string FunctionCode, FunctionName;
			Microsoft.Web.UI.WebControls.TreeNodeCollection nodes = ANode.Nodes;
		
			// Child nodes are added from the current filter first, and recursion happens in the
			// later loop, so the rows being enumerated are never refiltered during enumeration.
			foreach (DataRowView theRow in dvFun) 
			{
				FunctionCode = theRow["FuncCode"].ToString().Trim();
				FunctionName = theRow["FuncName"].ToString().Trim();
				Microsoft.Web.UI.WebControls.TreeNode node = new Microsoft.Web.UI.WebControls.TreeNode();
				// Matches the trimmed code against the permitted list; every function node gets a
				// checkbox either way.
				if (funcList.IndexOf(FunctionCode) >= 0) 
				{
					node.CheckBox = true;
					node.Checked = true;
				}
				else
				{
					node.CheckBox = true;
					node.Checked = false;
				}
				node.NodeData = FunctionCode;
				node.Text = FunctionName;

				nodes.Add(node);
			}
			// Goes depth-first: each child's own children are loaded by filtering on that child's
			// code.
			for (int i=0; i < nodes.Count; i++)
			{
				Microsoft.Web.UI.WebControls.TreeNode aNode = nodes[i];
				AddFunc(aNode.NodeData, aNode);
			}
		}



		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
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
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			ArrayList funArr	= new ArrayList();
            CActor actor = new CActor(Int32.Parse(Request.QueryString["ActorID"]));
			
			// Collects only nodes that have both a checkbox and a tick, at any depth.
			GetCheckID(actor.ActorId, funArr, trvFuncTree.Nodes);

            // The list replaces the actor's permitted functions as a whole, so anything left
            // unchecked is dropped.
            actor.PermittedFuncs = funArr;
            actor.UpdatePermittedFunctions();						//更新数据库中的信息
		}

		 
		private void GetCheckID(int actorID, ArrayList arr, Microsoft.Web.UI.WebControls.TreeNodeCollection parentNode)
		{
			foreach (Microsoft.Web.UI.WebControls.TreeNode childNode in parentNode) 
			{
				if (childNode.CheckBox && childNode.Checked) 
				{
					arr.Add(new CFunAssign(actorID, childNode.NodeData));
				}
				if (childNode.Nodes.Count > 0) 
				{
					GetCheckID(actorID, arr, childNode.Nodes);
				}
			}
		}
	}
}
