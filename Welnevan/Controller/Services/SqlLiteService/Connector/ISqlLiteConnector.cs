/*
 * Executes one ISqlCommand through the connector.
 */
namespace Welnevan.Controller.Services.SqlLiteService.Connector
{
	public interface ISqlLiteConnector
	{
		void Execute(ISqlCommand sqlCommand);
	}
}
