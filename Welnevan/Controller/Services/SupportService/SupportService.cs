using System.Text;
using UnityEngine;
using Welnevan.Model;

namespace Welnevan.Controller.Services.SupportService
{
	/// <summary>
	/// The game's help links (CarConfig), opened with Application.OpenURL: privacy policy, terms of
	/// service, the FAQ, and a mail to support that carries what support needs to find the player
	/// (player id, game version, device).
	/// </summary>
	public class SupportService : ISupportService
	{
		private readonly ICarServices Services;

		public SupportService(ICarServices services)
		{
			Services = services;
		}

		public void SendMail()
		{
			string subject = Application.productName + " support";
			var body = new StringBuilder();
			// The separator sets the details apart from what the player writes above it.
			body.Append("\n\n----------\n");
			body.Append("Player: ").Append(Services.PlayerPrefsService.GetString("ga_id")).Append('\n');
			body.Append("Version: ").Append(Services.Controller.Config.clientVersion).Append('\n');
			body.Append("Device: ").Append(SystemInfo.deviceModel).Append('\n');
			body.Append("System: ").Append(SystemInfo.operatingSystem).Append('\n');
			// Subject and body are escaped separately, so an "&" or "?" in them can't split the
			// mailto fields.
			Application.OpenURL("mailto:" + CarConfig.SUPPORT_MAIL + "?subject=" + Escape(subject) + "&body=" + Escape(body.ToString()));
		}

		public void OpenPrivacy()
		{
			Application.OpenURL(CarConfig.PrivacyePolicy);
		}

		public void OpenTermsOfService()
		{
			Application.OpenURL(CarConfig.TermsOfService);
		}

		public void OpenSupport()
		{
			// Support means the mail, not a web page.
			SendMail();
		}

		public void OpenFAQ()
		{
			Application.OpenURL(CarConfig.DORRANIA_FAQ);
		}

		// Mail clients read "+" literally, so spaces are written as %20.
		private static string Escape(string text)
		{
			return WWW.EscapeURL(text).Replace("+", "%20");
		}
	}
}
