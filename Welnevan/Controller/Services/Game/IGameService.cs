/*
 * Declares the game entry point, which starts one board or a list of boards with completion and
 * continue callbacks. It exposes the model, view and seeds, and destroys the active game.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model.Game.Objects;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.Game
{
    public interface IGameService : Updatable
    {
        IBoardModel Model { get; }
        IBoardView View { get; }
        IGameSeedsModel Seeds { get; }
        string GameId { get; }
        Board Board { get; set; }
        void StartGame(IGameView gameView, Board data, Action onCompleted, Action onContinue);
        void StartComplexGame(IGameView gameView, List<Board> boards, Action onCompleted, Action onContinue);
        void DestroyActiveGame();
        /// <summary>
        /// Takes an input Rect and a Vector2 shift and returns a Rect.
        /// </summary>
        Rect CalculateGameRect(Rect rect, Vector2 shift);
        void OnTargetCompleted();
        bool CanFinishComplexGame();
    }
}
