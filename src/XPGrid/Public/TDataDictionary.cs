/*
 * Keeps an app-wide copy of each table's dictionary columns in a static table shared by every
 * instance, and reads a table from the database the first time it is asked for.
 * ClearSystemDictionary, called after structure changes, empties the copy. GetColumnsInfoForActor
 * always queries the database directly.
 */
namespace XPGrid.Public
{
	using System;
	using System.Collections;
	using System.Data;
	using DBHandler;
	using XPGrid.DBStruct;

	/// <summary>
	/// TDataDictionary 应用程序的数据字典副本：按表名保存字段列表，首次使用时读入。
	/// </summary>
	public class TDataDictionary
	{
		/// <summary>
		/// Static, so every request in the application shares one copy; access is locked on the
		/// table itself.
		/// </summary>
		private static Hashtable columnLists = new Hashtable();

		/// <summary>
		/// 清空副本，下次读取时重新从数据库读入
		/// </summary>
		public void ClearSystemDictionary()
		{
			lock(columnLists)
			{
				columnLists.Clear();
			}
		}

		/// <summary>
		/// 表的字典字段（CDBField），首次使用时从数据库读入
		/// </summary>
		public ArrayList GetColumnsInfo(string tableName)
		{
			lock(columnLists)
			{
				// Keys are lowercase, so "Orders" and "orders" share one entry. An empty list is
				// also stored, so a table without fields is not read again.
				ArrayList list = (ArrayList)columnLists[tableName.ToLower()];
				if(list == null)
				{
					list = new CDBTable().GetColumnsInfo(tableName);
					columnLists[tableName.ToLower()] = list;
				}
				// The shared list itself is returned, so callers must not change it.
				return list;
			}
		}

		/// <summary>
		/// 表中满足 condition 的字典字段（CDBField），ColRight 为该角色的权限，没有时为 0
		/// </summary>
		public ArrayList GetColumnsInfoForActor(string tableName, string condition, int actorID)
		{
			ArrayList list = new ArrayList();
			// condition is SQL over alias f and must have no ? marks, because only actorID and
			// tableName are bound, in that order.
			foreach(DataRow row in OleDBHandler.QueryTable("select f.*, r.ColRight from xpGrid_Fields f left join xpGrid_FieldRights r on r.ColumnID = f.ColumnID and r.ActorID = ? where f.TableName = ? and (" + condition + ") order by f.DisplayOrder, f.ColumnID", actorID, tableName).Rows)
			{
				list.Add(new CDBField(row));
			}
			return list;
		}
	}
}
