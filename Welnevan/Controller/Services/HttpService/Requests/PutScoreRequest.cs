/*
 * Submits a player's score for a level to the ranks endpoint, with the player id in the path and
 * the level and score in the JSON body; the reply body is ignored.
 */
using System.Text;

namespace Welnevan.Controller.Services.HttpService.Requests
{
	public class PutScoreRequest : HttpRequest, IExtendedRequest
	{
		public static readonly string Method = "ranks";
		
		private class PutScoreDto
		{
			public int level;
			public int score;
			public PutScoreDto(int level, int score)
			{
				this.level = level;
				this.score = score;
			}
		}

		readonly string PlayerId;
		/// <summary>
		/// Level and Score are exposed for the success callback.
		/// </summary>
		public readonly int Level;
		public readonly int Score;

		public PutScoreRequest(string playerId, int level, int score) : base(null, Method)
		{
			PlayerId = playerId;
			Level = level;
			Score = score;
			Body = new PutScoreDto(level, score);
		}
		
		public override void OnSuccess(string rawJson)
		{
			SuccessCallback.DynamicInvoke(this);
		}
		
		public string CreatePath(Parameters parameters)
		{
			// Example: player "p1" gives awsApi + "ranks/p1/".
			return new StringBuilder(parameters.awsApi).Append(Method).Append("/").Append(PlayerId).Append("/").ToString();
		}
	}
}
