/*
 * Describes a notification: delay, message, title and NotificationType.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Notifications
{
	public class Notification : CarStaticData
	{
		public long delay;
		public string message;
		public string title;
		public NotificationType type;
	}
}
