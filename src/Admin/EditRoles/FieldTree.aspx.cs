/*
 * Shows and edits one actor's field-level rights as a three-level tree: table types under a single
 * root, tables under each type, and visible fields under each table. The tree is built only on the
 * first request; postback handlers then read the selected node from the tree. Each node's ID names
 * its level ("TableType", "Table" or "Field"), and NodeData holds the key for that level: the type
 * id, the table name or the column id. Icons serve as the displayed rights state: edit (2) uses
 * HaveRight, view (1) uses ViewRight, and anything else uses NoRight. SetParentImage reads the
 * children's icons back to work out the parent's icon.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DBHandler;
using XPGrid.DBStruct;
using XPGrid.Public;

namespace XpGridFrame.Admin.EditRoles
{
	/// <summary>
	/// FieldTree 的摘要说明。
	/// </summary>
	public class FieldTree : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.LinkButton lnkEditRight;
		protected System.Web.UI.WebControls.LinkButton lnkViewRight;
		protected Microsoft.Web.UI.WebControls.TreeView trvField;
		protected System.Web.UI.WebControls.LinkButton lnkRevoke;
 
		private void Page_Load(object sender, System.EventArgs e)
		{
			// On postback nothing is rebuilt, so the grant and revoke handlers work on the nodes
			// the tree already holds.
			if (!IsPostBack&&Request.QueryString["ActorID"]!=null)
			{
				// Int32.Parse throws on a non-numeric ActorID.
				BuildTree(Int32.Parse(Request.QueryString["ActorID"]));
			}
		}

		public void BuildTree(int actorID)
		{
			Microsoft.Web.UI.WebControls.TreeNode node;

			// Clearing first leaves exactly one root, so later code can rely on it being Nodes[0].
			trvField.Nodes.Clear();
			node = new Microsoft.Web.UI.WebControls.TreeNode();
			node.Text = "数据表树";
			node.ID = "Root";
			trvField.Nodes.Add(node);

            
			CDBTableType dbtTableType = new CDBTableType(2);
			ArrayList tabletypeList = dbtTableType.GetTableTypes();

			foreach (CDBTableType dbTT in tabletypeList)
			{
				node = new Microsoft.Web.UI.WebControls.TreeNode();
				node.Text = dbTT.TableTypeDes;
				// Stored as a string and parsed back in the second pass to load that type's
				// tables.
				node.NodeData = dbTT.TableTypeID.ToString();
				// This ID is a level marker shared by many nodes, not a unique key; SetRight,
				// lnkRevoke_Click and SetPermission branch on it.
				node.ID = "TableType";
				node.ImageUrl = "../EditDbStruct/images/Large_Icons_TableProps.gif";

				trvField.Nodes[0].Nodes.Add(node);
			}
			
            // Second pass: each type node added above gets its tables, and type nodes with empty
            // NodeData are skipped.
            for (int i=0; i<trvField.Nodes[0].Nodes.Count; i++)
			{
				if (trvField.Nodes[0].Nodes[i].NodeData != String.Empty)
				{
					dbtTableType = new CDBTableType(Int32.Parse(trvField.Nodes[0].Nodes[i].NodeData));
					ArrayList tableList = dbtTableType.GetTablesByTypeID();

					foreach (CDBTable dbTable in tableList)
					{
						node = new Microsoft.Web.UI.WebControls.TreeNode();
						node.Text = dbTable.TableLabel;
						node.NodeData = dbTable.TableName;
						node.ID = "Table";
						// Every table starts with no rights; BuildField later sets its icon from
						// its fields.
						node.ImageUrl = "../../Images/NoRight.gif";

						trvField.Nodes[0].Nodes[i].Nodes.Add(node);
					}	
				}
			}

			// Runs last because it walks the table nodes added above.
			BuildField();
		}

		public void BuildField()
		{
			Microsoft.Web.UI.WebControls.TreeNode child = null;
    
			// For each table node it asks TDataDictionary for the columns matching "ColVisible >
			// 0", together with the rights of the ActorID read again from the query string.
			foreach (Microsoft.Web.UI.WebControls.TreeNode typeNode in trvField.Nodes[0].Nodes)
			{
				for (int j=0; j<typeNode.Nodes.Count; j++)
				{
					string tableName = typeNode.Nodes[j].NodeData;
					ArrayList fieldList = new TDataDictionary().GetColumnsInfoForActor(tableName,"ColVisible > 0", Int32.Parse(Request.QueryString["ActorID"]));
					for (int i=0; i<fieldList.Count; i++)
					{
						child = new Microsoft.Web.UI.WebControls.TreeNode();
						CDBField field = (CDBField)fieldList[i];
						child.Text = field.DisplayLabel; 
						child.NodeData  =  field.ColumnID.ToString();
						child.ID = "Field";
						// Maps ColRight to an icon: 1 gives view, 2 gives edit, and 0 or any other
						// value gives no rights.
						if (field.ColRight == 1)
						{
							child.ImageUrl = "../../Images/ViewRight.gif";
						}
						else if (field.ColRight == 2)
						{
							child.ImageUrl = "../../Images/HaveRight.gif";
						}
						else if (field.ColRight == 0)
						{
							child.ImageUrl = "../../Images/NoRight.gif";
						}
						else
						{
							child.ImageUrl = "../../Images/NoRight.gif";
						}

						typeNode.Nodes[j].Nodes.Add(child);
					}
					// SetParentImage with 0 uses child only to reach its parent table node, then
					// sets that table's icon from all of its children's icons.
					if (child!=null)
						SetParentImage(child,0);
				}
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
			this.lnkEditRight.Click += new System.EventHandler(this.lnkEditRight_Click);
			this.lnkViewRight.Click += new System.EventHandler(this.lnkViewRight_Click);
			this.lnkRevoke.Click += new System.EventHandler(this.lnkRevoke_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 辅助设置方法

		/// <summary>
		/// 设置节点对应的图标
		/// </summary>
		/// <param name="ANode">节点</param>
		/// <param name="Permission">权限</param>
		private void SetPermission(Microsoft.Web.UI.WebControls.TreeNode ANode, int Permission)
		{
			string image;
			// Picks the icon for the right: 2 gives edit, 1 gives view, and any other value,
			// including the 0 used for revoke, gives no rights.
			if (Permission == 2)
			{
				image = "../../Images/HaveRight.gif";
			}
			else if (Permission == 1)
			{
				image = "../../Images/ViewRight.gif";
			}
			else
			{
				image = "../../Images/NoRight.gif";
			}

			// Type nodes keep their table-type icon, but the recursion below still recolours the
			// tables and fields under them.
			if (ANode.ID != "TableType")
			{
				ANode.ImageUrl = image;
			}

			// Applies the same icon to every descendant, so granting view on a table marks the
			// table and each of its fields ViewRight.
			for(int i=0;i<ANode.Nodes.Count; i++)
			{
				Microsoft.Web.UI.WebControls.TreeNode child = ANode.Nodes[i];
				SetPermission(child, Permission);
			}
		}
		/// <summary>
		/// 如果有一个子节点具有编辑权限,则指定给父节点编辑权限
		/// </summary>
		/// <param name="ANode">节点</param>
		private void SetParentImage(Microsoft.Web.UI.WebControls.TreeNode ANode, int Permission)
		{
			bool haveview = false;
			Microsoft.Web.UI.WebControls.TreeNode parent =
				(Microsoft.Web.UI.WebControls.TreeNode)(ANode.Parent);
			// With 2 the parent becomes edit at once without looking at the siblings.
			if (Permission == 2)
			{
				parent.ImageUrl = "../../Images/HaveRight.gif";
				return;
			}
			// Otherwise any edit child wins, then any view child. For example, children with no
			// rights, view and no rights give a view parent. Only one level is updated, so type
			// icons never change here.
			for (int i=0; i<parent.Nodes.Count; i++)
			{
				if (parent.Nodes[i].ImageUrl == "../../Images/HaveRight.gif")
				{
					parent.ImageUrl = "../../Images/HaveRight.gif";
					return;
				}
				else if (parent.Nodes[i].ImageUrl == "../../Images/ViewRight.gif")
				{
					haveview = true;
				}
			}
			if (haveview)
			{
				parent.ImageUrl = "../../Images/ViewRight.gif";
			}
			else
			{
				parent.ImageUrl = "../../Images/NoRight.gif";
			}
		}
		#endregion

		private void lnkEditRight_Click(object sender, System.EventArgs e)
		{
			SetRight(2);
		}

		private void lnkViewRight_Click(object sender, System.EventArgs e)
		{
			SetRight(1);
		}

		private void SetRight(int right)
		{
            // An ActorID of zero or less makes the handler return silently.
            if (Int32.Parse(Request.QueryString["ActorID"]) <= 0)
                return;
            CActor actor = new CActor(Int32.Parse(Request.QueryString["ActorID"]));
			// Finds the node the user selected in the tree, which decides the level at which
			// rights are granted.
			string index = trvField.SelectedNodeIndex;
			Microsoft.Web.UI.WebControls.TreeNode SelectedNode = trvField.GetNodeFromIndex(index);

			//如果授权类型是表类型的话
			if (SelectedNode.ID == "TableType")
			{
			    if (actor.AddFieldPermissionByTableType(Int32.Parse(SelectedNode.NodeData),right))
			    {
				    // The result is written as an inline script alert into the response, and icons
				    // change only when the grant succeeds.
				    Response.Write("<script language=\"javascript\" >alert(\"授权成功\")</script>");
				    SetPermission(SelectedNode, right);
			    }
			    else
			    {
				    Response.Write("<script language=\"javascript\" >alert(\"授权失败\")</script>");
			    }
			}
			else if (SelectedNode.ID=="Table")
			{
				if (actor.AddFieldPermission(SelectedNode.NodeData,right))
				{
					Response.Write("<script language=\"javascript\" >alert(\"授权成功\")</script>");
					SetPermission(SelectedNode, right);
				}
				else
				{
					Response.Write("<script language=\"javascript\" >alert(\"授权失败\")</script>");

				}
			}
			else if (SelectedNode.ID=="Field")
			{
				int fieldID = Convert.ToInt32(SelectedNode.NodeData);
				if (actor.AddFieldPermission(fieldID,right))
				{
					Response.Write("<script language=\"javascript\" >alert(\"授权成功\")</script>");
					SetPermission(SelectedNode, right);
					// After a field change the table icon is recomputed; with right 2 it becomes
					// edit directly.
					SetParentImage(SelectedNode,right);
				}
				else
				{
					Response.Write("<script language=\"javascript\" >alert(\"授权失败\")</script>");
				}
			}
		}

		private void lnkRevoke_Click(object sender, System.EventArgs e)
		{
            if (Int32.Parse(Request.QueryString["ActorID"]) <= 0)
                return;
            CActor actor = new CActor(Int32.Parse(Request.QueryString["ActorID"]));
			string index = trvField.SelectedNodeIndex;
			Microsoft.Web.UI.WebControls.TreeNode SelectedNode = trvField.GetNodeFromIndex(index);

			//如果授权类型是表类型的话
			if (SelectedNode.ID == "TableType")
			{
				if (actor.DeleteFieldPermissionByTableType(Int32.Parse(SelectedNode.NodeData)))
				{
					Response.Write("<script language=\"javascript\" >alert(\"回收成功\")</script>");
					// Revoke repaints the type's tables and fields with the no-rights icon.
					SetPermission(SelectedNode, 0);
				}
				else
				{
					Response.Write("<script language=\"javascript\" >alert(\"回收失败\")</script>");
				}
			}
			else if(SelectedNode.ID=="Table")
			{
				// Table-level revoke calls DeleteTablePermission with 1 rather than a
				// field-specific method.
				if (actor.DeleteTablePermission(SelectedNode.NodeData,1))
				{
					Response.Write("<script language=\"javascript\" >alert(\"回收成功\")</script>");
					SetPermission(SelectedNode, 0);
				}
				else
				{
					Response.Write("<script language=\"javascript\" >alert(\"回收失败\")</script>");
				}
			}
			else if (SelectedNode.ID=="Field")
			{
				int fieldID = Convert.ToInt32(SelectedNode.NodeData);
				if (actor.DeleteFieldPermission(fieldID))
				{
					Response.Write("<script language=\"javascript\" >alert(\"回收成功\")</script>");
					SetPermission(SelectedNode, 0);
					// With 0, the table icon is recomputed from the remaining field icons.
					SetParentImage(SelectedNode,0);
				}
				else
				{
					Response.Write("<script language=\"javascript\" >alert(\"回收失败\")</script>");
				}
			}
		}
	}
}
