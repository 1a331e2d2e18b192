/*
 * Base for all commands: it gives them a no-op Complete and binding of parameters by position.
 */
using System.Data;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Welnevan.Controller.Services.SqlLiteService {

    public abstract class SqlCommand {
        public virtual void Complete() { }

        protected void BindData(IDbCommand command, params object[] parameters) {
            var commandText = command.CommandText;
            var index = 0;
            // Each placeholder such as "@id " must be followed by a space. The nth match takes
            // parameters[n], so the array needs at least as many entries as there are matches.
            foreach (Match match in Regex.Matches(commandText, @"(\@\w+) ")) {
                command.Parameters.Add(new SqliteParameter(match.Groups[1].Value, parameters[index]));
                index++;
            }
        }
    }
}
