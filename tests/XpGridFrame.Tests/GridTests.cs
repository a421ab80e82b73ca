/*
 * Checks the pages that show data, for the admin and guest users, against rows already in JC_Staff
 * and the code tables. Text turns a page into plain space-separated words with grid inputs shown
 * as [value], so a whole row can be matched as one string.
 */
namespace XpGridFrame.Tests
{
	using System;
	using System.Text.RegularExpressions;
	using Xunit;

	/// <summary>
	/// The data grid and the pages that show data: the test pages, the table editor's data page
	/// and the code tables.
	/// </summary>
	public class GridTests
	{
		private static string Text(string html)
		{
			// Grid inputs named like XPGrid1$e$2 (edit row) or XPGrid1$n$1 (new row) become their
			// value in brackets, so value="赵六" becomes [赵六]. An input is only replaced when its
			// value attribute comes after its name.
			string text = Regex.Replace(html, "<input[^>]*name=\"\\w+\\$[en]\\$\\d+\"[^>]*value=\"([^\"]*)\"[^>]*>", "[$1]");
			// Tags and &nbsp; become spaces and runs of whitespace collapse, so a row reads " 1 张三
			// 01 5000.00 ".
			return Regex.Replace(Regex.Replace(text, "<[^>]*>|&nbsp;", " "), "\\s+", " ");
		}

		[Fact]
		public void TestPagesShowTheRowsUnderDictionaryHeadingsToPermittedUsers()
		{
			Browser browser = Browser.SignedIn("admin", "admin");
			foreach(string page in new string[] { "TestGrid.aspx", "TestForm.aspx" })
			{
				string text = Text(browser.Get(page));
				Assert.Contains(" 编号 姓名 部门 工资 ", text);
				Assert.Contains(" 1 张三 01 5000.00 ", text);
				Assert.DoesNotContain("备注", text);
				Assert.DoesNotContain("内部备注", text);
			}
			Browser guest = Browser.SignedIn("guest", "guest");
			Assert.Contains("李四", guest.Get("TestGrid.aspx"));
			// The guest sees the grid but TestForm returns only the no-permission message as the
			// whole page.
			Assert.Equal("您没有使用该功能的权限。", guest.Get("TestForm.aspx"));
		}

		[Fact]
		public void WebFormsOpenAndTheButtonWritesTest()
		{
			Browser browser = Browser.SignedIn("admin", "admin");
			Assert.Contains("<th>编码</th><th>名称</th>", browser.Get("WebForm1.aspx"));
			// Button1 writes "Test" in front of the page's own markup.
			Assert.StartsWith("Test<!DOCTYPE", browser.Click("Button1"));
			Assert.Contains("<form method=\"post\" action=\"WebForm2.aspx\"", browser.Get("WebForm2.aspx"));
		}

		[Fact]
		public void InsertTableDataAddsEditsAndDeletesRows()
		{
			Browser browser = Browser.SignedIn("admin", "admin");
			browser.Get("Admin/EditDbStruct/InsertTableData.aspx?Table=JC_Staff");
			browser.Fields["XPGrid1$n$1"] = "赵六";
			browser.Fields["XPGrid1$n$3"] = "123.45";
			// New-row fields are indexed by column position: 1 is the name and 3 the salary. The
			// department, column 2, is left out and is stored as null.
			Assert.Matches(" \\d+ 赵六 123.45 编辑 删除 ", Text(browser.PostBack("XPGrid1", "insert")));
			Assert.Contains("<td>赵六</td><td>1</td>", EditDbStructTests.Browse(browser, "select StaffName, DeptCode is null from JC_Staff where StaffName = '赵六'"));

			browser.Get("Admin/EditDbStruct/InsertTableData.aspx?Table=JC_Staff");
			// The postback argument is the command and the row index, with 3 being the row where
			// the new staff member appears.
			Assert.Matches(" \\d+ \\[赵六\\] \\[\\] \\[123.45\\] 更新 取消 ", Text(browser.PostBack("XPGrid1", "edit:3")));
			browser.Fields["XPGrid1$e$2"] = "02";
			browser.Fields["XPGrid1$e$3"] = "";
			browser.PostBack("XPGrid1", "update:3");
			Assert.Contains("<td>赵六</td><td>02</td><td>&nbsp;</td>", EditDbStructTests.Browse(browser, "select * from JC_Staff"));

			browser.Get("Admin/EditDbStruct/InsertTableData.aspx?Table=JC_Staff");
			browser.PostBack("XPGrid1", "edit:3");
			browser.Fields["XPGrid1$e$1"] = "";
			string html = browser.PostBack("XPGrid1", "update:3");
			// A failed update shows MariaDB's message in a red div above the grid, HTML-encoded.
			Assert.Contains("<div style=\"color:red\">Column &#39;StaffName&#39; cannot be null</div><table", html);
			browser.PostBack("XPGrid1", "delete:3");
			Assert.DoesNotContain("赵六", browser.Html);
			Assert.DoesNotContain("赵六", EditDbStructTests.Browse(browser, "select * from JC_Staff"));

			html = browser.Get("Admin/EditDbStruct/InsertTableData.aspx?Table=JC_Staff;drop");
			// A table name carrying extra SQL gives an empty grid.
			Assert.Contains("<div id=\"XPGrid1\"></div>", html);
		}

		[Fact]
		public void CodeTablesShowTheChosenTablesRows()
		{
			Browser browser = Browser.SignedIn("admin", "admin");
			string html = browser.Get("Admin/Code/default.aspx");
			Assert.Contains("<b>编码表</b>", html);
			string index = Regex.Match(html, "__doPostBack\\(&#39;trvBMList&#39;,&#39;([\\d.]+)&#39;\\)\">部门代码<").Groups[1].Value;
			Assert.DoesNotContain("财务部", html);
			html = browser.PostBack("trvBMList", index);
			Assert.Contains("<th>编码</th><th>名称</th>", html);
			Assert.Contains("<td>01</td><td>财务部</td>", html);
			// Posting back the root index 0 keeps showing the table chosen before.
			html = browser.PostBack("trvBMList", "0");
			Assert.Contains("<td>01</td><td>财务部</td>", html);
		}
	}
}
