/*
 * Login page. When the image button is clicked, the trimmed user name and password go to
 * CSysUser.Login. A result of zero or more is treated as the user's number and becomes the forms
 * identity name, which TestForm and TestGrid later parse with int.Parse.
 */
namespace XpGridFrame
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.Security;

	/// <summary>
	///		Login 的摘要说明。
	/// </summary>
	public class Login : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox edtUserName;
		protected System.Web.UI.WebControls.TextBox edtPassWord;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.ImageButton ImageButton1;
	
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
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
			this.ImageButton1.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton1_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
#region 事件处理函数
		/// <summary>
		/// A negative result leaves the user on this page with no cookie and no message.
		/// </summary>
		private void ImageButton1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			XPGrid.Public.CSysUser  oCSysUser= new XPGrid.Public.CSysUser(0);
			int result=oCSysUser.Login(edtUserName.Text.Trim(),edtPassWord.Text.Trim());

			if(result>-1)
			{
				// Non-persistent cookie. The identity name is the numeric result as text.
				FormsAuthentication.SetAuthCookie(result.ToString(),false);    
				FormsAuthentication.RedirectFromLoginPage(result.ToString(),false); 
			}
		}

#endregion
	}
}
