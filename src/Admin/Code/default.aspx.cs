using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

//for demo
using XPGrid.DBStruct;
using XPGrid;
using Microsoft.Web.UI.WebControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace XpGridFrame.Admin.Code {
	/// <summary>
	/// Summary description for _default.
	/// </summary>
	public class _default : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView trvBMList;
		protected XPGrid.XpGrid XPGrid2;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if(!IsPostBack)
			{
				// The tree is filled only on the first request. Postbacks keep whatever nodes the
				// tree already holds, so a selection is not wiped by a rebuild.
				BuildTree();
			}
		}
		public void BuildTree()
		{
			//Clear trees
			trvBMList.Nodes.Clear();

			TreeNode tnRoot=new TreeNode();
			tnRoot.Text="编码表";
			// The selection handler checks for the ID "Root" to skip this node.
			tnRoot.ID="Root";
			trvBMList.Nodes.Add(tnRoot);

			CDBTableType cTblType=new CDBTableType(2);//编码

			ArrayList tables=cTblType.GetTablesByTypeID();
				
			foreach(Object tbl in tables)
			{
				CDBTable cTbl=(CDBTable)tbl;

				TreeNode tnTable=new TreeNode();
				tnTable.Text=cTbl.TableLabel;
				// NodeData holds the table name, and the selection handler puts it into the grid
				// query. Text is only the label that is shown.
				tnTable.NodeData=cTbl.TableName;
				tnTable.ID="Table";

				// Tables hang under Nodes[0], so the root must be added before this loop.
				trvBMList.Nodes[0].Nodes.Add(tnTable);
			}			
		}
#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.trvBMList.SelectedIndexChange += new Microsoft.Web.UI.WebControls.SelectEventHandler(this.trvBMList_SelectedIndexChange);
			this.Load += new System.EventHandler(this.Page_Load);
		}
#endregion

		private void trvBMList_SelectedIndexChange(object sender, Microsoft.Web.UI.WebControls.TreeViewSelectEventArgs e)
		{
			TreeNode selectNode= trvBMList.GetNodeFromIndex(e.NewNode);
			// The root has no table behind it, so selecting it leaves the grid as it was.
			if(selectNode.ID=="Root")
				return;

			XPGrid2.CommandText="select * from " + selectNode.NodeData;
			XPGrid2.DataBind();
		}
	}
}
