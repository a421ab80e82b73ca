/*
 * Immutable pair of a role ID and a function code that UpdatePermittedFunctions writes as role
 * grants.
 */
namespace XPGrid.Public
{
	using System;

	/// <summary>
	/// CFunAssign 授予角色的一项功能（xpGrid_ActorFuncs 的一行）。
	/// </summary>
	public class CFunAssign
	{
		private int actorID;
		private string funcCode;

		public int ActorID { get { return actorID; } }
		public string FuncCode { get { return funcCode; } }

		public CFunAssign(int actorID, string funcCode)
		{
			this.actorID = actorID;
			this.funcCode = funcCode;
		}
	}
}
