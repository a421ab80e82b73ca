/*
 * Holds one data-dictionary column row and turns it into table DDL. Definition renders the column
 * clause, and InsertStatement produces the statement array used to write the dictionary row.
 * AddColumn, AlterColumn and DropColumn each pass an ALTER TABLE statement, followed by its
 * dictionary statements, through Change to OleDBHandler.ExecuteAll. On success Change empties the
 * shared TDataDictionary copy, so grids reread the columns. Rows load through Load, which accepts
 * rows from xpGrid_Fields, xpGrid_TypeColumns or the actor-rights query.
 */
namespace XPGrid.DBStruct
{
	using System;
	using System.Data;
	using DBHandler;

	/// <summary>
	/// CDBField 数据字典中的一个字段（xpGrid_Fields 的一行）及对表结构的修改。
	/// </summary>
	public class CDBField
	{
		#region 字段属性
		private int columnID;
		private string tableName = "";
		private string colName = "";
		private string displayLabel = "";
		private int colProperty;
		private string dataType = "";
		private int length;
		private int xPrec;
		private int xScale;
		/// <summary>
		/// 1 means the column allows NULL in Definition; any other value gives NOT NULL.
		/// </summary>
		private int nullable = 1;
		private string colDefault = "";
		private int displayOrder;
		private int displayWidth;
		private string displayFormat = "";
		private string editFormat = "";
		private int colVisible = 1;
		private int colRight;
		/// <summary>
		/// Set by each Change call: null after success, otherwise the database exception.
		/// </summary>
		private Exception pException;

		public int ColumnID { get { return columnID; } set { columnID = value; } }
		public string TableName { get { return tableName; } set { tableName = value; } }
		public string ColName { get { return colName; } set { colName = value; } }
		public string DisplayLabel { get { return displayLabel; } set { displayLabel = value; } }
		public int ColProperty { get { return colProperty; } set { colProperty = value; } }
		public string DataType { get { return dataType; } set { dataType = value; } }
		public int Length { get { return length; } set { length = value; } }
		public int XPrec { get { return xPrec; } set { xPrec = value; } }
		public int XScale { get { return xScale; } set { xScale = value; } }
		public int Nullable { get { return nullable; } set { nullable = value; } }
		public string ColDefault { get { return colDefault; } set { colDefault = value; } }
		public int DisplayOrder { get { return displayOrder; } set { displayOrder = value; } }
		public int DisplayWidth { get { return displayWidth; } set { displayWidth = value; } }
		public string DisplayFormat { get { return displayFormat; } set { displayFormat = value; } }
		public string EditFormat { get { return editFormat; } set { editFormat = value; } }
		public int ColVisible { get { return colVisible; } set { colVisible = value; } }
		public int ColRight { get { return colRight; } set { colRight = value; } }
		public Exception PException { get { return pException; } }
		#endregion

		public CDBField()
		{
		}

		/// <summary>
		/// 读出 ColumnID 对应的字段
		/// </summary>
		public CDBField(int columnID)
		{
			this.columnID = columnID;
			DataTable dt = OleDBHandler.QueryTable("select * from xpGrid_Fields where ColumnID = ?", columnID);
			// When no row matches, only ColumnID is set and every other property keeps its
			// default.
			if(dt.Rows.Count > 0)
				Load(dt.Rows[0]);
		}

		/// <summary>
		/// 由 xpGrid_Fields、xpGrid_TypeColumns 或带 ColRight 的查询的一行建立字段
		/// </summary>
		internal CDBField(DataRow row)
		{
			Load(row);
		}

		private void Load(DataRow row)
		{
			DataColumnCollection cols = row.Table.Columns;
			// ColumnID, TableName and ColRight are read only when present, because template rows
			// and rights queries do not all carry them. A ColRight that is NULL from a left join
			// becomes 0.
			if(cols.Contains("ColumnID")) columnID = ToInt(row["ColumnID"]);
			if(cols.Contains("TableName")) tableName = row["TableName"].ToString();
			if(cols.Contains("ColRight")) colRight = ToInt(row["ColRight"]);
			// Every column from here on is required, and the DataRow indexer throws if one is
			// missing.
			colName = row["ColName"].ToString();
			displayLabel = row["DisplayLabel"].ToString();
			colProperty = ToInt(row["ColProperty"]);
			dataType = row["DataType"].ToString();
			length = ToInt(row["Length"]);
			xPrec = ToInt(row["XPrec"]);
			xScale = ToInt(row["XScale"]);
			nullable = ToInt(row["Nullable"]);
			colDefault = row["ColDefault"].ToString();
			displayOrder = ToInt(row["DisplayOrder"]);
			displayWidth = ToInt(row["DisplayWidth"]);
			displayFormat = row["DisplayFormat"].ToString();
			editFormat = row["EditFormat"].ToString();
			colVisible = ToInt(row["ColVisible"]);
		}

