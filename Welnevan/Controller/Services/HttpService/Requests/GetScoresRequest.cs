/*
 * Requests ranking scores for one level and a set of ids, posted as a JSON body to the ranks
 * endpoint, and parses the reply into Scores.
 */
using System.Text;
using System.Collections.Generic;
using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.HttpService.Requests
{
	public class GetScoresRequest : HttpRequest, IExtendedRequest
	{
		public static readonly string Method = "ranks";
		
		public class ScoresDto
		{
			public int level;
			public string ids;

			public ScoresDto(int level, string ids)
			{
				this.level = level;
				this.ids = ids;
			}
		}
		
		/// <summary>
		/// Kept beside the body so the success callback can tell which level the scores belong to.
		/// </summary>
		public int Level { get; private set; }
		
		public List<ScoreModel> Scores { get; set; }
		
		public GetScoresRequest(int level, string ids) : base(null, Method)
		{
			Level = level;
			Body = new ScoresDto(level, ids);
		}
		
		public override void OnSuccess(string rawJson)
		{
			Scores = JSON.Parse <List<ScoreModel>>(rawJson);
			SuccessCallback.DynamicInvoke(this);
		}
		
		public string CreatePath(Parameters parameters)
		{
			return new StringBuilder(parameters.awsApi).Append(Method).Append("/").ToString();
		}
	}
}
