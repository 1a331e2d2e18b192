/*
 * Stores the last notification id and a map from NotificationType to an id, which starts empty.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Services
{
	public class LocalNotificationModel
	{
		public int lastNotificationId;

		public Dictionary<NotificationType, int> typeToId = new Dictionary<NotificationType, int>();
	}
}
