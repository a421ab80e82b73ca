/*
 * Drives the table-structure editor under Admin/EditDbStruct as the admin user. Results are
 * checked against the database by running SQL through the BrowseTable page (Browse), which
 * EditRolesTests and GridTests also use. The tests rely on data already present in the database,
 * such as the BM_Dept and JC_Staff tables, the table types and the staff rows. Each structural
 * test first makes its own table with CreateTable and then works on the properties page of that
 * table.
 */
namespace XpGridFrame.Tests
{
	using System;
	using System.Text.RegularExpressions;
	using Xunit;

	/// <summary>
	/// The table-structure editor: the table list, new tables, a table's properties, the edit
	/// formats and browsing.
	/// </summary>
	public class EditDbStructTests
	{
		private const string Prefix = "Admin/EditDbStruct/";

		/// <summary>Runs a statement on BrowseTable and returns the page.</summary>
		internal static string Browse(Browser browser, string statement)
		{
			// The page is loaded fresh so the post carries its state. The returned page holds
			// either the result grid or the database error text.
			browser.Get(Prefix + "BrowseTable.aspx");
			browser.Fields["txtSTMT"] = statement;
			return browser.Click("btnRun");
		}

		/// <summary>Creates a business table with the template's ID key and a Name column.</summary>
		internal static void CreateTable(Browser browser, string tableName)
		{
			// Row ctl01 holds the template's key column, so ctl02 is the first column the test
			// defines. The assertion checks that the save led on to the new table's properties
			// page.
			browser.Get(Prefix + "NewTable.aspx?TableTypeID=1");
			browser.Fields["txtTableName"] = tableName;
			browser.Fields["txtTableLabel"] = "标签" + tableName;
			browser.Fields["dlFields$ctl02$txtColName"] = "Name";
			browser.Fields["dlFields$ctl02$txtDisplayOrder"] = "2";
			browser.Fields["dlFields$ctl02$cboType"] = "varchar";
			Assert.Contains("TableProperties.aspx?Table=" + tableName, browser.Click("btnSave"));
		}

		/// <summary>
		/// Before a type is chosen, no tables are listed. Posting back the first type's link (row
		/// ctl02) lists only that type's tables, each with its properties, browse and insert links.
		/// </summary>
		[Fact]
		public void TablesListsTheTypesAndTheChosenTypesTables()
		{
			Browser browser = Browser.SignedIn("admin", "admin");
			string html = browser.Get(Prefix + "Tables.aspx");
			Assert.Contains("基础表", html);
			Assert.Contains("NewTable.aspx?TableTypeID=2", html);
			Assert.DoesNotContain("BM_Dept", html);
			html = browser.PostBack("dlTables$ctl02$lbtnType", "");
			Assert.Contains("TableProperties.aspx?Table=BM_Dept&TableLabel=", html);
			Assert.Contains("BrowseTable.aspx?table=BM_Dept", html);
			Assert.Contains("InsertTableData.aspx?Table=BM_Dept", html);
			Assert.DoesNotContain("JC_Staff", html);
		}

