/*
 * A database command run against an IDbConnection, with a separate Complete step.
 */
using System.Data;

namespace Welnevan.Controller.Services.SqlLiteService
{
	public interface ISqlCommand
	{
		void Execute(IDbConnection connection);
		void Complete();
	}
}
