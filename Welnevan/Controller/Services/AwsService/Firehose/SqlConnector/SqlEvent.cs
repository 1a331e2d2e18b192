/*
 * Holds one record: its id, the target stream name and its text content, all set once by the
 * constructor.
 */
namespace Welnevan.Controller.Services.AwsService.Firehose.SqlConnector {

  public class SqlEvent {
    public string Id;
    public string Stream;
    public string Content;

    public SqlEvent(string id, string stream, string content) {
      Id = id;
      Stream = stream;
      Content = content;
    }
  }
}
