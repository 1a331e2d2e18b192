/*
 * Wraps an FbRequest and derives its id, creation time, age, sender and request type from the raw
 * fields. Each property reads the wrapped data again on every access, so creationTime and lifetime
 * parse the timestamp each time they are read.
 */
using System;
using Welnevan.Model.Facebook;

namespace Welnevan.Model.Social
{
	public class RequestModel : IRequestModel
	{
		/// <summary>
		/// The "+0000" part is matched as literal text, not read as an offset, so ParseExact
		/// returns an unspecified-kind time with the clock value as written.
		/// </summary>
		public static string TIME_FORMAT = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'+0000'";

		private readonly FbRequest data;

		public RequestModel(FbRequest data)
		{
			this.data = data;
		}

		public string id {
			get {
				return this.data.id;
			}
		}
			
		public DateTime creationTime {
			get {
				// The null format provider means the current culture is used; text that does not
				// match TIME_FORMAT throws FormatException.
				return DateTime.ParseExact(data.created_time, TIME_FORMAT, null);
			}
		}

		public long lifetime {
			get {
				// Converts now (UTC) and the creation time to milliseconds since 1970 and
				// subtracts them, so a request created ten seconds ago gives about 10000.
				return Convert.ToInt64((DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds) - Convert.ToInt64((this.creationTime - new System.DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds);
			}
		}

		public string FromPlayerId {
			get {
				return this.data.from.id;
			}
		}

		public string FromPlayerName {
			get {
				return this.data.from.name;
			}
		}

		public REQUEST_TYPE type {
			get {
				// Compares data.data exactly with the enum names; any other string, including a
				// different case, gives UNSUPPORTED, and a null data.data throws.
				if (this.data.data.Equals(REQUEST_TYPE.HEART_ASK.ToString()))
				{
					return REQUEST_TYPE.HEART_ASK;
				}
				if (this.data.data.Equals(REQUEST_TYPE.HEART_ASK_REPLY.ToString()))
				{
					return REQUEST_TYPE.HEART_ASK_REPLY;
				}
				return REQUEST_TYPE.UNSUPPORTED;
			}
		}
	}
}
