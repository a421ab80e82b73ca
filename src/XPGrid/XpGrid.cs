/*
 * Web control that renders CommandText's result as an HTML table, with labels, hidden columns,
 * keys and identity columns taken from the cached dictionary of the table named after FROM. The
 * rows are not kept in view state: OnPreRender reloads them whenever rows is null.
 * RaisePostBackEvent handles the edit, cancel, insert, update and delete links that Render emits,
 * with form fields named UniqueID plus "$e$" or "$n$" plus the column ordinal. Errors are stored
 * in message and shown in red.
 */
namespace XPGrid
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Text.RegularExpressions;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using DBHandler;
	using XPGrid.DBStruct;

	/// <summary>
	/// XpGrid 数据表格：显示 CommandText 的查询结果，标题取自数据字典；
	/// AllowEdit 时可编辑和添加行，AllowDelete 时可删除行，行由表的主键字段确定。
	/// </summary>
	public class XpGrid : WebControl, IPostBackEventHandler
	{
		/// <summary>
		/// Only the current request's result; null means OnPreRender must query again.
		/// </summary>
		private DataTable rows;
		private string message = "";

		#region 属性（保存在视图状态中）
		public string CommandText
		{
			get { return ViewState["CommandText"] == null ? "" : (string)ViewState["CommandText"]; }
			set { ViewState["CommandText"] = value; }
		}

		public CSelectKind SelectKind
		{
			get { return ViewState["SelectKind"] == null ? CSelectKind.Custom : (CSelectKind)ViewState["SelectKind"]; }
			set { ViewState["SelectKind"] = value; }
		}

		public bool AllowEdit
		{
			get { return ViewState["AllowEdit"] != null && (bool)ViewState["AllowEdit"]; }
			set { ViewState["AllowEdit"] = value; }
		}

		public bool AllowDelete
		{
			get { return ViewState["AllowDelete"] != null && (bool)ViewState["AllowDelete"]; }
			set { ViewState["AllowDelete"] = value; }
		}

		private int EditIndex
		{
			get { return ViewState["EditIndex"] == null ? -1 : (int)ViewState["EditIndex"]; }
			set { ViewState["EditIndex"] = value; }
		}
		#endregion

		/// <summary>
		/// 立即重新读取 CommandText 的结果
		/// </summary>
		public override void DataBind()
		{
			base.DataBind();
			rows = CommandText.Length > 0 ? OleDBHandler.QueryTable(CommandText) : null;
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			try
			{
				// A failed query leaves rows null, so only the error message is rendered.
				if(rows == null)
					DataBind();
			}
			catch(Exception ex)
			{
				message = ex.Message;
			}
			// Asking for a postback reference here makes the page include the postback script that
			// the links rendered later will call.
			Page.ClientScript.GetPostBackEventReference(this, "");
		}

		#region 字典
		/// <summary>
		/// FROM 之后的表名
		/// </summary>
		private string TableName
		{
			// For example, "select * from dbo.Orders where Id > 5" gives "dbo.Orders". Only the
			// first FROM counts, and with none the result is empty.
			get { return Regex.Match(CommandText, @"\bfrom\s+([\w\.]+)", RegexOptions.IgnoreCase).Groups[1].Value; }
		}

		/// <summary>
		/// 字典中该表名为 colName 的字段，没有时为 null
		/// </summary>
		private CDBField Field(string colName)
		{
			foreach(CDBField field in new XPGrid.Public.TDataDictionary().GetColumnsInfo(TableName))
			{
				if(string.Compare(field.ColName, colName, true) == 0)
					return field;
			}
			return null;
		}

		/// <summary>
		/// 字典中该列为标识列
		/// </summary>
		private bool IsIdentity(DataColumn column)
		{
			CDBField field = Field(column.ColumnName);
			// This matches only lowercase "identity", which is how CDBField writes DataType.
			return field != null && field.DataType.IndexOf("identity") >= 0;
		}

		/// <summary>
		/// 显示的列：字典中 ColVisible 为 0 的列除外
		/// </summary>
		private ArrayList VisibleColumns()
		{
			ArrayList columns = new ArrayList();
			foreach(DataColumn column in rows.Columns)
			{
				CDBField field = Field(column.ColumnName);
				// Columns not found in the dictionary are shown.
				if(field == null || field.ColVisible != 0)
					columns.Add(column);
			}
			return columns;
		}
		#endregion

		#region 编辑、添加和删除
		public void RaisePostBackEvent(string eventArgument)
		{
			string[] command = eventArgument.Split(':');
			if(command[0] == "edit")
			{
				EditIndex = int.Parse(command[1]);
				// Edit and cancel only change EditIndex; OnPreRender then loads the rows because
				// rows is still null.
				return;
			}
			if(command[0] == "cancel")
			{
				EditIndex = -1;
				return;
			}
			try
			{
				// The rows are reloaded so that the index from the link selects a row and its key
				// values.
				DataBind();
				if(command[0] == "insert")
					Insert();
				else if(command[0] == "update")
					Update(rows.Rows[int.Parse(command[1])]);
				else if(command[0] == "delete")
					Delete(rows.Rows[int.Parse(command[1])]);
			}
			catch(Exception ex)
			{
				message = ex.Message;
			}
			// Cleared so that OnPreRender reloads and shows the result of the change.
			rows = null;
		}

		/// <summary>
		/// 可写的列及表单中的值（空值写为 NULL），标识列除外
		/// </summary>
		private void ReadValues(string prefix, ArrayList names, ArrayList values)
		{
			foreach(DataColumn column in VisibleColumns())
			{
				if(IsIdentity(column))
					continue;
				// For example, UniqueID "Grid1", prefix "$e$" and ordinal 2 give "Grid1$e$2", the
				// name Box gave the input.
				string value = Page.Request.Form[UniqueID + prefix + column.Ordinal];
				names.Add(column.ColumnName);
				// An empty box becomes null and is therefore written as SQL NULL.
				values.Add(value == null || value.Length == 0 ? null : value);
			}
		}

		/// <summary>
		/// 按主键字段（ColProperty 为 1）确定该行的条件，参数值加到 values
		/// </summary>
		private string KeyCondition(DataRow row, ArrayList values)
		{
			string condition = "";
			foreach(DataColumn column in rows.Columns)
			{
				CDBField field = Field(column.ColumnName);
				if(field != null && field.ColProperty == 1)
				{
					condition += (condition.Length > 0 ? " and " : "") + column.ColumnName + " = ?";
					// Key values are added after the SET values, matching the order of the ? marks
					// in the update.
					values.Add(row[column]);
				}
			}
			if(condition.Length == 0)
				throw new InvalidOperationException("表 " + TableName + " 在数据字典中没有主键字段");
			return condition;
		}

		private void Insert()
		{
			ArrayList names = new ArrayList();
			ArrayList values = new ArrayList();
			ReadValues("$n$", names, values);
			string marks = "";
			foreach(string name in names)
				marks += (marks.Length > 0 ? ", " : "") + "?";
			// For example, names Name and Price give "insert into Orders (Name, Price) values (?,
			// ?)". Hidden and identity columns are left out.
			Execute("insert into " + TableName + " (" + string.Join(", ", (string[])names.ToArray(typeof(string))) + ") values (" + marks + ")", values);
		}

		private void Update(DataRow row)
		{
			ArrayList names = new ArrayList();
			ArrayList values = new ArrayList();
			ReadValues("$e$", names, values);
			string sets = "";
			foreach(string name in names)
				sets += (sets.Length > 0 ? ", " : "") + name + " = ?";
			string condition = KeyCondition(row, values);
			Execute("update " + TableName + " set " + sets + " where " + condition, values);
			// Reached only when the update succeeds, so a failed update leaves the row in edit
			// mode.
			EditIndex = -1;
		}

		private void Delete(DataRow row)
		{
			ArrayList values = new ArrayList();
			Execute("delete from " + TableName + " where " + KeyCondition(row, values), values);
			EditIndex = -1;
		}

		private static void Execute(string sql, ArrayList values)
		{
			// OleDBHandler.Execute opens and closes the connection itself, so the new instance
			// needs no Close.
			new OleDBHandler().Execute(sql, values.ToArray());
		}
		#endregion

		#region 输出
		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<div id=\"" + ClientID + "\">");
			if(message.Length > 0)
				writer.Write("<div style=\"color:red\">" + HttpUtility.HtmlEncode(message) + "</div>");
			if(rows != null)
			{
				ArrayList columns = VisibleColumns();
				writer.Write("<table border=\"1\" cellspacing=\"0\" cellpadding=\"3\"><tr>");
				foreach(DataColumn column in columns)
				{
					CDBField field = Field(column.ColumnName);
					writer.Write("<th>" + HttpUtility.HtmlEncode(field == null || field.DisplayLabel.Length == 0 ? column.ColumnName : field.DisplayLabel) + "</th>");
				}
				// The action column appears only when a link can go in it.
				writer.Write(AllowEdit || AllowDelete ? "<th>&nbsp;</th></tr>" : "</tr>");
				for(int i = 0; i < rows.Rows.Count; i++)
				{
					// Only the row at EditIndex is drawn with input boxes, and only while
					// AllowEdit is set.
					bool editing = AllowEdit && i == EditIndex;
					writer.Write("<tr>");
					foreach(DataColumn column in columns)
					{
						string value = rows.Rows[i][column].ToString();
						writer.Write(editing ? "<td>" + Box("$e$", column, value) + "</td>" : "<td>" + (value.Length == 0 ? "&nbsp;" : HttpUtility.HtmlEncode(value)) + "</td>");
					}
					if(editing)
						writer.Write("<td>" + Link("update:" + i, "更新") + " " + Link("cancel", "取消") + "</td>");
					else if(AllowEdit || AllowDelete)
						writer.Write("<td>" + (AllowEdit ? Link("edit:" + i, "编辑") + " " : "") + (AllowDelete ? Link("delete:" + i, "删除") : "") + "</td>");
					writer.Write("</tr>");
				}
				if(AllowEdit)
				{
					writer.Write("<tr>");
					foreach(DataColumn column in columns)
						writer.Write("<td>" + Box("$n$", column, "") + "</td>");
					// The blank input row for new records appears only when AllowEdit is set.
					writer.Write("<td>" + Link("insert", "添加") + "</td></tr>");
				}
				writer.Write("</table>");
			}
			writer.Write("</div>");
		}

		/// <summary>
		/// 编辑框；标识列只显示其值
		/// </summary>
		private string Box(string prefix, DataColumn column, string value)
		{
			// Identity columns get no input box, which matches ReadValues skipping them.
			if(IsIdentity(column))
				return value.Length == 0 ? "&nbsp;" : HttpUtility.HtmlEncode(value);
			return "<input type=\"text\" name=\"" + UniqueID + prefix + column.Ordinal + "\" value=\"" + HttpUtility.HtmlAttributeEncode(value) + "\" size=\"12\">";
		}

		private string Link(string argument, string text)
		{
			// The postback call is JavaScript placed inside an attribute, so it is
			// attribute-encoded.
			return "<a href=\"javascript:" + HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackEventReference(this, argument)) + "\">" + text + "</a>";
		}
		#endregion
	}
}
