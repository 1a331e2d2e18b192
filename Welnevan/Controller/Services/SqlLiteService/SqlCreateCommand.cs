/*
 * Runs a schema statement after setting SQLite's auto_vacuum to full, both on the same connection.
 */
using System.Data;

namespace Welnevan.Controller.Services.SqlLiteService {

    public abstract class SqlCreateCommand : SqlCommand, ISqlCommand {
        public const string vacuumCommand = "PRAGMA auto_vacuum = 1";

        // Members
        public abstract string Query { get; set; }

        //  Interface
        public void Execute(IDbConnection connection) {
            using (var command = connection.CreateCommand()) {
                // SQLite applies a changed auto_vacuum mode only before the first table is created
                // or after a VACUUM, so this takes effect only on a fresh file.
                command.CommandText = vacuumCommand;
                command.ExecuteNonQuery();
            }
            using (var command = connection.CreateCommand()) {
                command.CommandText = Query;
                command.ExecuteNonQuery();
            }
        }
    }
}
