// Stand-in for SQL Server's ADO.NET provider: a DbProviderFactory that hands every call to
// MariaDB through MySqlConnector. Its command rewrites the few T-SQL forms the site sends.
namespace SqlServer
{
	using System;
	using System.Data.Common;
	using MySqlConnector;

	/// <summary>
	/// The factory that Web.config registers under system.data/DbProviderFactories.
	/// </summary>
	public sealed class SqlServerFactory : DbProviderFactory
	{
		public static readonly SqlServerFactory Instance = new SqlServerFactory();

		public override DbConnection CreateConnection()
		{
			return new SqlServerConnection();
		}

		public override DbCommand CreateCommand()
		{
			return new SqlServerCommand();
		}

		public override DbDataAdapter CreateDataAdapter()
		{
			return new SqlServerDataAdapter();
		}

		public override DbParameter CreateParameter()
		{
			return new MySqlParameter();
		}
	}

	/// <summary>
	/// A data adapter whose Fill runs the stand-in's commands.
	/// </summary>
	public sealed class SqlServerDataAdapter : DbDataAdapter
	{
	}
}