		[Fact]
		public void NewTableStartsFromTheTypeAndCreatesTheTable()
		{
			Browser browser = Browser.SignedIn("admin", "admin");
			browser.Get(Prefix + "NewTable.aspx?TableTypeID=2");
			// Type 2 fills in the name prefix BM_ and a key column BM of type varchar(20).
			Assert.Equal("BM_", browser.Fields["txtTableName"]);
			Assert.Equal("BM", browser.Fields["dlFields$ctl01$txtColName"]);
			Assert.Equal("varchar", browser.Fields["dlFields$ctl01$cboType"]);
			Assert.Equal("20", browser.Fields["dlFields$ctl01$txtLength"]);
			browser.Fields["dlFields$ctl03$cboType"] = "decimal";
			// Changing the type needs a postback for the row to re-render. Afterwards the decimal
			// row has a precision box, defaulting to 18, and no length box, so txtLength is absent
			// from Fields.
			browser.PostBack("dlFields$ctl03$cboType", "");
			Assert.Equal("18", browser.Fields["dlFields$ctl03$txtPrecision"]);
			Assert.Null(browser.Fields["dlFields$ctl03$txtLength"]);
			browser.PostBack("dlFields$ctl02$lbtnEditFormat", "");
			browser.Fields["ucEditFormat1$rblEditFormatType"] = "3";
			browser.Click("ucEditFormat1$btnConfirmEditFormat");
			// Edit format type 3 is written into the row's title as CODE(table|), here with
			// BM_Dept.
			Assert.Contains("title=\"CODE(BM_Dept|)\"", browser.Html);
			browser.Fields["txtTableName"] = "BM_Price";
			browser.Fields["dlFields$ctl02$txtLength"] = "";
			// An empty length fails on save with the number-parse error text in the page. The test
			// then fills in the missing values and saves again.
			Assert.Contains("Input string was not in a correct format", browser.Click("btnSave"));
			browser.Fields["dlFields$ctl02$txtLength"] = "50";
			browser.Fields["txtTableLabel"] = "价格";
			browser.Fields["dlFields$ctl03$txtColName"] = "Price";
			browser.Fields["dlFields$ctl03$txtPrecision"] = "8";
			browser.Fields["dlFields$ctl03$txtScale"] = "2";
			Assert.Contains("parent.frames[\"MainFrame\"].location = 'TableProperties.aspx?Table=BM_Price", browser.Click("btnSave"));

			string html = Browse(browser, "select COLUMN_NAME, COLUMN_TYPE, IS_NULLABLE, COLUMN_KEY from information_schema.COLUMNS where TABLE_NAME = 'BM_Price' order by ORDINAL_POSITION");
			// Whitespace is stripped so the cells match however the grid is laid out. The key
			// column is BM varchar(20), NOT NULL and PRI. The template's second column MC becomes
			// a nullable varchar(50), and Price becomes decimal(8,2).
			Assert.Matches("BM</td><td>varchar\\(20\\)</td><td>NO</td><td>PRI<.*MC</td><td>varchar\\(50\\)</td><td>YES</td><td>&nbsp;<.*Price</td><td>decimal\\(8,2\\)</td>", Regex.Replace(html, "\\s", ""));
			html = Browse(browser, "select ColName, DataType, EditFormat from xpGrid_Fields where TableName = 'BM_Price' and ColName = 'MC'");
			Assert.Contains("CODE(BM_Dept|)", html);
		}

