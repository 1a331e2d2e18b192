/*
 * Fetches all contest entries of one group as a list of ContestModel, stored in Scores before the
 * success callback receives this request.
 */
using System.Collections.Generic;
using System.Text;
using Welnevan.Model.Contest;

namespace Welnevan.Controller.Services.HttpService.Requests
{
	public class GetContestGroupScoresRequest : HttpRequest, IExtendedRequest
	{
		public static readonly string Method = "contest";

		public readonly string GroupName;
		public List<ContestModel> Scores {get;set;}
		
		public GetContestGroupScoresRequest(string groupName) : base(null, Method)
		{
			GroupName = groupName;
		}
		
		public override void OnSuccess(string rawJson)
		{
			Scores = JSON.Parse<List<ContestModel>>(rawJson);
			SuccessCallback.DynamicInvoke(this);
		}
		
		public string CreatePath(Parameters parameters)
		{
			// Example: group "g1" gives awsApi + "contest/g1/". With no Body, HttpService sends it
			// as GET unless it is marked compressed or PostData is set.
			return new StringBuilder(parameters.awsApi)
				.Append(Method)
				.Append("/")
				.Append(GroupName)
				.Append("/").ToString();
		}
	}
}
