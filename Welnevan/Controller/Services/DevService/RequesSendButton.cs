/*
 * Developer button that sends a heart-ask request to every friend the friend service knows.
 */
using System.Collections.Generic;
using Welnevan.Controller.Utils;
using Facebook.Unity;

namespace Welnevan.Controller.Services.DevService
{
	public class RequesSendButton : IDevButton
	{
		private readonly ICarServices Services;

		public RequesSendButton(ICarServices services)
		{
			Services = services;
		}

		public void Action()
		{
			// Nothing is sent until the friend map exists.
			if (Services.FriendService.LevelToFriends == null)
			{
				return;
			}
			// Player ids from all levels go into one list, so a friend listed under two levels
			// appears twice.
			var playerIds = new List<string>();
			foreach (var kv in Services.FriendService.LevelToFriends)
			{
				for (int i = 0; i < kv.Value.Count; ++i)
				{
					playerIds.Add(kv.Value[i].playerId);
				}
			}
			Services.RequestService.SendAskFor("RequestHeartAsk_Message", "RequestHeartAsk_Title", playerIds);
		}

		public string Title()
		{
			return "RequesSend";
		}
	}
}
