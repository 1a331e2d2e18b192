/*
 * Keeps stream and content event pairs in a local SQL database, reading them with Select and
 * removing them by row id.
 */
namespace Welnevan.Controller.Services.AwsService.Firehose.SqlConnector
{
	public interface IEventConnector
	{
		void CreateOrOpenDatabase ();

		SqlEvent Select ();

		void Insert (string eventStream, string eventContent);

		void Delete (string rowId);
	}
}
