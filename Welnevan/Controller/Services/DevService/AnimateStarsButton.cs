/*
 * Dev-panel action that replays the map star animation: four stars are taken from the pool at the
 * player's current level node, flown to the star race icon and then returned to the pool.
 */
using System;
using Welnevan.Controller.Services.TweenService;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class AnimateStarsButton : IDevButton
    {
        private readonly ICarServices Services;

        public AnimateStarsButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            for (int i = 0; i < 4; i++)
            {
                // Starts are staggered by 0.15 per star, so the four spawns are scheduled at 0,
                // 0.15, 0.3 and 0.45.
                Services.TweenService.Delay(i * 0.15f, SpawnStar);

            }
        }

        private void SpawnStar(ITween obj)
        {
            // Key selects the map and Value the node within that map for the current level.
            var pos = Services.MapService.FindMapPositionIndices(Services.GameStateService.Level);
            var node = Services.MapService.MapManager.Maps[pos.Key].Positions[pos.Value];
            var star = Services.PoolService.GetObject("Map_Star", true);
            // Keeps the pooled star's own z, so only x and y move to the node.
            star.transform.position = new Vector3(node.x, node.y, star.transform.position.z);

            Services.TweenService.MoveY(star, Services.CarView.StarRaceIcon.Position.y, AnimationReference.AnimationType.MapStarMoveY);
            // X and Y run as separate tweens; only the X tween's completion returns the star to
            // the pool.
            Services.TweenService.MoveX(star, Services.CarView.StarRaceIcon.Position.x, AnimationReference.AnimationType.MapStarMoveX, (t) =>
            {
                Services.PoolService.SetObject(star);
            });
        }

        public string Title()
        {
            return "AnimateStarsButton";
        }
    }
}
