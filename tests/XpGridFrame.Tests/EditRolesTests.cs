/*
 * Drives the title bar and the role pages under Admin/EditRoles as admin. AddRole creates a role
 * and reads its ActorID from the role's FuncTree link. Icons flattens the field-rights tree into
 * "icon:text" pairs so one string comparison checks every node's right. The tests rely on data
 * already present: the roles 系统管理员 and 普通用户, ActorID 2 and the 职员 table.
 */
namespace XpGridFrame.Tests
{
	using System;
	using System.Text.RegularExpressions;
	using Xunit;

	/// <summary>
	/// The title bar and the role editor: roles, their functions and their field rights.
	/// </summary>
	public class EditRolesTests
	{
		private const string Prefix = "Admin/EditRoles/";

		/// <summary>Adds a role through ActorsTree and returns its ActorID.</summary>
		private static string AddRole(Browser browser, string name)
		{
			browser.Get(Prefix + "ActorsTree.aspx");
			browser.Fields["txtActorName"] = name;
			browser.Fields["txtActorDesc"] = "说明" + name;
			string html = browser.Click("btnAdd");
			// If the new role's link is missing, the empty group value "" is returned, which the
			// first test asserts against.
			return Regex.Match(html, "FuncTree.aspx\\?ActorID=(\\d+)\" target=\"main\"[^>]*>" + name + "<").Groups[1].Value;
		}

		/// <summary>The field tree's nodes as "icon:text", in order.</summary>
		private static string Icons(string html)
		{
			string icons = "";
			// Each tree node is a div indented by margin-left, with an optional icon and possibly
			// bold text. The root has no icon, so it comes out as ":数据表树 ".
			foreach(Match m in Regex.Matches(html, "<div style=\"margin-left:\\d+px\">(?:<img src=\"[^\"]*?(\\w+)\\.gif\"> )?<a[^>]*>(?:<b>)?([^<]*)"))
				icons += m.Groups[1].Value + ":" + m.Groups[2].Value + " ";
			return icons;
		}

		[Fact]
		public void ActorsTreeListsChoosesAddsRenamesAndDeletesRoles()
		{
			Browser browser = Browser.SignedIn("admin", "admin");
			string id = AddRole(browser, "编辑员");
			Assert.NotEqual("", id);
			Assert.Contains(">系统管理员</a>", browser.Html);
			// The tree index is read from the HTML-encoded __doPostBack argument of the role's
			// link.
			string index = Regex.Match(browser.Html, "__doPostBack\\(&#39;trvActorTree&#39;,&#39;([\\d.]+)&#39;\\)\">编辑员<").Groups[1].Value;

			string html = browser.PostBack("trvActorTree", index);
			Assert.Contains("window.open('FieldTree.aspx?ActorID=" + id + "','Field');", html);
			Assert.Equal("编辑员", browser.Fields["txtActorName"]);
			Assert.Equal("说明编辑员", browser.Fields["txtActorDesc"]);
			browser.Fields["txtActorName"] = "审核员";
			Assert.Contains(">审核员<", browser.Click("btnEdit"));

			AddRole(browser, "后继员");
			browser.PostBack("trvActorTree", index);
			// Deleting the role selected by that index removes it for good, and the boxes then
			// show 后继员. Clicking Edit re-saves 后继员 under its own name.
			html = browser.Click("btnDel");
			Assert.DoesNotContain(">审核员<", html);
			Assert.Contains(">普通用户</a>", html);
			Assert.Contains(">后继员<", browser.Click("btnEdit"));
			Assert.DoesNotContain(">审核员<", browser.Get(Prefix + "ActorsTree.aspx"));
		}

