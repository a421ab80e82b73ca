/*
 * Reads table types, their tables and their template columns from the data dictionary.
 * LoadBasicType fills one type from two columns, while GetTableTypes loads every type. The
 * instance's TableTypeID chooses what GetTablesByTypeID and GetColumns return.
 */
namespace XPGrid.DBStruct
{
	using System;
	using System.Collections;
	using System.Data;
	using DBHandler;

	/// <summary>
	/// CDBTableType 表类型（xpGrid_TableTypes 的一行）及其表和模板字段。
	/// </summary>
	public class CDBTableType
	{
		private int tableTypeID;
		private string tableTypeDes = "";
		private string tablePrefix = "";

		public int TableTypeID { get { return tableTypeID; } set { tableTypeID = value; } }
		public string TableTypeDes { get { return tableTypeDes; } set { tableTypeDes = value; } }
		public string TablePrefix { get { return tablePrefix; } set { tablePrefix = value; } }

		public CDBTableType()
		{
		}

		public CDBTableType(int tableTypeID)
		{
			this.tableTypeID = tableTypeID;
		}

		/// <summary>
		/// 读出类型的说明和表名前缀
		/// </summary>
		public void LoadBasicType(int tableTypeID)
		{
			this.tableTypeID = tableTypeID;
			DataTable dt = OleDBHandler.QueryTable("select TableTypeDes, TablePrefix from xpGrid_TableTypes where TableTypeID = ?", tableTypeID);
			// When no row matches, the description and prefix keep whatever values they had
			// before.
			if(dt.Rows.Count > 0)
				Load(dt.Rows[0]);
		}

		private void Load(DataRow row)
		{
			tableTypeDes = row["TableTypeDes"].ToString();
			tablePrefix = row["TablePrefix"].ToString();
		}

		/// <summary>
		/// 全部表类型（CDBTableType）
		/// </summary>
		public ArrayList GetTableTypes()
		{
			ArrayList list = new ArrayList();
			foreach(DataRow row in OleDBHandler.QueryTable("select * from xpGrid_TableTypes order by TableTypeID").Rows)
			{
				// Load reads only the description and prefix, so the ID is passed through the
				// constructor.
				CDBTableType type = new CDBTableType(CDBField.ToInt(row["TableTypeID"]));
				type.Load(row);
				list.Add(type);
			}
			return list;
		}

		public ArrayList GetTablesByTypeID()
		{
			return new CDBTable().GetTablesByTypeID(tableTypeID);
		}

		/// <summary>
		/// 该类型新表的模板字段（xpGrid_TypeColumns，CDBField）
		/// </summary>
		public ArrayList GetColumns()
		{
			ArrayList list = new ArrayList();
			foreach(DataRow row in OleDBHandler.QueryTable("select * from xpGrid_TypeColumns where TableTypeID = ? order by DisplayOrder", tableTypeID).Rows)
			{
				// Template rows have no ColumnID or TableName, so those fields stay at their
				// defaults.
				list.Add(new CDBField(row));
			}
			return list;
		}
	}
}