		[Fact]
		public void TablePropertiesShowsEditsAddsAndDropsColumns()
		{
			Browser browser = Browser.SignedIn("admin", "admin");
			CreateTable(browser, "YW_Prop");
			string page = Prefix + "TableProperties.aspx?Table=YW_Prop&TableLabel=x";
			string html = browser.Get(page);
			// The properties header shows the database owner and a d/m/yyyy-style creation time.
			// The key column gets key.gif, and a nullable column shows checkbox.gif.
			Assert.Contains("所有者 xpgrid", html);
			Assert.Matches("创建时间 \\d+/\\d+/\\d{4} ", html);
			Assert.Matches("key.gif\">\\s*ID /", html);
			Assert.Matches("Name /\\s*/\\s*varchar /\\s*50 /\\s*0 /\\s*0 /\\s*<img src=\"images/checkbox.gif\">", html);

			browser.PostBack("dlTableProps$ctl02$lbtnEdit", "");
			Assert.Equal("Name", browser.Fields["dlTableProps$ctl02$txtColName"]);
			browser.Fields["dlTableProps$ctl02$txtDisplayLabel"] = "名字";
			// Removing the checkbox posts the column as NOT NULL. The listing then shows &nbsp;
			// instead of the checkbox image.
			browser.Fields.Remove("dlTableProps$ctl02$chkNull");
			Assert.Contains("location = 'TableProperties.aspx?Table=YW_Prop", browser.PostBack("dlTableProps$ctl02$lbtnSave", ""));
			html = browser.Get(page);
			Assert.Matches("Name /\\s*名字 /\\s*varchar /\\s*50 /\\s*0 /\\s*0 /\\s*&nbsp;", html);

			browser.Click("btnAddColumn");
			browser.Fields["dlTableProps$ctl03$txtColName"] = "Seq";
			browser.Fields["dlTableProps$ctl03$cboType"] = "int";
			// The type postback comes before the identity and order fields are set, because
			// ReadForm rebuilds Fields from its response.
			browser.PostBack("dlTableProps$ctl03$cboType", "");
			browser.Fields["dlTableProps$ctl03$chkIdentity"] = "on";
			browser.Fields.Remove("dlTableProps$ctl03$chkNull");
			browser.Fields["dlTableProps$ctl03$txtDisplayOrder"] = "3";
			browser.PostBack("dlTableProps$ctl03$lbtnSave", "");
			browser.Get(page);
			browser.PostBack("dlTableProps$ctl03$lbtnEdit", "");
			browser.Fields["dlTableProps$ctl03$cboType"] = "int";
			browser.PostBack("dlTableProps$ctl03$lbtnSave", "");
			html = browser.Get(page);
			// Editing and saving the identity column a second time must keep it int (4 bytes,
			// precision 10), NOT NULL, with the image in the column after.
			Assert.Matches("Seq /\\s*/\\s*int /\\s*4 /\\s*10 /\\s*0 /\\s*&nbsp; /\\s*/\\s*<img src=\"images/checkbox.gif\">", html);

			html = browser.PostBack("dlTableProps$ctl03$lbtnDrop", "");
			Assert.DoesNotContain("Seq /", html);
			// Dropping a column removes both the listing row and its dictionary row in
			// xpGrid_Fields.
			Assert.DoesNotContain(">Seq<", Browse(browser, "select ColName from xpGrid_Fields where TableName = 'YW_Prop'"));
			// Browse shows MariaDB's own message for a table that does not exist.
			Assert.Contains("Table 'xpgrid.no_such' doesn't exist", Browse(browser, "select * from no_such"));
		}

		[Fact]
		public void DroppingTheTableRemovesItAndItsDictionary()
		{
			Browser browser = Browser.SignedIn("admin", "admin");
			CreateTable(browser, "YW_Gone");
			browser.Get(Prefix + "TableProperties.aspx?Table=YW_Gone&TableLabel=x");
			// Dropping the table is an image-button click, and its script sends the frameset back
			// to Default.aspx. Both the table and its rows in the two dictionary tables are gone.
			Assert.Contains("parent.location = 'Default.aspx'", browser.Click("ibtnDropTable.x"));
			Assert.Contains("doesn't exist", Browse(browser, "select * from YW_Gone"));
			Assert.DoesNotContain("YW_Gone", Browse(browser, "select TableName from xpGrid_Tables union select TableName from xpGrid_Fields"));
		}

		/// <summary>Opens the Name column's edit format on a fresh table-properties page.</summary>
		private static void OpenFormat(Browser browser, string page)
		{
			// Reloading clears any earlier edit. Row ctl02 is the Name column that CreateTable
			// added after the key.
			browser.Get(page);
			browser.PostBack("dlTableProps$ctl02$lbtnEdit", "");
			browser.PostBack("dlTableProps$ctl02$lbtnEditFormat", "");
		}