		[Fact]
		public void FuncTreeSavesExactlyTheCheckedFunctions()
		{
			Browser browser = Browser.SignedIn("admin", "admin");
			string id = AddRole(browser, "功能员");
			browser.Get(Prefix + "FuncTree.aspx?ActorID=2");
			Assert.Null(browser.Fields["trvFuncTree$0.0.0"]);
			// Boxes are named by tree position, so the same name stands for the same function in
			// every role. Role 2 has 0.0.1 and not 0.0.0.
			Assert.Equal("on", browser.Fields["trvFuncTree$0.0.1"]);

			browser.Get(Prefix + "FuncTree.aspx?ActorID=" + id);
			Assert.Null(browser.Fields["trvFuncTree$0.0.1"]);
			browser.Fields["trvFuncTree$0.0"] = "on";
			browser.Fields["trvFuncTree$0.0.1"] = "on";
			browser.Fields["trvFuncTree$0.1.2"] = "on";
			browser.Click("btnSave");
			browser.Get(Prefix + "FuncTree.aspx?ActorID=" + id);
			Assert.Equal("on", browser.Fields["trvFuncTree$0.0.1"]);
			Assert.Equal("on", browser.Fields["trvFuncTree$0.1.2"]);
			Assert.Null(browser.Fields["trvFuncTree$0.0.0"]);
			browser.Fields.Remove("trvFuncTree$0.1.2");
			browser.Click("btnSave");
			// Saving stores exactly the boxes that are posted. The parent 0.0 and child 0.0.1 give
			// codes 0011 and 001102, while 0.1.2, removed before the second save, is gone.
			Assert.Contains("<td>0011,001102</td>", EditDbStructTests.Browse(browser, "select group_concat(FuncCode order by FuncCode) from xpGrid_ActorFuncs where ActorID = " + id));
		}

		[Fact]
		public void FieldTreeGrantsAndRevokesRights()
		{
			Browser browser = Browser.SignedIn("admin", "admin");
			string id = AddRole(browser, "字段员");
			string page = Prefix + "FieldTree.aspx?ActorID=" + id;
			browser.Get(page);
			// In trvField the index is 0 for the root, 0.0 for the table type, 0.0.0 for the table
			// 职员 and 0.0.0.x for its columns. StartsWith allows other tables to follow.
			Assert.StartsWith(":数据表树 Large_Icons_TableProps:基础表 NoRight:职员 NoRight:编号 NoRight:姓名 NoRight:部门 NoRight:工资", Icons(browser.Html));

			browser.PostBack("trvField", "0.0");
			// Granting edit right on the type marks the table and all its columns HaveRight. Later
			// grants and revokes on single columns change only those columns.
			Assert.Contains("alert(\"授权成功\")", browser.PostBack("lnkEditRight", ""));
			browser.PostBack("trvField", "0.0.0.1");
			browser.PostBack("lnkViewRight", "");
			browser.PostBack("trvField", "0.0.0.0");
			browser.PostBack("lnkRevoke", "");
			Assert.StartsWith(":数据表树 Large_Icons_TableProps:基础表 HaveRight:职员 NoRight:编号 ViewRight:姓名 HaveRight:部门 HaveRight:工资", Icons(browser.Html));
			// Reloading must give the same icons, so the rights are stored and not only shown.
			Assert.StartsWith(":数据表树 Large_Icons_TableProps:基础表 HaveRight:职员 NoRight:编号 ViewRight:姓名 HaveRight:部门 HaveRight:工资", Icons(browser.Get(page)));

			browser.PostBack("trvField", "0.0.0");
			browser.PostBack("lnkRevoke", "");
			browser.PostBack("trvField", "0.0.0.2");
			browser.PostBack("lnkViewRight", "");
			// After revoking the table, a view right on one column 部门 alone makes the table show
			// ViewRight.
			Assert.StartsWith(":数据表树 Large_Icons_TableProps:基础表 ViewRight:职员 NoRight:编号 NoRight:姓名 ViewRight:部门 NoRight:工资", Icons(browser.Get(page)));
		}

		[Fact]
		public void TitleBarShowsTheTitleAndSignsOut()
		{
			Browser browser = Browser.SignedIn("admin", "admin");
			string html = browser.Get("TitleBar.aspx");
			Assert.Contains("XpGrid 数据管理系统", html);
			Assert.Contains("<A href=\"LogOut.aspx\" target=\"_top\">", html);
			browser.Get("LogOut.aspx");
			browser.Get("TitleBar.aspx");
			// Once signed out, the title bar redirects to the login page, and Url records where
			// the redirects ended.
			Assert.EndsWith("/login.aspx", browser.Url.AbsolutePath);
		}
	}
}