		internal static int ToInt(object value)
		{
			// NULL reads as 0, so an empty numeric dictionary cell never throws.
			return value == DBNull.Value ? 0 : Convert.ToInt32(value);
		}

		#region 表结构操作
		/// <summary>
		/// 字段在建表或改表语句中的定义，如 "Name VARCHAR(50) NOT NULL"
		/// </summary>
		internal string Definition()
		{
			string type = dataType.ToUpper();
			// A stored type such as "int identity" becomes "INT IDENTITY". The suffix is found
			// here and removed from the type, so the switch below sees the bare type "INT".
			bool identity = type.IndexOf(" IDENTITY") >= 0;
			type = type.Replace(" IDENTITY", "").Trim();
			switch(type)
			{
				case "CHAR":
				case "VARCHAR":
				case "NCHAR":
				case "NVARCHAR":
				case "BINARY":
				case "VARBINARY":
					// Only character and binary types take a length, so "varchar" with Length 50
					// becomes VARCHAR(50).
					type += "(" + length + ")";
					break;
				case "DECIMAL":
				case "NUMERIC":
					// For example, "decimal" with XPrec 10 and XScale 2 becomes DECIMAL(10,2).
					type += "(" + xPrec + "," + xScale + ")";
					break;
			}
			// For example, ColName Id, type "int identity" and Nullable 0 give "Id INT IDENTITY
			// NOT NULL".
			string definition = colName + " " + type + (identity ? " IDENTITY" : "") + (nullable == 1 ? " NULL" : " NOT NULL");
			if(colDefault != null && colDefault.Length > 0)
				definition += " DEFAULT " + colDefault;
			return definition;
		}

		/// <summary>
		/// 写入字典一行的语句及其参数值（DataType 以小写保存）
		/// </summary>
		internal object[] InsertStatement()
		{
			// Element 0 is the SQL and the next 15 values follow the column list in order, which
			// is the shape ExecuteAll expects. DataType is stored lowercase because XpGrid looks
			// for the lowercase text "identity".
			return new object[] { "insert into xpGrid_Fields (TableName, ColName, DisplayLabel, ColProperty, DataType, Length, XPrec, XScale, Nullable, ColDefault, DisplayOrder, DisplayWidth, DisplayFormat, EditFormat, ColVisible) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
				tableName, colName, displayLabel, colProperty, dataType.ToLower(), length, xPrec, xScale, nullable, colDefault, displayOrder, displayWidth, displayFormat, editFormat, colVisible };
		}

		/// <summary>
		/// 在表中增加该字段并写入字典
		/// </summary>
		public bool AddColumn()
		{
			// ExecuteAll stops at the first failure, so if ALTER TABLE fails, no dictionary row is
			// written.
			return Change(new object[] { "ALTER TABLE " + tableName + " ADD " + Definition() }, InsertStatement());
		}

		/// <summary>
		/// 按表名和字段名修改该字段及其字典行
		/// </summary>
		public bool AlterColumn()
		{
			// The dictionary row is matched by TableName and ColName, so ColName must be the
			// existing column name; this method cannot rename a column.
			return Change(new object[] { "ALTER TABLE " + tableName + " ALTER COLUMN " + Definition() },
				new object[] { "update xpGrid_Fields set DisplayLabel = ?, ColProperty = ?, DataType = ?, Length = ?, XPrec = ?, XScale = ?, Nullable = ?, ColDefault = ?, DisplayOrder = ?, DisplayWidth = ?, DisplayFormat = ?, EditFormat = ?, ColVisible = ? where TableName = ? and ColName = ?",
					displayLabel, colProperty, dataType.ToLower(), length, xPrec, xScale, nullable, colDefault, displayOrder, displayWidth, displayFormat, editFormat, colVisible, tableName, colName });
		}

		/// <summary>
		/// 从表中删除该字段，连同其字典行和权限
		/// </summary>
		public bool DropColumn()
		{
			// The two deletes use ColumnID, so the field must have been loaded with its ID. Rights
			// rows are removed before the field row that they refer to.
			return Change(new object[] { "ALTER TABLE " + tableName + " DROP COLUMN " + colName },
				new object[] { "delete from xpGrid_FieldRights where ColumnID = ?", columnID },
				new object[] { "delete from xpGrid_Fields where ColumnID = ?", columnID });
		}

		/// <summary>
		/// 执行改表语句和字典语句；成功时清空应用程序的字典副本，失败时 PException 为数据库的异常
		/// </summary>
		private bool Change(params object[][] statements)
		{
			pException = OleDBHandler.ExecuteAll(statements);
			if(pException != null)
				return false;
			// The cache is cleared only after every statement has been accepted.
			new XPGrid.Public.TDataDictionary().ClearSystemDictionary();
			return true;
		}
		#endregion
	}
}
