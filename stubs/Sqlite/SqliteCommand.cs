// Stand-in for Mono.Data.Sqlite: a command on a real database file, handed on to Microsoft.Data.Sqlite.
using System.Data;
using System.Data.Common;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteCommand : DbCommand
    {
        private readonly Ms.SqliteCommand inner = new Ms.SqliteCommand();
        private readonly SqliteParameterCollection parameters;
        private SqliteConnection connection;

        public SqliteCommand() : this(null, null)
        {
        }

        public SqliteCommand(string commandText) : this(commandText, null)
        {
        }

        public SqliteCommand(string commandText, SqliteConnection connection)
        {
            parameters = new SqliteParameterCollection(inner.Parameters);
            CommandText = commandText;
            Connection = connection;
        }

        public override string CommandText
        {
            get { return inner.CommandText; }
            set { inner.CommandText = value ?? ""; }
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

        public new SqliteConnection Connection
        {
            get { return connection; }
            set
            {
                connection = value;
                inner.Connection = value != null ? value.Inner : null;
            }
        }

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (SqliteConnection)value; }
        }

        public new SqliteParameterCollection Parameters
        {
            get { return parameters; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return parameters; }
        }

        /// <summary>
        /// Microsoft.Data.Sqlite throws on execute unless this is set to the connection's open
        /// transaction; Mono.Data.Sqlite runs the command without it.
        /// </summary>
        protected override DbTransaction DbTransaction
        {
            get { return inner.Transaction; }
            set { inner.Transaction = (Ms.SqliteTransaction)value; }
        }

        public override bool DesignTimeVisible
        {
            get { return inner.DesignTimeVisible; }
            set { inner.DesignTimeVisible = value; }
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return inner.UpdatedRowSource; }
            set { inner.UpdatedRowSource = value; }
        }

        public override void Cancel()
        {
            inner.Cancel();
        }

        public override void Prepare()
        {
            inner.Prepare();
        }

        public new SqliteParameter CreateParameter()
        {
            return new SqliteParameter();
        }

        protected override DbParameter CreateDbParameter()
        {
            return CreateParameter();
        }

        public override int ExecuteNonQuery()
        {
            return inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return inner.ExecuteScalar();
        }

        public new SqliteDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new SqliteDataReader ExecuteReader(CommandBehavior behavior)
        {
            return new SqliteDataReader(inner.ExecuteReader(behavior));
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
