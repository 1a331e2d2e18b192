/*
 * Maps a string id to a long expire-time value and starts empty.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Social
{
	public class SentRequestsModel
	{
		public Dictionary<string, long> IdToExpireTime = new Dictionary<string, long>();
	}
}
