/*
 * Extends IViewService with methods that show the map, happening and mini-episode screens and
 * their games, each returning the view it shows, plus a back-click handler.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model.Player;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.ViewService
{
    public interface ICarViewService : IViewService
    {
        IMapView ShowMap();
		IHappeningView ShowHappening();
        IMiniEpisodeView ShowMiniEpisode();
        IGameView ShowHappeningGame();
        IGameView ShowMiniEpisodeGame();

	    void OnBackClicked();
    }
}
