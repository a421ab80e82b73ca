namespace XPGrid.Public
{
	using System;
	using System.Data;

	/// <summary>
	/// CFuncFrame 系统功能（xpGrid_Functions）。
	/// </summary>
	public class CFuncFrame
	{
		/// <summary>
		/// 全部功能，按 FuncCode 排序
		/// </summary>
		public DataView GetFunctions()
		{
			return XPGrid.DBStruct.CDBTable.Query("select * from xpGrid_Functions order by FuncCode").DefaultView;
		}
	}
}
