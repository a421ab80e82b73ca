/*
 * Wraps one provider-independent database connection, built from the DBProvider and
 * ConnectionString app settings, and runs SQL with positional parameter values. CreateCommand
 * binds the values in order for ExecuteReader, Query and Execute. The static QueryTable and
 * ExecuteAll each build a fresh instance. ExecuteAll splits each statement array into its SQL and
 * its values and passes them to Execute.
 */
namespace DBHandler
{
	using System;
	using System.Configuration;
	using System.Data;
	using System.Data.Common;

	/// <summary>
	/// OleDBHandler 数据库访问类：每个实例持有一个连接，由 Web.config 的 DBProvider 和
	/// ConnectionString 创建。读取器打开它直到 Close；查询和命令只在执行时打开它，
	/// 所以未调用 Close 的实例不会占住连接池。
	/// </summary>
	public class OleDBHandler
	{
		private DbProviderFactory factory;
		private DbConnection connection;

		public OleDBHandler()
		{
			// DBProvider gives the factory's invariant name, so this one setting decides which
			// provider's connection, command and adapter classes are used.
			factory = DbProviderFactories.GetFactory(ConfigurationManager.AppSettings["DBProvider"]);
			connection = factory.CreateConnection();
			connection.ConnectionString = ConfigurationManager.AppSettings["ConnectionString"];
		}

		#region 执行语句
		/// <summary>
		/// 执行查询，返回读取器；读完后由调用者关闭
		/// </summary>
		public IDataReader ExecuteReader(string sql)
		{
			// The reader depends on the open connection, so the connection is left open here until
			// Close is called.
			if(connection.State != ConnectionState.Open)
				connection.Open();
			return CreateCommand(sql, null).ExecuteReader();
		}

		/// <summary>
		/// 执行查询，返回全部结果集
		/// </summary>
		public DataSet ExecuteWithQuery(string sql)
		{
			return Query(sql);
		}

		/// <summary>
		/// 执行带 ? 参数的查询，参数值按顺序给出
		/// </summary>
		public DataSet Query(string sql, params object[] values)
		{
			DbDataAdapter adapter = factory.CreateDataAdapter();
			adapter.SelectCommand = CreateCommand(sql, values);
			DataSet ds = new DataSet();
			// When the connection is closed, Fill opens it and closes it again, so Query leaves no
			// connection open.
			adapter.Fill(ds);
			return ds;
		}

		/// <summary>
		/// 执行带 ? 参数的命令，返回受影响的行数
		/// </summary>
		public int Execute(string sql, params object[] values)
		{
			// Execute closes only a connection it opened itself, so a connection opened by
			// ExecuteReader stays open.
			bool opened = connection.State != ConnectionState.Open;
			if(opened)
				connection.Open();
			try
			{
				return CreateCommand(sql, values).ExecuteNonQuery();
			}
			finally
			{
				if(opened)
					connection.Close();
			}
		}

		private DbCommand CreateCommand(string sql, object[] values)
		{
			DbCommand command = connection.CreateCommand();
			command.CommandText = sql;
			if(values != null)
			{
				foreach(object value in values)
				{
					DbParameter parameter = command.CreateParameter();
					// A null value is sent as DBNull.Value, the value the provider reads as SQL
					// NULL.
					parameter.Value = value == null ? DBNull.Value : value;
					// Parameters get no names, so they must be added in the same order as the ?
					// marks in the SQL.
					command.Parameters.Add(parameter);
				}
			}
			return command;
		}
		/// <summary>
		/// 用一个新的实例执行带 ? 参数的查询，返回第一个结果表
		/// </summary>
		public static DataTable QueryTable(string sql, params object[] values)
		{
			// Tables[0] assumes the statement returns a result set; with no result set there is no
			// table to index.
			return new OleDBHandler().Query(sql, values).Tables[0];
		}

		/// <summary>
		/// 用一个新的实例依次执行语句（每个为 SQL 和它的参数值），
		/// 返回数据库拒绝时的异常，全部接受时返回 null
		/// </summary>
		public static Exception ExecuteAll(params object[][] statements)
		{
			OleDBHandler dbh = null;
			try
			{
				dbh = new OleDBHandler();
				foreach(object[] statement in statements)
				{
					// Element 0 is the SQL and the rest are its values, so {"delete from T where
					// Id = ?", 5} runs with values {5}. An empty array gives length -1, and that
					// exception is returned.
					object[] values = new object[statement.Length - 1];
					Array.Copy(statement, 1, values, 0, values.Length);
					// Statements run one by one with no transaction, so statements that ran before
					// a failure stay applied.
					dbh.Execute((string)statement[0], values);
				}
				return null;
			}
			catch(Exception e)
			{
				return e;
			}
			finally
			{
				if(dbh != null)
					dbh.Close();
			}
		}
		#endregion

		public void Close()
		{
			connection.Close();
		}
	}
}
