/*
 * Lists table types in a DataList and, after a command on an item, expands that item to show the
 * tables of its type. The command handler stores the clicked index in SelectedIndex and rebinds,
 * and ItemDataBound fills the inner list only for the item whose index equals it.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace XpGridFrame.Admin.EditDbStruct
{
	/// <summary>
	/// Tables 的摘要说明。
	/// </summary>
	public class Tables : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList dlTables;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if(!Page.IsPostBack)
			{
				// Binding happens only on first load; later postbacks keep the list from view
				// state until a command rebinds it.
				XPGrid.DBStruct.CDBTableType CurTableType = new XPGrid.DBStruct.CDBTableType(-1);
				dlTables.DataSource = CurTableType.GetTableTypes();
				dlTables.DataBind();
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
			this.dlTables.ItemCommand += new System.Web.UI.WebControls.DataListCommandEventHandler(this.dlTables_ItemCommand);
			this.dlTables.ItemDataBound += new System.Web.UI.WebControls.DataListItemEventHandler(this.dlTables_ItemDataBound);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void dlTables_ItemCommand(object source, System.Web.UI.WebControls.DataListCommandEventArgs e)
		{
			// Any command selects its item. SelectedIndex has to be set before DataBind because
			// ItemDataBound reads it.
			dlTables.SelectedIndex = e.Item.ItemIndex;
			XPGrid.DBStruct.CDBTableType CurTableType = new XPGrid.DBStruct.CDBTableType();
			dlTables.DataSource = CurTableType.GetTableTypes();
			dlTables.DataBind();
			return;
		}

		private void dlTables_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(dlTables.SelectedIndex>=0 && e.Item.ItemIndex==dlTables.SelectedIndex)
			{
				DataList dlInner = (DataList)e.Item.FindControl("dl");
				XPGrid.DBStruct.CDBTable CurTable = new XPGrid.DBStruct.CDBTable();
				
				// The bound item's CDBTableType supplies the type id used to fetch the tables
				// shown in the inner list.
				dlInner.DataSource=CurTable.GetTablesByTypeID(((XPGrid.DBStruct.CDBTableType)e.Item.DataItem).TableTypeID);
				dlInner.DataBind();
				e.Item.Controls.Add(dlInner);
			}
		}
	}
}
