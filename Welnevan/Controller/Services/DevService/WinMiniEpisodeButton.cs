/*
 * Dev-panel action that writes 8 directly into the mini episode progress counter when game state
 * exists and a mini episode contest is set, without any dispatch call.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class WinMiniEpisodeButton : IDevButton
    {
        private readonly ICarServices Services;

        public WinMiniEpisodeButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            if (Services.GameStateService.GameState != null && Services.MiniEpisode.Manager.Contest != null)
            {
                Services.GameStateService.GameState.miniEpisodeProgress.current = 8;
            }
        }

        public string Title()
        {
            return "WinMiniEpisode";
        }
    }
}
