/*
 * Runs a statement that returns no rows and binds no parameters, so any values must already be in
 * the query text.
 */
using System.Data;

namespace Welnevan.Controller.Services.SqlLiteService {

    public abstract class SqlQueryCommand : SqlCommand, ISqlCommand {

        // Members
        public abstract string Query { get; set; }

        // Interface
        public void Execute(IDbConnection connection) {
            using (var command = connection.CreateCommand()) {
                command.CommandText = Query;
                command.ExecuteNonQuery();
            }
        }
    }
}
