/*
 * Submits a player's contest score, name and timestamp as a ContestModel body to the group's
 * contest path; the reply is ignored.
 */
using System.Text;
using Welnevan.Model.Contest;

namespace Welnevan.Controller.Services.HttpService.Requests
{
	public class PutContestScoreRequest : HttpRequest, IExtendedRequest
	{
		public static readonly string Method = "contest";

		readonly string GroupName;
		
		public PutContestScoreRequest(string groupName, string playerId, int score, long timestamp, string name) : base(null, Method)
		{
			GroupName = groupName;
			Body = new ContestModel(playerId, score, timestamp, name);
		}
		
		public override void OnSuccess(string rawJson)
		{
			SuccessCallback.DynamicInvoke(this);
		}
		
		public string CreatePath(Parameters parameters)
		{
			// Same path as GetContestGroupScoresRequest; the Body sends it through the JSON POST
			// branch instead.
			return new StringBuilder(parameters.awsApi).Append(Method).Append("/").Append(GroupName).Append("/").ToString();
		}
	}
}
