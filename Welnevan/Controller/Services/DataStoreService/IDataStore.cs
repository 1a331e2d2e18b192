/*
 * Defines the event records sent to the data store. Each subclass holds public fields, and Content
 * serializes the whole object with JSON.Stringify. Each subclass also names its stream by
 * appending the environment string, set in its constructor and kept in Env, to a fixed prefix.
 */
using Welnevan.Controller.Utils.Json;
using Welnevan.Model;
using System.IO;

namespace Welnevan.Controller.Services.DataStoreService {
	public abstract class DataStoreEvent {

		[StringifyIgnore]
		protected string Env;
		/// <summary>
		/// Every subclass here returns a fixed prefix plus Env. For example, an env of "prod" gives
		/// "car-game-prod" for DataStoreGame.
		/// </summary>
		public abstract string Stream ();

		/// <summary>
		/// Serializes the runtime object, so subclass fields are included. The second argument is
		/// false.
		/// </summary>
		public string Content () {
			return JSON.Stringify(this, false);
		}
	}

	public class DataStoreFacebookFriend : DataStoreEvent {

		public string userId;
		public string friendId;

		public DataStoreFacebookFriend (string env) {
			Env = env;
		}

		public override string Stream () {
			return "car-friend-" + Env;
		}
	}

	public class DataStoreFacebookInfo : DataStoreEvent {

		public string sessionId;
		public string facebookId;
		public string gender;
		public string source;
		public string firstLogin;
		public int friends;
		public string locale;
		public string email;

		public DataStoreFacebookInfo (string env) {
			Env = env;
		}

		public override string Stream () {
			return "car-facebookinfo-" + Env;
		}
	}

	/// <summary>
	/// Game event record. It holds two integers, value and secondValue, plus the ids of the game
	/// and the session.
	/// </summary>
	public class DataStoreGame : DataStoreEvent {

		public string gameId;
		public string sessionId;
		public long timestamp;
		public string name;
		public int value;
		public int secondValue;

		public DataStoreGame (string env) {
			Env = env;
		}

		public override string Stream () {
			return "car-game-" + Env;
		}
	}

	/// <summary>
	/// The stream prefix here is "car-payments-", in the plural, unlike the singular prefixes of
	/// the other records.
	/// </summary>
	public class DataStorePayment : DataStoreEvent {

		public string deviceId;
		public long timestamp;
		public float value;
		public string currency;
		public string transactionId;

		public DataStorePayment (string env) {
			Env = env;
		}
		public override string Stream () {
			return "car-payments-" + Env;
		}
	}

	public class DataStorePaymentInfo : DataStoreEvent {

		public string transactionId;
		public string source;
		public int level;
		public string version;
		public string iso;
		public string installDate;
		public string installedVersion;
		public string name;

		public DataStorePaymentInfo (string env) {
			Env = env;
		}

		public override string Stream () {
			return "car-paymentinfo-" + Env;
		}
	}

	/// <summary>
	/// Session snapshot. It carries counts for only three boost kinds: police, clean and rewind.
	/// </summary>
	public class DataStoreSession : DataStoreEvent {

		public string sessionId;
		public string advertisingIdentifier;
		public string deviceId;
		public long timestamp;
		public string version;
		public string timezone;
		public int lifes;
		public int coins;
		public string source;
		public int boostPolice;
		public int boostClean;
		public int boostRewind;
		public int testId;

		public DataStoreSession (string env) {
			Env = env;
		}

		public override string Stream () {
			return "car-session-" + Env;
		}
	}
}
