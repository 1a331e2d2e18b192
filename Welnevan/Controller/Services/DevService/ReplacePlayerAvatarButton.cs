/*
 * Developer button that replaces the player's avatar with a picture address picked at random from
 * a fixed list of five.
 */
using System;
using Welnevan.Controller;
using Welnevan.Model.Player;
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
	public class ReplacePlayerAvatarButton : IDevButton
    {
        private readonly ICarServices Services;

        private readonly string[] pictures = {
            "https://avatars.example/avatar-1.jpg",
            "http://avatars.example/avatar-2.jpg",
            "http://avatars.example/avatar-3.jpg",
            "http://avatars.example/avatar-4.jpg",
            "http://avatars.example/avatar-5.jpg"};

        public ReplacePlayerAvatarButton(ICarServices services)
        {
            this.Services = services;
        }

        public void Action()
        {
			Services.PlayerService.ReplaceAvatar(GetRandomAvatar());
        }

		private string GetRandomAvatar()
		{
			// The int overload of Random.Range excludes the upper bound, so with five entries the
			// index runs from 0 to 4 and stays in range.
			return pictures[UnityEngine.Random.Range(0, pictures.Length)];
		}

        public string Title()
        {
            return "ReplacePlayerAvatar";
		}
	}
}
