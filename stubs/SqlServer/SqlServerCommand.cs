// Stand-in for SQL Server's command: it runs on MariaDB through MySqlConnector after turning the
// T-SQL forms that the site sends and MariaDB lacks into MariaDB's own.
namespace SqlServer
{
	using System;
	using System.Data;
	using System.Data.Common;
	using System.Text.RegularExpressions;
	using MySqlConnector;

	public sealed class SqlServerCommand : DbCommand
	{
		private readonly MySqlCommand inner = new MySqlCommand();
		private SqlServerConnection connection;
		private DbTransaction transaction;
		private string commandText = "";

		/// <summary>
		/// exec NAME args becomes CALL NAME(args); in a table's DDL, IDENTITY becomes AUTO_INCREMENT
		/// with the key MariaDB demands of it, and ALTER COLUMN becomes MODIFY COLUMN.
		/// </summary>
		public static string Rewrite(string sql)
		{
			Match exec = Regex.Match(sql, @"^\s*exec(?:ute)?\s+(\w+)\s*(.*?)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if(exec.Success)
				return "CALL " + exec.Groups[1].Value + "(" + exec.Groups[2].Value + ")";
			if(Regex.IsMatch(sql, @"^\s*(CREATE|ALTER)\s+TABLE\b", RegexOptions.IgnoreCase))
			{
				// A column that is altered keeps the key it was given when it was made.
				bool alter = Regex.IsMatch(sql, @"\bALTER\s+COLUMN\b", RegexOptions.IgnoreCase);
				sql = Regex.Replace(sql, @"\bIDENTITY\b", alter ? "AUTO_INCREMENT" : "AUTO_INCREMENT UNIQUE", RegexOptions.IgnoreCase);
				sql = Regex.Replace(sql, @"\bALTER\s+COLUMN\b", "MODIFY COLUMN", RegexOptions.IgnoreCase);
			}
			return sql;
		}

		public override string CommandText
		{
			get { return commandText; }
			set { commandText = value == null ? "" : value; }
		}

		public override int CommandTimeout
		{
			get { return inner.CommandTimeout; }
			set { inner.CommandTimeout = value; }
		}

		public override CommandType CommandType
		{
			get { return inner.CommandType; }
			set { inner.CommandType = value; }
		}

		public override bool DesignTimeVisible
		{
			get { return false; }
			set { }
		}

		public override UpdateRowSource UpdatedRowSource
		{
			get { return inner.UpdatedRowSource; }
			set { inner.UpdatedRowSource = value; }
		}

		protected override DbConnection DbConnection
		{
			get { return connection; }
			set
			{
				connection = (SqlServerConnection)value;
				inner.Connection = connection == null ? null : connection.Inner;
			}
		}

		protected override DbParameterCollection DbParameterCollection
		{
			get { return inner.Parameters; }
		}

		protected override DbTransaction DbTransaction
		{
			get { return transaction; }
			set
			{
				transaction = value;
				inner.Transaction = (MySqlTransaction)value;
			}
		}

		public override void Cancel()
		{
			inner.Cancel();
		}

		public override void Prepare()
		{
		}

		protected override DbParameter CreateDbParameter()
		{
			return inner.CreateParameter();
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			inner.CommandText = Rewrite(commandText);
			return inner.ExecuteReader(behavior);
		}

		public override int ExecuteNonQuery()
		{
			inner.CommandText = Rewrite(commandText);
			return inner.ExecuteNonQuery();
		}

		public override object ExecuteScalar()
		{
			inner.CommandText = Rewrite(commandText);
			return inner.ExecuteScalar();
		}
	}
}
