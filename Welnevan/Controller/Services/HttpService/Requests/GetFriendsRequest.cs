/*
 * Posts a list of friend ids to the levels endpoint and parses the reply into verified friends.
 */
using System.Collections.Generic;
using System.Text;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.HttpService.Requests
{
	public class GetFriendsRequest : HttpRequest, IExtendedRequest
	{
		public static string METHOD = "levels";
		
		private class FriendIdsDto
		{
			public string ids;
			/// <summary>
			/// The ids are sent as one comma-separated string: ["a", "b"] becomes "a,b", and an
			/// empty list gives an empty string.
			/// </summary>
			public FriendIdsDto(List<string> friendsList) { ids = string.Join(",", friendsList.ToArray()); }
		}
		
		public List<VerifiedFriend> Friends { get; set; }
		
		public GetFriendsRequest(List<string> friendsList) : base(null, METHOD)
		{
			// A non-null Body routes the request to the JSON POST branch of HttpService.
			Body = new FriendIdsDto(friendsList);
		}
		
		public override void OnSuccess(string result)
		{
			Friends = JSON.Parse<List<VerifiedFriend>>(result);
			SuccessCallback.DynamicInvoke(this);
		}
		
		public string CreatePath(Parameters parameters)
		{
			return new StringBuilder(parameters.awsApi).Append(METHOD).Append("/").ToString();
		}
	}
}
