namespace XPGrid
{
	/// <summary>
	/// CSelectKind 表格取数方式：Custom 为由 CommandText 给出的语句。
	/// </summary>
	public enum CSelectKind
	{
		Custom
	}
}
