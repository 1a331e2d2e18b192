/*
 * Opens the SQLite file under a writable folder and runs each command on a fresh connection. The
 * lock serializes Execute, so only one command uses the connection field at a time. The connection
 * is closed and disposed after every command, even when the command throws.
 */
using System.IO;
using Mono.Data.Sqlite;

namespace Welnevan.Controller.Services.SqlLiteService.Connector {
    public class SqlLiteConnector : ISqlLiteConnector {
        public const string dbFileName = "picaStorage.db";
        public const string sqlAccessPrefix = "URI=file:";

        // Members
        private readonly object @lock = new object();
        private SqliteConnection connection;
        public string DBfileFullPath { get; internal set; }

        // Construction
        public SqlLiteConnector(string writablePath) {
            DBfileFullPath = Path.Combine(writablePath, dbFileName);
            // Creates an empty database file on first use so later opens find it.
            if (!File.Exists(DBfileFullPath)) SqliteConnection.CreateFile(DBfileFullPath);
        }

        // Interface
        public void Execute(ISqlCommand sqlCommand) {
            lock (@lock) {
                try {
                    OpenConnection();
                    // An exception from the command still reaches the caller, after the finally
                    // block has closed the connection.
                    sqlCommand.Execute(connection);
                } finally {
                    CloseAndDisposeConnection();
                }
            }
        }

        // Internal
        private void OpenConnection() {
            connection = new SqliteConnection(sqlAccessPrefix + DBfileFullPath);
            connection.Open();
        }
        private void CloseAndDisposeConnection() {
            // If building the connection threw, the field is still null here and the close is
            // skipped.
            if (connection != null) {
                connection.Close();
                connection.Dispose();
                connection = null;
            }
        }
    }
}
