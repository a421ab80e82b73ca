using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

//import application user-defined namespaces
using DBHandler;
using XPGrid.DBStruct;

namespace XpGridFrame.Admin.EditDbStruct
{
	/// <summary>
	/// Summary description for BrowseTable.
	/// </summary>
	public class BrowseTable : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnRun;
		protected System.Web.UI.WebControls.DataGrid dgQuery;
		protected System.Web.UI.WebControls.TextBox txtSTMT;
		
		/// <summary>
		/// method to initialize the web form
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The query string only pre-fills the statement box on the first load. Nothing runs
			// until btnRun is clicked, and a postback keeps the user's edits.
			if(!IsPostBack && Request.QueryString["table"] != null)
			{
				txtSTMT.Text = "SELECT * FROM " + Request.QueryString["table"];
			}
		}
		
		#region "Web Form Designer generated code"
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
			this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
//------------------------------------------------------------------------------
		private void btnRun_Click(object sender, System.EventArgs e)
		{
			// An empty box runs nothing and leaves the grid as it was.
			if(txtSTMT.Text.Length > 0)
			{
				OleDBHandler Obj_Handler = new OleDBHandler();
				try
				{
					dgQuery.DataSource = Obj_Handler.ExecuteWithQuery(txtSTMT.Text);
					dgQuery.DataBind();
				}
				catch(Exception ee)
				{
					Response.Write(MsgHandlers.DisplayError(ee));
					// Response.End stops the page after the error page, so nothing else is
					// rendered. The finally block still closes the handler.
					Response.End();
				}
				finally
				{
					Obj_Handler.Close();
				}
			}
		}
	}
}
