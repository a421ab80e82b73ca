namespace XPGrid.Public
{
	using System;
	using System.Collections;

	/// <summary>
	/// TDataDictionary 应用程序的数据字典副本：按表名保存字段列表，首次使用时读入。
	/// </summary>
	public class TDataDictionary
	{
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
	}
}
