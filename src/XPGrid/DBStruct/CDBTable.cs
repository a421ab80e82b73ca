/*
 * Holds one dictionary table row and its pending columns. CreateTable builds the CREATE TABLE from
 * columnList, and DropTable removes the table and its dictionary rows, both in a single
 * OleDBHandler.ExecuteAll run. GetColumnsInfo and GetTablesByTypeID read lists by their argument
 * rather than by this instance's fields, which lets TDataDictionary and CDBTableType call them on
 * a new, empty CDBTable.
 */
namespace XPGrid.DBStruct
{
	using System;
	using System.Collections;
	using System.Data;
	using DBHandler;

	/// <summary>
	/// CDBTable 数据字典中的一张表（xpGrid_Tables 的一行）：建表、删表和读出字段。
	/// </summary>
	public class CDBTable
	{
		#region 表属性
		private string tableName = "";
		private string tableLabel = "";
		private int tableType;
		private int tableOrder;
		private int tableVisible = 1;
		private Exception pException;
		/// <summary>
		/// The fields that CreateTable will create, in column order; fill it with AddColumn.
		/// </summary>
		public ArrayList columnList = new ArrayList();

		public string TableName { get { return tableName; } set { tableName = value; } }
		public string TableLabel { get { return tableLabel; } set { tableLabel = value; } }
		public int TableType { get { return tableType; } set { tableType = value; } }
		public int TableOrder { get { return tableOrder; } set { tableOrder = value; } }
		public int TableVisible { get { return tableVisible; } set { tableVisible = value; } }
		public Exception PException { get { return pException; } }
		#endregion

		public CDBTable()
		{
		}

		/// <summary>
		/// 读出该表在 xpGrid_Tables 中的一行
		/// </summary>
		public CDBTable(string tableName)
		{
			this.tableName = tableName;
			DataTable dt = OleDBHandler.QueryTable("select * from xpGrid_Tables where TableName = ?", tableName);
			if(dt.Rows.Count > 0)
				Load(dt.Rows[0]);
		}

		internal CDBTable(DataRow row)
		{
			Load(row);
		}

		private void Load(DataRow row)
		{
			tableName = row["TableName"].ToString();
			tableLabel = row["TableLabel"].ToString();
			tableType = CDBField.ToInt(row["TableType"]);
			tableOrder = CDBField.ToInt(row["TableOrder"]);
			tableVisible = CDBField.ToInt(row["TableVisible"]);
		}

		public void AddColumn(CDBField field)
		{
			columnList.Add(field);
		}

		/// <summary>
		/// 按 columnList 建表（主键为 ColProperty 为 1 的字段），再写入 xpGrid_Tables 和 xpGrid_Fields
		/// </summary>
		public bool CreateTable()
		{
			string columns = "";
			string keys = "";
			foreach(CDBField field in columnList)
			{
				// For example, fields Id (ColProperty 1) and Name give "Id INT IDENTITY NOT NULL,
				// Name VARCHAR(50) NULL".
				columns += (columns.Length > 0 ? ", " : "") + field.Definition();
				if(field.ColProperty == 1)
					keys += (keys.Length > 0 ? ", " : "") + field.ColName;
			}
			// Several key fields form one composite key, such as PRIMARY KEY (A, B). With an empty
			// columnList the statement has no columns at all.
			if(keys.Length > 0)
				columns += ", PRIMARY KEY (" + keys + ")";
			ArrayList statements = new ArrayList();
			statements.Add(new object[] { "CREATE TABLE " + tableName + " (" + columns + ")" });
			statements.Add(new object[] { "insert into xpGrid_Tables (TableName, TableLabel, TableType, TableOrder, TableVisible) values (?, ?, ?, ?, ?)",
				tableName, tableLabel, tableType, tableOrder, tableVisible });
			foreach(CDBField field in columnList)
			{
				// The caller's field objects are given this table's name so that their dictionary
				// rows point here.
				field.TableName = tableName;
				statements.Add(field.InsertStatement());
			}
			pException = OleDBHandler.ExecuteAll((object[][])statements.ToArray(typeof(object[])));
			return pException == null;
		}

		/// <summary>
		/// 删除该表，连同其字典行和字段权限
		/// </summary>
		public bool DropTable()
		{
			// Rights are deleted first because their subquery finds the ColumnIDs through the
			// xpGrid_Fields rows deleted next.
			pException = OleDBHandler.ExecuteAll(new object[] { "DROP TABLE " + tableName },
				new object[] { "delete from xpGrid_FieldRights where ColumnID in (select ColumnID from xpGrid_Fields where TableName = ?)", tableName },
				new object[] { "delete from xpGrid_Fields where TableName = ?", tableName },
				new object[] { "delete from xpGrid_Tables where TableName = ?", tableName });
			if(pException != null)
				return false;
			new XPGrid.Public.TDataDictionary().ClearSystemDictionary();
			return true;
		}

		/// <summary>
		/// 表的字典字段（CDBField），按 DisplayOrder、ColumnID 排序
		/// </summary>
		public ArrayList GetColumnsInfo(string tableName)
		{
			ArrayList list = new ArrayList();
			// ColumnID breaks ties between fields with the same DisplayOrder.
			foreach(DataRow row in OleDBHandler.QueryTable("select * from xpGrid_Fields where TableName = ? order by DisplayOrder, ColumnID", tableName).Rows)
			{
				list.Add(new CDBField(row));
			}
			return list;
		}

		/// <summary>
		/// 某一类型的表（CDBTable），按 TableOrder 排序
		/// </summary>
		public ArrayList GetTablesByTypeID(int tableTypeID)
		{
			ArrayList list = new ArrayList();
			foreach(DataRow row in OleDBHandler.QueryTable("select * from xpGrid_Tables where TableType = ? order by TableOrder, TableName", tableTypeID).Rows)
			{
				list.Add(new CDBTable(row));
			}
			return list;
		}
	}
}
