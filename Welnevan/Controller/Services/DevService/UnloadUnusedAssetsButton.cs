/*
 * Developer button that calls Resources.UnloadUnusedAssets, which asynchronously frees assets that
 * no loaded object references any more.
 */
using System;
using Welnevan.Controller.Services.Game;
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class UnloadUnusedAssetsButton : IDevButton
    {
        private readonly ICarServices Services;

        public UnloadUnusedAssetsButton(ICarServices services)
        {
            this.Services = services;
        }

        public void Action()
        {
			Resources.UnloadUnusedAssets();
        }

        public string Title()
        {
            return "UnloadUnusedAssets";
		}
	}
}
