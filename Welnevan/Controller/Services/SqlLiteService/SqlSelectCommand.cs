/*
 * Runs a SELECT and passes each row, in reader order, to the subclass's Read before the provider
 * calls Complete.
 */
using System.Data;

namespace Welnevan.Controller.Services.SqlLiteService {
    public abstract class SqlSelectCommand : SqlCommand, ISqlCommand {

        // Members
        public abstract string Query { get; set; }

        // Interface
        public void Execute(IDbConnection connection) {
            using (var command = connection.CreateCommand()) {
                command.CommandText = Query;
                // No values are passed, so the query must contain no "@name " placeholder, or
                // BindData would index an empty array.
                BindData(command);
                ReadSqlEvent(command);
            }
        }
        public abstract void Read(IDataRecord record);

        // Internal
        private void ReadSqlEvent(IDbCommand command) {
            using (var reader = command.ExecuteReader()) {
                while (reader.Read()) Read(reader);
            }
        }
    }
}
