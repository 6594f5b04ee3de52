// Stand-in for System.Data.OleDb with the Microsoft Jet 4.0 provider (Access .mdb files), whose
// Mono version throws NotImplementedException. Compiled into each assembly that uses OleDb, so that
// these types win over System.Data's (warning CS0436). The work goes to SQLite through
// Mono.Data.Sqlite: the Data Source of the Jet connection string names an SQLite file, and the Jet
// SQL is turned into SQLite's by JetSql.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	/// <summary>
	/// Only five of the real OleDbType members, with the same numbers.
	/// </summary>
	internal enum OleDbType
	{
		Integer = 3,
		Double = 5,
		Date = 7,
		Boolean = 11,
		VarWChar = 202
	}

	/// <summary>
	/// Carries only a message, unlike the real OleDbException, which also lists the provider's
	/// errors in its Errors collection.
	/// </summary>
	internal sealed class OleDbException : DbException
	{
		public OleDbException(string message) : base(message)
		{
		}
	}

	internal sealed class OleDbConnection : DbConnection
	{
		private string connectionString = "";
		private SqliteConnection sqlite;
		private ArrayList readers = new ArrayList();

		static OleDbConnection()
		{
			SqliteFunction.RegisterFunction(typeof(JetLike));
		}

		public OleDbConnection()
		{
		}

		public OleDbConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		public override string ConnectionString
		{
			get { return connectionString; }
			set { connectionString = value; }
		}

		public override string DataSource
		{
			get
			{
				DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
				builder.ConnectionString = connectionString;
				object path;
				builder.TryGetValue("Data Source", out path);
				return path == null ? "" : path.ToString();
			}
		}

		public override string Database { get { return ""; } }
		/// <summary>
		/// A fixed value, given even while the connection is closed, where the real class asks the
		/// open provider and throws when closed.
		/// </summary>
		public override string ServerVersion { get { return "04.00.0000"; } }
		public override ConnectionState State { get { return sqlite == null ? ConnectionState.Closed : ConnectionState.Open; } }

		internal SqliteConnection Sqlite { get { return sqlite; } }

		public override void Open()
		{
			if (sqlite != null)
				throw new InvalidOperationException("The connection is already open.");
			string path = DataSource;
			if (!File.Exists(path))
				throw new OleDbException("Could not find file '" + path + "'.");
			SqliteConnection connection = new SqliteConnection("Data Source=" + path);
			connection.Open();
			sqlite = connection;
		}

		/// <summary>
		/// Closes the readers left open on this connection first, as OleDb does, so that SQLite
		/// holds no lock once the connection is closed.
		/// </summary>
		public override void Close()
		{
			foreach (DbDataReader reader in readers)
				reader.Close();
			readers.Clear();
			if (sqlite != null)
				sqlite.Close();
			sqlite = null;
		}

		internal OleDbDataReader Track(OleDbDataReader reader)
		{
			readers.Add(reader);
			return reader;
		}

		protected override void Dispose(bool disposing)
		{
			Close();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Transactions are not supported here, unlike the real class, whose BeginTransaction
		/// starts one on the database.
		/// </summary>
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			throw new NotSupportedException();
		}

		public override void ChangeDatabase(string databaseName)
		{
			throw new NotSupportedException();
		}

		protected override DbCommand CreateDbCommand()
		{
			return new OleDbCommand("", this);
		}
	}

	internal sealed class OleDbCommand : DbCommand
	{
		private string commandText = "";
		private OleDbConnection connection;
		private OleDbParameterCollection parameters = new OleDbParameterCollection();
		private UpdateRowSource updatedRowSource = UpdateRowSource.None;

		public OleDbCommand()
		{
		}

		public OleDbCommand(string commandText)
		{
			this.commandText = commandText;
		}

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			this.commandText = commandText;
			this.connection = connection;
		}

		public override string CommandText
		{
			get { return commandText; }
			set { commandText = value; }
		}

		public new OleDbConnection Connection
		{
			get { return connection; }
			set { connection = value; }
		}

		protected override DbConnection DbConnection
		{
			get { return connection; }
			set { connection = (OleDbConnection)value; }
		}

		public new OleDbParameterCollection Parameters { get { return parameters; } }
		protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
		/// <summary>
		/// Transaction, timeout, command type and design-time flag are fixed and their setters
		/// ignore the value, whereas the real OleDbCommand stores each, accepts StoredProcedure and
		/// TableDirect, and is visible at design time by default.
		/// </summary>
		protected override DbTransaction DbTransaction { get { return null; } set { } }
		public override int CommandTimeout { get { return 30; } set { } }
		public override CommandType CommandType { get { return CommandType.Text; } set { } }
		public override bool DesignTimeVisible { get { return false; } set { } }

		public override UpdateRowSource UpdatedRowSource
		{
			get { return updatedRowSource; }
			set { updatedRowSource = value; }
		}

		public override void Cancel()
		{
		}

		public override void Prepare()
		{
		}

		protected override DbParameter CreateDbParameter()
		{
			return new OleDbParameter();
		}

		/// <summary>
		/// The SQLite command for this Jet command: the SQL translated, the positional parameters
		/// bound in order to @p0, @p1...
		/// </summary>
		private SqliteCommand Build()
		{
			if (connection == null || connection.State != ConnectionState.Open)
				throw new InvalidOperationException("The command needs an open connection.");
			SqliteCommand command = connection.Sqlite.CreateCommand();
			command.CommandText = JetSql.Translate(commandText);
			for (int i = 0; i < parameters.Count; i++)
				command.Parameters.Add(new SqliteParameter("@p" + i, JetSql.Value(parameters[i].Value)));
			return command;
		}

		public new OleDbDataReader ExecuteReader()
		{
			return (OleDbDataReader)ExecuteDbDataReader(CommandBehavior.Default);
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			SqliteCommand command = Build();
			try
			{
				return connection.Track(new OleDbDataReader(command, command.ExecuteReader(behavior)));
			}
			catch (SqliteException e)
			{
				command.Dispose();
				throw new OleDbException(e.Message);
			}
		}

		public override int ExecuteNonQuery()
		{
			using (SqliteCommand command = Build())
			{
				try
				{
					return command.ExecuteNonQuery();
				}
				catch (SqliteException e)
				{
					throw new OleDbException(e.Message);
				}
			}
		}

		public override object ExecuteScalar()
		{
			using (SqliteCommand command = Build())
			{
				try
				{
					return command.ExecuteScalar();
				}
				catch (SqliteException e)
				{
					throw new OleDbException(e.Message);
				}
			}
		}
	}

	internal sealed class OleDbParameter : DbParameter
	{
		private string parameterName = "";
		private OleDbType oleDbType = OleDbType.VarWChar;
		private int size;
		private ParameterDirection direction = ParameterDirection.Input;
		private bool isNullable;
		private string sourceColumn = "";
		private bool sourceColumnNullMapping;
		private DataRowVersion sourceVersion = DataRowVersion.Current;
		private object value;

		public OleDbParameter()
		{
		}

		public OleDbParameter(string name, object value)
		{
			parameterName = name;
			this.value = value;
		}

		public OleDbParameter(string name, OleDbType dataType, int size, string srcColumn)
		{
			parameterName = name;
			oleDbType = dataType;
			this.size = size;
			sourceColumn = srcColumn;
		}

		public OleDbParameter(string parameterName, OleDbType dbType, int size, ParameterDirection direction, bool isNullable, byte precision, byte scale, string srcColumn, DataRowVersion srcVersion, object value)
			: this(parameterName, dbType, size, srcColumn)
		{
			this.direction = direction;
			this.isNullable = isNullable;
			Precision = precision;
			Scale = scale;
			sourceVersion = srcVersion;
			this.value = value;
		}

		public OleDbType OleDbType
		{
			get { return oleDbType; }
			set { oleDbType = value; }
		}

		/// <summary>
		/// DbType always reads Object and ignores a set, where the real parameter maps it to and
		/// from OleDbType.
		/// </summary>
		public override DbType DbType { get { return DbType.Object; } set { } }
		public override ParameterDirection Direction { get { return direction; } set { direction = value; } }
		public override bool IsNullable { get { return isNullable; } set { isNullable = value; } }
		public override string ParameterName { get { return parameterName; } set { parameterName = value; } }
		public override int Size { get { return size; } set { size = value; } }
		public override string SourceColumn { get { return sourceColumn; } set { sourceColumn = value; } }
		public override bool SourceColumnNullMapping { get { return sourceColumnNullMapping; } set { sourceColumnNullMapping = value; } }
		public override DataRowVersion SourceVersion { get { return sourceVersion; } set { sourceVersion = value; } }
		public override object Value { get { return value; } set { this.value = value; } }

		public override void ResetDbType()
		{
		}
	}

	internal sealed class OleDbParameterCollection : DbParameterCollection
	{
		private ArrayList items = new ArrayList();

		public OleDbParameter Add(OleDbParameter value)
		{
			items.Add(value);
			return value;
		}

		public new OleDbParameter this[int index] { get { return (OleDbParameter)items[index]; } }

		/// <summary>
		/// No checks here: the real collection throws on a null value or on one that is not an
		/// OleDbParameter, and both get through in this stub.
		/// </summary>
		public override int Add(object value) { return items.Add(value); }
		public override void AddRange(Array values) { items.AddRange(values); }
		public override void Clear() { items.Clear(); }
		public override bool Contains(object value) { return items.Contains(value); }
		public override bool Contains(string value) { return IndexOf(value) != -1; }
		public override void CopyTo(Array array, int index) { items.CopyTo(array, index); }
		public override int Count { get { return items.Count; } }
		public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
		public override int IndexOf(object value) { return items.IndexOf(value); }
		public override void Insert(int index, object value) { items.Insert(index, value); }
		public override void Remove(object value) { items.Remove(value); }
		public override void RemoveAt(int index) { items.RemoveAt(index); }
		public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
		public override object SyncRoot { get { return items.SyncRoot; } }
		protected override DbParameter GetParameter(int index) { return (DbParameter)items[index]; }
		protected override DbParameter GetParameter(string parameterName) { return (DbParameter)items[IndexOf(parameterName)]; }
		protected override void SetParameter(int index, DbParameter value) { items[index] = value; }
		protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = value; }

		public override int IndexOf(string parameterName)
		{
			for (int i = 0; i < items.Count; i++)
				if (((DbParameter)items[i]).ParameterName == parameterName)
					return i;
			return -1;
		}
	}

	internal delegate void OleDbRowUpdatedEventHandler(object sender, OleDbRowUpdatedEventArgs e);

	internal sealed class OleDbRowUpdatedEventArgs : RowUpdatedEventArgs
	{
		public OleDbRowUpdatedEventArgs(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
			: base(dataRow, command, statementType, tableMapping)
		{
		}

		public new OleDbCommand Command { get { return (OleDbCommand)base.Command; } }
	}

	/// <summary>
	/// Fill, Update and TableMappings are DbDataAdapter's own, working through the commands above.
	/// </summary>
	internal sealed class OleDbDataAdapter : DbDataAdapter
	{
		/// <summary>
		/// Only RowUpdated exists, whereas the real adapter also raises RowUpdating before each row
		/// is sent.
		/// </summary>
		public event OleDbRowUpdatedEventHandler RowUpdated;

		public new OleDbCommand SelectCommand { get { return (OleDbCommand)base.SelectCommand; } set { base.SelectCommand = value; } }
		public new OleDbCommand InsertCommand { get { return (OleDbCommand)base.InsertCommand; } set { base.InsertCommand = value; } }
		public new OleDbCommand UpdateCommand { get { return (OleDbCommand)base.UpdateCommand; } set { base.UpdateCommand = value; } }
		public new OleDbCommand DeleteCommand { get { return (OleDbCommand)base.DeleteCommand; } set { base.DeleteCommand = value; } }

		protected override RowUpdatedEventArgs CreateRowUpdatedEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
		{
			return new OleDbRowUpdatedEventArgs(dataRow, command, statementType, tableMapping);
		}

		protected override void OnRowUpdated(RowUpdatedEventArgs value)
		{
			if (RowUpdated != null)
				RowUpdated(this, (OleDbRowUpdatedEventArgs)value);
		}
	}

	internal sealed class OleDbDataReader : DbDataReader
	{
		private SqliteCommand command;
		private SqliteDataReader reader;

		internal OleDbDataReader(SqliteCommand command, SqliteDataReader reader)
		{
			this.command = command;
			this.reader = reader;
		}

		public override void Close()
		{
			reader.Close();
			command.Dispose();
		}

		public override bool Read()
		{
			try
			{
				return reader.Read();
			}
			catch (SqliteException e)
			{
				throw new OleDbException(e.Message);
			}
		}

		public override int Depth { get { return reader.Depth; } }
		public override int FieldCount { get { return reader.FieldCount; } }
		public override bool HasRows { get { return reader.HasRows; } }
		public override bool IsClosed { get { return reader.IsClosed; } }
		public override int RecordsAffected { get { return reader.RecordsAffected; } }
		public override object this[int ordinal] { get { return reader[ordinal]; } }
		public override object this[string name] { get { return reader[name]; } }
		public override bool GetBoolean(int ordinal) { return reader.GetBoolean(ordinal); }
		public override byte GetByte(int ordinal) { return reader.GetByte(ordinal); }
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override char GetChar(int ordinal) { return reader.GetChar(ordinal); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override string GetDataTypeName(int ordinal) { return reader.GetDataTypeName(ordinal); }
		public override DateTime GetDateTime(int ordinal) { return reader.GetDateTime(ordinal); }
		public override decimal GetDecimal(int ordinal) { return reader.GetDecimal(ordinal); }
		public override double GetDouble(int ordinal) { return reader.GetDouble(ordinal); }
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
		public override Type GetFieldType(int ordinal) { return reader.GetFieldType(ordinal); }
		public override float GetFloat(int ordinal) { return reader.GetFloat(ordinal); }
		public override Guid GetGuid(int ordinal) { return reader.GetGuid(ordinal); }
		public override short GetInt16(int ordinal) { return reader.GetInt16(ordinal); }
		public override int GetInt32(int ordinal) { return reader.GetInt32(ordinal); }
		public override long GetInt64(int ordinal) { return reader.GetInt64(ordinal); }
		public override string GetName(int ordinal) { return reader.GetName(ordinal); }
		public override int GetOrdinal(string name) { return reader.GetOrdinal(name); }
		public override DataTable GetSchemaTable() { return reader.GetSchemaTable(); }
		public override string GetString(int ordinal) { return reader.GetString(ordinal); }
		public override object GetValue(int ordinal) { return reader.GetValue(ordinal); }
		public override int GetValues(object[] values) { return reader.GetValues(values); }
		public override bool IsDBNull(int ordinal) { return reader.IsDBNull(ordinal); }
		public override bool NextResult() { return reader.NextResult(); }
	}
}
