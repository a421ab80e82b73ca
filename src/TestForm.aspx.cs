/*
 * Page hosting an XpGrid control. On each load it calls CSysUser.CheckFuncRight for function code
 * "001101", passing the logged-in user's number parsed from the forms identity name.
 */
namespace XpGridFrame
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		TestForm 的摘要说明。
	/// </summary>
	public class TestForm : System.Web.UI.Page
	{
		protected XPGrid.XpGrid XPGrid1;
	
	
		/// <summary>
		/// int.Parse throws FormatException when the identity name is empty or not numeric.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			XPGrid.Public.CSysUser.CheckFuncRight(int.Parse(this.Page.User.Identity.Name ),"001101");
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
