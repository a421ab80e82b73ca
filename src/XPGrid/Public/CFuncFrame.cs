namespace XPGrid.Public
{
	using System;
	using System.Data;
	using DBHandler;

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
			return OleDBHandler.QueryTable("select * from xpGrid_Functions order by FuncCode").DefaultView;
		}
	}
}