		/// <summary>
		/// Each format type is kept as text in the row's title and in xpGrid_Fields.EditFormat.
		/// Type 2 gives MEMO, type 1 gives CHECK(label|checked|unchecked), and type 4 gives
		/// LOOK(table|key|text|condition). Confirm changes only the row being edited, Cancel leaves
		/// its earlier format, and a format reaches the dictionary only when the row is saved.
		/// </summary>
		[Fact]
		public void EditFormatsComeBackIntoTheColumn()
		{
			Browser browser = Browser.SignedIn("admin", "admin");
			CreateTable(browser, "YW_Format");
			string page = Prefix + "TableProperties.aspx?Table=YW_Format&TableLabel=x";
			OpenFormat(browser, page);
			browser.Fields["ucEditFormat1$rblEditFormatType"] = "2";
			browser.Click("ucEditFormat1$btnConfirmEditFormat");
			Assert.Contains("title=\"MEMO\"", browser.Html);
			browser.PostBack("dlTableProps$ctl02$lbtnEditFormat", "");
			Assert.Equal("2", browser.Fields["ucEditFormat1$rblEditFormatType"]);
			browser.Fields["ucEditFormat1$rblEditFormatType"] = "5";
			browser.Click("ucEditFormat1$btnCancelEditFormat");
			Assert.Contains("title=\"MEMO\"", browser.Html);

			browser.PostBack("dlTableProps$ctl02$lbtnEditFormat", "");
			browser.Fields["ucEditFormat1$rblEditFormatType"] = "1";
			// The type postback renders the checkbox format's boxes; they are filled only after
			// it.
			browser.PostBack("ucEditFormat1$rblEditFormatType", "");
			browser.Fields["ucEditFormat1$txtCBDisplaylabel"] = "是否";
			browser.Fields["ucEditFormat1$txtCbCheckValue"] = "Y";
			browser.Fields["ucEditFormat1$txtCbUNCheckValue"] = "N";
			browser.Click("ucEditFormat1$btnConfirmEditFormat");
			Assert.Contains("title=\"CHECK(是否|Y|N)\"", browser.Html);

			browser.PostBack("dlTableProps$ctl02$lbtnEditFormat", "");
			Assert.Equal("Y", browser.Fields["ucEditFormat1$txtCbCheckValue"]);
			browser.Fields["ucEditFormat1$rblEditFormatType"] = "5";
			browser.Click("ucEditFormat1$btnConfirmEditFormat");
			browser.PostBack("dlTableProps$ctl02$lbtnSave", "");
			OpenFormat(browser, page);
			Assert.Equal("5", browser.Fields["ucEditFormat1$rblEditFormatType"]);
			browser.Fields["ucEditFormat1$rblEditFormatType"] = "4";
			browser.PostBack("ucEditFormat1$rblEditFormatType", "");
			// The lookup defaults to JC_Staff and lists its columns under their dictionary labels.
			Assert.Equal("JC_Staff", browser.Fields["ucEditFormat1$ddlLookupTableList"]);
			Assert.Contains("<option value=\"StaffName\">姓名</option>", browser.Html);
			browser.Fields["ucEditFormat1$ddlLookupTableFieldText"] = "StaffName";
			browser.Fields["ucEditFormat1$txtLookCond"] = "Type=0";
			browser.Click("ucEditFormat1$btnConfirmEditFormat");
			browser.PostBack("dlTableProps$ctl02$lbtnSave", "");
			Assert.Contains("LOOK(JC_Staff|ID|StaffName|Type=0)", Browse(browser, "select EditFormat from xpGrid_Fields where TableName = 'YW_Format'"));
			OpenFormat(browser, page);
			Assert.Equal("4", browser.Fields["ucEditFormat1$rblEditFormatType"]);
			Assert.Equal("Type=0", browser.Fields["ucEditFormat1$txtLookCond"]);
		}

		[Fact]
		public void BrowseTableShowsTheTablesRowsAndAnyStatement()
		{
			Browser browser = Browser.SignedIn("admin", "admin");
			browser.Get(Prefix + "BrowseTable.aspx?table=JC_Staff");
			// The statement box starts as SELECT * for the table in the query string.
			Assert.Equal("SELECT * FROM JC_Staff", browser.Fields["txtSTMT"]);
			string html = browser.Click("btnRun");
			Assert.Contains("<td>张三</td><td>01</td><td>5000.00</td>", html);
			// A stored-procedure call is accepted as well, and its result shows under sp_help's
			// column headings.
			Assert.Contains("<td>Name</td><td>Owner</td><td>Type</td><td>Created_datetime</td>", Browse(browser, "exec sp_help 'BM_Dept'"));
			html = Browse(browser, "select nothing from JC_Staff");
			// A failing statement shows a "SQL Server Error" heading followed by MariaDB's
			// message.
			Assert.Contains("SQL Server Error", html);
			Assert.Contains("Unknown column 'nothing'", html);
		}
	}
}
