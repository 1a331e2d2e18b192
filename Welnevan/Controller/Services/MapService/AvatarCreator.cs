/*
 * Fills a map spot's avatar list up to three entries. The player's avatar comes first when the
 * spot is the player's current level. Friends on that level follow once the Facebook updater has
 * completed, then fake friends take whatever slots remain. Each new avatar gets the list count
 * before insertion as its slot, and the player avatar is also handed to the avatar controller.
 */
using System.Collections.Generic;
using Welnevan.Model;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.MapService
{
	public class AvatarCreator : IAvatarCreator
	{
		public const int maxAvatars = 3;

		private readonly ICarServices Services;
		private readonly IAvatarController AvatarController;

		public AvatarCreator(ICarServices services, IAvatarController avatarController)
		{
			Services = services;
			AvatarController = avatarController;
		}
		
		public void Create(List<IMapAvatar> avatars, GameObject parent, int index)
		{
			if (Services.GameStateService.Level == index)
			{
				AttachPlayer(avatars, parent);
			}

			if (Services.FacebookService.Updater.IsCompleted)
			{
				AttachFriendAvatars(avatars, parent, index);
			}

			AttachFakeAvatars(avatars, parent, index);
		}

		private void AttachPlayer(List<IMapAvatar> avatars, GameObject parent)
		{
			avatars.Add(CreatePlayerAvatar(parent));
		}
		
		private void AttachFriendAvatars(List<IMapAvatar> avatars, GameObject parent, int index)
		{
			Services.FriendService.LevelToFriends.TryGetValue(index, out var friends);
			if (friends == null)
				return;

			// Free slots left: with the player present and five friends, maxSpots is 2 and only
			// the first two friends are added. A full or overfull list gives zero or less, and
			// nothing is added.
			int maxSpots = maxAvatars - avatars.Count;
			int count = friends.Count > maxSpots ? maxSpots : friends.Count;

			for (int i = 0; i < count; i++)
			{
				avatars.Add(new FriendMapAvatar(Services, friends[i], parent, avatars.Count));
			}
		}
		
		private void AttachFakeAvatars(List<IMapAvatar> avatars, GameObject parent, int index)
		{
			var fakeFriends = Services.FriendService.FakeFriendsProvider.GetFakeFriends(index);
			if (fakeFriends == null)
				return;

			int maxSpots = maxAvatars - avatars.Count;
			int count = fakeFriends.Count > maxSpots ? maxSpots : fakeFriends.Count;

			for (int i = 0; i < count; i++)
			{
				avatars.Add(new FakeMapAvatar(Services, fakeFriends[i].Url, parent, avatars.Count));
			}
		}

		private IMapAvatar CreatePlayerAvatar(GameObject parent)
		{
			var playerAvatar = new PlayerMapAvatar(Services, Services.PlayerService.Player, parent, 0);
			AvatarController.SetPlayerAvatar(playerAvatar);

			return playerAvatar;
		}
	}
}
