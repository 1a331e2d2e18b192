/*
 * Builds the request that stores a player's level under the levels method. The body carries only
 * the level, and the player id goes into the path; on success the request passes itself to the
 * success callback without reading the response.
 */
using System.Text;

namespace Welnevan.Controller.Services.HttpService.Requests
{
	public class UpdateLevelRequest : HttpRequest, IExtendedRequest
	{
		public static readonly string Method = "levels";

		private class UpdateLevelDto
		{
			public int level;
			public UpdateLevelDto(int level)
			{
				this.level = level;
			}
		}

		readonly string PlayerId;
		public readonly int Level;

		public UpdateLevelRequest(string playerId, int level) : base(null, Method)
		{
			PlayerId = playerId;
			Level = level;
			Body = new UpdateLevelDto(level);
		}

		public override void OnSuccess(string rawJson)
		{
			SuccessCallback.DynamicInvoke(this);
		}

		public string CreatePath(Parameters parameters)
		{
			// No separator is added after awsApi: awsApi "A" and player id "7" give "Alevels/7/",
			// so awsApi must carry its own trailing slash.
			return new StringBuilder(parameters.awsApi).Append(Method).Append("/").Append(PlayerId).Append("/").ToString();
		}
	}
}
