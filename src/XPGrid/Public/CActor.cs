/*
 * Maintains roles and their grants in the dictionary tables. Each change method builds one or more
 * SQL-and-values arrays and passes them to the private Execute, which runs them in order through
 * OleDBHandler.ExecuteAll and reports only whether all of them succeeded. Field rights are set per
 * column, per table or per table type by the same Grant method, using a subquery that selects
 * ColumnIDs.
 */
namespace XPGrid.Public
{
	using System;
	using System.Collections;
	using System.Data;
	using DBHandler;

	/// <summary>
	/// CActor 角色（xpGrid_Actors 的一行）及其功能权限和字段权限。
	/// </summary>
	public class CActor
	{
		private int actorId;
		private string actorName = "";
		private string actorDes = "";
		private ArrayList permittedFuncs = new ArrayList();

		public int ActorId { get { return actorId; } set { actorId = value; } }
		public string ActorName { get { return actorName; } set { actorName = value; } }
		public string ActorDes { get { return actorDes; } set { actorDes = value; } }
		/// <summary>角色的功能（CFunAssign），由 UpdatePermittedFunctions 保存</summary>
		public ArrayList PermittedFuncs { get { return permittedFuncs; } set { permittedFuncs = value; } }

		public CActor()
		{
		}

		/// <summary>
		/// 读出 ActorID 对应的角色
		/// </summary>
		public CActor(int actorID)
		{
			actorId = actorID;
			DataTable dt = OleDBHandler.QueryTable("select * from xpGrid_Actors where ActorID = ?", actorID);
			if(dt.Rows.Count > 0)
				Load(dt.Rows[0]);
		}

		private void Load(DataRow row)
		{
			actorId = Convert.ToInt32(row["ActorID"]);
			actorName = row["ActorName"].ToString();
			actorDes = row["ActorDes"].ToString();
		}

		/// <summary>
		/// 全部角色（CActor），按 ActorID 排序
		/// </summary>
		public ArrayList GetAllActors()
		{
			ArrayList list = new ArrayList();
			foreach(DataRow row in OleDBHandler.QueryTable("select * from xpGrid_Actors order by ActorID").Rows)
			{
				CActor actor = new CActor();
				actor.Load(row);
				list.Add(actor);
			}
			return list;
		}

		#region 角色维护
		public bool AddActor()
		{
			// ActorID is left out, so the database supplies it, and this instance's ActorId is not
			// updated.
			return Execute(new object[] { "insert into xpGrid_Actors (ActorName, ActorDes) values (?, ?)", actorName, actorDes });
		}

		public bool UpdateActor()
		{
			return Execute(new object[] { "update xpGrid_Actors set ActorName = ?, ActorDes = ? where ActorID = ?", actorName, actorDes, actorId });
		}

		/// <summary>
		/// 删除角色及其功能权限和字段权限
		/// </summary>
		public bool DeleteActor()
		{
			// The funcs and rights rows are deleted before the actor row they refer to.
			return Execute(new object[] { "delete from xpGrid_ActorFuncs where ActorID = ?", actorId },
				new object[] { "delete from xpGrid_FieldRights where ActorID = ?", actorId },
				new object[] { "delete from xpGrid_Actors where ActorID = ?", actorId });
		}
		#endregion

		#region 功能权限
		/// <summary>
		/// 角色拥有的功能代码（string）
		/// </summary>
		public ArrayList GetPermittedFunctions()
		{
			ArrayList list = new ArrayList();
			foreach(DataRow row in OleDBHandler.QueryTable("select FuncCode from xpGrid_ActorFuncs where ActorID = ?", actorId).Rows)
			{
				list.Add(row["FuncCode"].ToString().Trim());
			}
			return list;
		}

		/// <summary>
		/// 以 PermittedFuncs 替换角色的全部功能
		/// </summary>
		public bool UpdatePermittedFunctions()
		{
			ArrayList statements = new ArrayList();
			// The old set is deleted first, so an empty PermittedFuncs leaves the role with no
			// functions.
			statements.Add(new object[] { "delete from xpGrid_ActorFuncs where ActorID = ?", actorId });
			foreach(CFunAssign assign in permittedFuncs)
			{
				// Every element must be a CFunAssign; its own ActorID is ignored and this role's
				// ID is used.
				statements.Add(new object[] { "insert into xpGrid_ActorFuncs (ActorID, FuncCode) values (?, ?)", actorId, assign.FuncCode });
			}
			return Execute((object[][])statements.ToArray(typeof(object[])));
		}
		#endregion

		#region 字段权限（ColRight：1 查看，2 编辑）
		private const string FieldsOfTable = "select ColumnID from xpGrid_Fields where TableName = ?";
		private const string FieldsOfType = "select ColumnID from xpGrid_Fields where TableName in (select TableName from xpGrid_Tables where TableType = ?)";

		public bool AddFieldPermission(int columnID, int right)
		{
			return Grant("select ColumnID from xpGrid_Fields where ColumnID = ?", columnID, right);
		}

		public bool AddFieldPermission(string tableName, int right)
		{
			return Grant(FieldsOfTable, tableName, right);
		}

		public bool AddFieldPermissionByTableType(int typeID, int right)
		{
			return Grant(FieldsOfType, typeID, right);
		}

		public bool DeleteFieldPermission(int columnID)
		{
			return Execute(new object[] { "delete from xpGrid_FieldRights where ActorID = ? and ColumnID = ?", actorId, columnID });
		}

		/// <summary>
		/// 删除表中该级别及以上的字段权限，1 即全部删除
		/// </summary>
		public bool DeleteTablePermission(string tableName, int right)
		{
			// Values follow the ? order: actor, level, table. Level 2 removes only edit rights and
			// keeps view rights.
			return Execute(new object[] { "delete from xpGrid_FieldRights where ActorID = ? and ColRight >= ? and ColumnID in (" + FieldsOfTable + ")", actorId, right, tableName });
		}

		public bool DeleteFieldPermissionByTableType(int typeID)
		{
			return Execute(new object[] { "delete from xpGrid_FieldRights where ActorID = ? and ColumnID in (" + FieldsOfType + ")", actorId, typeID });
		}

		/// <summary>
		/// 将 fields 查询出的字段的权限设为 right
		/// </summary>
		private bool Grant(string fields, object key, int right)
		{
			// Deleting first ensures each column ends with exactly one right row. For example,
			// AddFieldPermission("Orders", 2) gives every Orders column a ColRight of 2. An
			// unknown key matches nothing and still returns true.
			return Execute(new object[] { "delete from xpGrid_FieldRights where ActorID = ? and ColumnID in (" + fields + ")", actorId, key },
				new object[] { "insert into xpGrid_FieldRights (ActorID, ColumnID, ColRight) select ?, ColumnID, ? from xpGrid_Fields where ColumnID in (" + fields + ")", actorId, right, key });
		}
		#endregion

		/// <summary>
		/// 依次执行语句（每个为 SQL 和它的参数值），数据库全部接受时返回 true
		/// </summary>
		private static bool Execute(params object[][] statements)
		{
			// The exception itself is discarded, so callers see only true or false.
			return OleDBHandler.ExecuteAll(statements) == null;
		}
	}
}
