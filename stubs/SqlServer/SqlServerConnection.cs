// Stand-in for SQL Server's connection: it opens a MariaDB connection through MySqlConnector.
namespace SqlServer
{
	using System;
	using System.Data;
	using System.Data.Common;
	using MySqlConnector;

	/// <summary>
	/// Hands every call to an inner MySqlConnector connection, so the connection string, commands
	/// and transactions all go to MariaDB rather than to SQL Server.
	/// </summary>
	public sealed class SqlServerConnection : DbConnection
	{
		internal readonly MySqlConnection Inner = new MySqlConnection();

		public override string ConnectionString
		{
			get { return Inner.ConnectionString; }
			set { Inner.ConnectionString = value; }
		}

		public override string Database
		{
			get { return Inner.Database; }
		}

		public override string DataSource
		{
			get { return Inner.DataSource; }
		}

		public override string ServerVersion
		{
			get { return Inner.ServerVersion; }
		}

		public override ConnectionState State
		{
			get { return Inner.State; }
		}

		public override void ChangeDatabase(string databaseName)
		{
			Inner.ChangeDatabase(databaseName);
		}

		public override void Open()
		{
			Inner.Open();
		}

		public override void Close()
		{
			Inner.Close();
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			return Inner.BeginTransaction(isolationLevel);
		}

		protected override DbCommand CreateDbCommand()
		{
			SqlServerCommand command = new SqlServerCommand();
			command.Connection = this;
			return command;
		}
	}
}
