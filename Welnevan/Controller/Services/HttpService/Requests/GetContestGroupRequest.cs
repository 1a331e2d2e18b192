/*
 * Asks the contest endpoint which group a contest name belongs to, parses the JSON reply into
 * result, and passes this request to the success callback.
 */
using System.Text;

namespace Welnevan.Controller.Services.HttpService.Requests
{
	public class GetContestGroupRequest : HttpRequest, IExtendedRequest
	{
		public static readonly string Method = "contest";
		public PackedName result;

		public class PackedName
		{
			public string group_id;
		}

		public string GroupName
		{
			get { return result.group_id; }
		}

		readonly string Name;
		
		public GetContestGroupRequest(string name) : base(null, Method)
		{
			Name = name;
		}
		
		public override void OnSuccess(string rawJson)
		{
			result = JSON.Parse<PackedName>(rawJson);
			SuccessCallback.DynamicInvoke(this);
		}

		public string CreatePath(Parameters parameters)
		{
			// Example: the name "spring" gives awsApi + "contest/?name=spring".
			return new StringBuilder(parameters.awsApi)
				.Append(Method)
				.Append("/?name=").Append(Name)
				.ToString();
		}
	}
}
