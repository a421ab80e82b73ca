using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace XpGridFrame.Admin.EditDbStruct
{
	/// <summary>
	/// Summary description for InsertTableData.
	/// </summary>
	public class InsertTableData : System.Web.UI.Page
	{
		protected XPGrid.XpGrid XPGrid1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Query string keys are matched case-insensitively, so "table" works the same as
			// "Table".
			string tableName=Request.QueryString["Table"];
			// Only names made of word characters and dots pass, e.g. "dbo.Orders". A missing or
			// other value leaves the grid without a command.
			if(tableName == null || !Regex.IsMatch(tableName, @"^[\w\.]+$"))
				return;

			XPGrid1.CommandText="select * from " + tableName;
			XPGrid1.SelectKind=XPGrid.CSelectKind.Custom;
			XPGrid1.AllowEdit=true;
			XPGrid1.AllowDelete=true;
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
#endregion
	}
}
