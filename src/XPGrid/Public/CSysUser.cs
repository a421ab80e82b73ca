/*
 * Handles user login and the role and function checks made during web requests. Login finds a
 * UserID by name and password. GetUserActors puts the current user's role IDs onto
 * HttpContext.User. CheckFuncRight stops the response unless one of the user's roles has the
 * function.
 */
namespace XPGrid.Public
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Security.Principal;
	using System.Web;
	using DBHandler;

	/// <summary>
	/// CSysUser 系统用户：登录校验、用户角色和功能权限。
	/// </summary>
	public class CSysUser
	{
		private int userID;

		public CSysUser(int userID)
		{
			this.userID = userID;
		}

		/// <summary>
		/// 返回用户名和密码对应的 UserID，没有这样的用户时返回 -1
		/// </summary>
		public int Login(string userName, string passWord)
		{
			DataTable dt = OleDBHandler.QueryTable("select UserID from xpGrid_Users where UserName = ? and PassWord = ?", userName, passWord);
			if(dt.Rows.Count == 0)
				return -1;
			// If several rows match, the first one is used; with no match, userID is left
			// unchanged.
			userID = Convert.ToInt32(dt.Rows[0]["UserID"]);
			return userID;
		}

		/// <summary>
		/// 读出当前登录用户（票据名即 UserID）的角色，作为 GenericPrincipal 的角色
		/// </summary>
		public static void GetUserActors()
		{
			HttpContext context = HttpContext.Current;
			ArrayList actors = new ArrayList();
			// The authenticated name must be a numeric UserID; any other name makes int.Parse
			// throw.
			foreach(DataRow row in OleDBHandler.QueryTable("select ActorID from xpGrid_UserActors where UserID = ?", int.Parse(context.User.Identity.Name)).Rows)
			{
				actors.Add(row["ActorID"].ToString());
			}
			// The roles are ActorID strings, so later checks call IsInRole("3") and not a role
			// name.
			context.User = new GenericPrincipal(context.User.Identity, (string[])actors.ToArray(typeof(string)));
		}

		/// <summary>
		/// 用户的某个角色拥有该功能时页面继续，否则输出提示并结束响应
		/// </summary>
		public static void CheckFuncRight(int userID, string funcCode)
		{
			DataTable dt = OleDBHandler.QueryTable("select count(*) from xpGrid_UserActors u inner join xpGrid_ActorFuncs f on f.ActorID = u.ActorID where u.UserID = ? and f.FuncCode = ?", userID, funcCode);
			// count(*) always returns exactly one row, so indexing row 0 is safe even when nothing
			// matches.
			if(Convert.ToInt32(dt.Rows[0][0]) == 0)
			{
				HttpContext.Current.Response.Write("您没有使用该功能的权限。");
				// Response.End stops the page, so code after this call runs only for permitted
				// users.
				HttpContext.Current.Response.End();
			}
		}
	}
}
