// Stand-in for System.Data.OleDb, which works on Windows only: just the members AlertManager calls,
// handing the real work on to SQLite through Microsoft.Data.Sqlite.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
	public enum OleDbType
	{
		Date,
		Integer,
		VarWChar
	}

	public class OleDbConnection
	{
		internal SqliteConnection Sqlite;

		public OleDbConnection(string connectionString)
		{
			Sqlite = new SqliteConnection(connectionString);
		}

		public void Open()
		{
			Sqlite.Open();
		}

		public void Close()
		{
			Sqlite.Close();
		}
	}

	public class OleDbParameter
	{
		public object Value;
	}

	public class OleDbParameterCollection : List<OleDbParameter>
	{
		public OleDbParameter Add(string name, OleDbType type)
		{
			OleDbParameter parameter = new OleDbParameter();
			Add(parameter);
			return parameter;
		}
	}

	public class OleDbCommand
	{
		private string sql;
		internal OleDbConnection Connection;
		public OleDbParameterCollection Parameters = new OleDbParameterCollection();

		public OleDbCommand(string sql, OleDbConnection connection)
		{
			this.sql = sql;
			Connection = connection;
		}

		// OleDb binds "?" markers by position, in the order the parameters were added; SQLite
		// binds them here by the names given in that order.
		internal SqliteCommand ToSqlite()
		{
			int n = 0;
			SqliteCommand command = new SqliteCommand(Regex.Replace(sql, @"\?", m => "@p" + n++), Connection.Sqlite);
			for (int i = 0; i < Parameters.Count; i++)
				command.Parameters.AddWithValue("@p" + i, Parameters[i].Value);
			return command;
		}

		public int ExecuteNonQuery()
		{
			return ToSqlite().ExecuteNonQuery();
		}
	}

	public class OleDbDataAdapter
	{
		public OleDbCommand SelectCommand;

		public OleDbDataAdapter(string sql, OleDbConnection connection)
		{
			SelectCommand = new OleDbCommand(sql, connection);
		}

		// Opens and closes the connection itself when it is closed, as OleDb does.
		public void Fill(DataSet dataSet, string tableName)
		{
			OleDbConnection connection = SelectCommand.Connection;
			bool closed = connection.Sqlite.State == ConnectionState.Closed;
			if (closed)
				connection.Open();
			try
			{
				DataTable table = dataSet.Tables[tableName] ?? dataSet.Tables.Add(tableName);
				using (SqliteDataReader reader = SelectCommand.ToSqlite().ExecuteReader())
					table.Load(reader);
			}
			finally
			{
				if (closed)
					connection.Close();
			}
		}
	}
}
