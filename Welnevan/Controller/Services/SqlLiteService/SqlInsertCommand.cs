/*
 * Runs an insert statement with parameters bound by position, but only while the database is below
 * 5 MiB. At or above that the write is skipped without error, and Execute returns normally, so
 * Complete still follows.
 */
using System.Data;

namespace Welnevan.Controller.Services.SqlLiteService {

    public abstract class SqlInsertCommand : SqlCommand, ISqlCommand {
        /// <summary>
        /// 5 × 1024 × 1024 = 5,242,880 bytes.
        /// </summary>
        public const long maxDbSize = 5
                                      * 1024
                                      * 1024;
        public const string pageCountCommand = "PRAGMA page_count;";
        public const string pageSizeCommand = "PRAGMA page_size;";

        // Members
        public abstract string Query { get; set; }
        public abstract object[] Parameters { get; set; }

        // Interface
        public void Execute(IDbConnection connection) {
            if (CanPutEvent(connection))
                using (var command = connection.CreateCommand()) {
                    command.CommandText = Query;
                    BindData(command, Parameters);
                    command.ExecuteNonQuery();
                }
        }

        // Internal
        private bool CanPutEvent(IDbConnection connection) { return DatabaseSize(connection) < maxDbSize; }
        private long DatabaseSize(IDbConnection connection) {
            var pageCount = 0L;
            var pageSize = 0L;
            using (var command = connection.CreateCommand()) {
                command.CommandText = pageCountCommand;
                pageCount = ReadLong(command);
                command.CommandText = pageSizeCommand;
                pageSize = ReadLong(command);
            }
            // Size in bytes is page count times page size. For example, 1,280 pages of 4,096 bytes
            // is exactly 5,242,880, which is not below the limit, so the insert is skipped.
            return pageCount * pageSize;
        }
        /// <summary>
        /// Keeps the first column of the last row read; with no rows the result is 0.
        /// </summary>
        private long ReadLong(IDbCommand command) {
            var value = 0L;
            using (var reader = command.ExecuteReader()) {
                while (reader.Read()) value = reader.GetInt64(0);
            }
            return value;
        }
    }
}
