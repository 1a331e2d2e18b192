// Stand-in for Mono.Data.Sqlite: a connection to a real database file, handed on to Microsoft.Data.Sqlite.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteConnection : DbConnection
    {
        private readonly Ms.SqliteConnection inner = new Ms.SqliteConnection();
        private string connectionString = "";

        public SqliteConnection()
        {
        }

        public SqliteConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal Ms.SqliteConnection Inner
        {
            get { return inner; }
        }

        // Mono's form ("URI=file:path;Version=3" or "Data Source=path"); handed on as Microsoft's form.
        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value ?? "";
                inner.ConnectionString = Translate(connectionString);
            }
        }

        public override string Database
        {
            get { return inner.Database; }
        }

        public override string DataSource
        {
            get { return inner.DataSource; }
        }

        public override string ServerVersion
        {
            get { return inner.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return inner.State; }
        }

        // Makes an empty file, which SQLite takes as a new database.
        public static void CreateFile(string databaseFileName)
        {
            using (File.Create(databaseFileName))
            {
            }
        }

        // The rollback journal is kept in memory: the app's folder holds the database file alone, and no side file
        // comes and goes there while a background thread of the app writes.
        public override void Open()
        {
            inner.Open();
            using (var pragma = inner.CreateCommand())
            {
                pragma.CommandText = "PRAGMA journal_mode=MEMORY;";
                pragma.ExecuteNonQuery();
            }
        }

        public override void Close()
        {
            inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            inner.ChangeDatabase(databaseName);
        }

        public new SqliteCommand CreateCommand()
        {
            return new SqliteCommand(null, this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return inner.BeginTransaction(isolationLevel);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }

        // Mono's keys: "URI" (file:path), "Data Source", "Read Only"; others (Version, ...) have no Microsoft counterpart.
        // Pooling is off, as in Mono: a closed connection lets go of its file.
        private static string Translate(string monoConnectionString)
        {
            // The database file is made by CreateFile (as the game does before opening it); one that is gone is not
            // made again, so the background work of an app that has ended cannot bring its folder back.
            var builder = new Ms.SqliteConnectionStringBuilder { Pooling = false, Mode = Ms.SqliteOpenMode.ReadWrite };
            foreach (var part in monoConnectionString.Split(';'))
            {
                var eq = part.IndexOf('=');
                if (eq < 0)
                {
                    continue;
                }
                var key = part.Substring(0, eq).Trim().ToLowerInvariant();
                var value = part.Substring(eq + 1).Trim();
                if (key == "uri")
                {
                    builder.DataSource = FromUri(value);
                }
                else if (key == "data source" || key == "datasource")
                {
                    builder.DataSource = value;
                }
                else if (key == "read only" && string.Equals(value, "true", StringComparison.OrdinalIgnoreCase))
                {
                    builder.Mode = Ms.SqliteOpenMode.ReadOnly;
                }
            }
            return builder.ToString();
        }

        private static string FromUri(string uri)
        {
            if (uri.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                return uri.Substring("file://".Length);
            }
            if (uri.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                return uri.Substring("file:".Length);
            }
            return uri;
        }
    }
}
