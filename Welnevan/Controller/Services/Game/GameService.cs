/*
 * Manages one game session. It builds a board model and view for each board, keeps them in the
 * parallel Models and Views lists, and hands them to the process service to run. StartGame plays a
 * single board. StartComplexGame lays several boards side by side and makes the first one active.
 * OnTargetCompleted moves index forward, and when the process service finishes the transition,
 * OnContinueComplesProcessFinish swaps in the next Model and View. Update drives only the active
 * model, and DestroyActiveGame tears down every pair.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.Game
{
    public class GameService : IGameService, Updatable
    {
        /// <summary>
        /// Position of the active board in Models and Views. It can run one past the last entry,
        /// and that is how CanFinishComplexGame detects that every board has been completed.
        /// </summary>
        public int index = 0;
        public string GameId { get; private set; }
        public IBoardModel Model { get; set; }
        public IBoardView View { get; set; }
        public IGameSeedsModel Seeds { get; private set; }
        public Board Board { get; set; }
        public readonly List<IBoardModel> Models = new List<IBoardModel>();
        public readonly List<IBoardView> Views = new List<IBoardView>();

        private readonly IApplicationServices ApplicationServices;
        private readonly Camera Camera;
        private readonly Action OnQuit;

        public GameService(IApplicationServices applicationServices, Camera camera, Action onQuit)
        {
            ApplicationServices = applicationServices;
            Camera = camera;
            OnQuit = onQuit;
            // Both the seed name and the seed value come from the millisecond part of the clock at
            // construction, so they fall between 0 and 999.
            Seeds =
                new GameSeedsModel(DateTime.Now.Millisecond.ToString(), DateTime.Now.Millisecond, SeedType.Hard, -1f);
        }

        public void StartGame(IGameView gameView, Board board, Action onCompleted, Action onContinue)
        {
            index = 0;
            Board = board;
            GameId = Guid.NewGuid().ToString();
            // Passes true as the last constructor argument, the same value StartComplexGame gives
            // only to its final board.
            Model = new BoardModel(board.BoardData,
                                   CalculateDimension(board.BoardData),
                                   ApplicationServices, true);
            View = new BoardView(gameView,
                                 CalculateGameRect(gameView.GetGameRectAnchors(),
                                                   new Vector2()),
                                 Model,
                                 ApplicationServices);
            Models.Add(Model);
            Views.Add(View);
            Model.OnCompleted += onCompleted;
            Model.OnContinue += onContinue;
            ApplicationServices.ProcessService.StartGameProcess(Model, View, (Model.Init));
        }

        public void StartComplexGame(IGameView gameView,
                                     List<Board> boards,
                                     Action onCompleted,
                                     Action onContinue)
        {
            index = 0;
            GameId = Guid.NewGuid().ToString();
            Board = boards[0];
            // Resets the main camera to x and y zero and keeps its depth. Board i is then placed i
            // layer widths to the right of that origin.
            CameraUtils.main.transform.position = new Vector3(0, 0, CameraUtils.main.transform.position.z);
            for (var i = 0; i < boards.Count; i++)
            {
                // Only the last board gets true as the final argument. With three boards, indexes
                // 0 and 1 get false and index 2 gets true.
                var model = new BoardModel(boards[i].BoardData,
                                           CalculateDimension(boards[i].BoardData),
                                           ApplicationServices,
                                           i == boards.Count - 1);

                // Each view rect is shifted right by i times the layer width. With a width of 10,
                // board 2 starts 20 units to the right of board 0.
                var view = new BoardView(gameView,
                                         CalculateGameRect(gameView.GetGameRectAnchors(),
                                                           new Vector2(i * ApplicationServices.LayerService.GetDimensions().x, 0)),
                                         model,
                                         ApplicationServices);
                model.OnCompleted += onCompleted;
                model.OnContinue += onContinue;
                Models.Add(model);
                Views.Add(view);
            }
            // Play starts on the first board, even though every board's model and view already
            // exist.
            Model = Models[index];
            View = Views[index];
            ApplicationServices.ProcessService.StartComplexGameProcess(Models,Views, Model.Init);
        }

        /// <summary>
        /// Moves on to the next board. Once index passes the last board, nothing is started and
        /// CanFinishComplexGame becomes true. With two boards, the first call moves index to 1 and
        /// continues; the second moves it to 2 and only marks the end.
        /// </summary>
        public void OnTargetCompleted()
        {
            if (++index < Models.Count)
            {
                ApplicationServices.ProcessService.ContinueComplexProcess(Models[index],Views[index],OnContinueComplesProcessFinish);
            }
        }

        public bool CanFinishComplexGame()
        {
            return index >= Models.Count;
        }

        /// <summary>
        /// Only the active model is ticked here. Other boards in a complex game get no update from
        /// this method until they are promoted.
        /// </summary>
        public void Update(float deltaTime)
        {
            if (Model != null)
            {
                Model.Update(deltaTime);
            }
        }

        /// <summary>
        /// Does nothing unless a game is active. OnQuit runs before anything is destroyed. Then
        /// every pair in the lists is destroyed, not only the active one, and the animation service
        /// is cleared.
        /// </summary>
        public void DestroyActiveGame()
        {
            if (Model != null && View != null)
            {
                OnQuit();
                for (int i = 0; i < Models.Count; i++)
                {
                    Models[i].Destroy();
                    Views[i].Destroy();
                }
                ApplicationServices.AnimationService.Clear();
                Models.Clear();
                Views.Clear();
                Model = null;
                View = null;
            }
        }

        /// <summary>
        /// Converts screen-fraction anchors into a world rectangle. rect.x and rect.y scale the
        /// camera's pixel size for one corner, while rect.width and rect.height give the opposite
        /// corner rather than sizes. The origin takes x from the first corner and y from the
        /// second, each plus shift. The size is the absolute distance between the two corners.
        /// </summary>
        public Rect CalculateGameRect(Rect rect, Vector2 shift)
        {
            var leftBottom = (Vector2) Camera.ScreenToWorldPoint(new Vector3(
                Camera.pixelWidth * rect.x,
                Camera.pixelHeight * rect.y));
            var rigthTop = (Vector2) Camera.ScreenToWorldPoint(new Vector3(
                Camera.pixelWidth * rect.width,
                Camera.pixelHeight * rect.height));
            return new Rect(
                leftBottom.x + shift.x,
                rigthTop.y + shift.y,
                Mathf.Abs(leftBottom.x - rigthTop.x),
                Mathf.Abs(leftBottom.y - rigthTop.y));
        }

        /// <summary>
        /// Board size in cells is one more than the largest field coordinate on each axis. Fields
        /// at x 0 to 6 and y 0 to 8 give 7 by 9. Each axis is maxed on its own, so gaps don't
        /// matter. With no fields, the Point is returned as constructed.
        /// </summary>
        public Point CalculateDimension(BoardData boardData)
        {
            var dim = new Point();
            foreach (FieldData field in boardData.Fields)
            {
                dim.x = field.PositionX + 1 > dim.x ? field.PositionX + 1 : dim.x;
                dim.y = field.PositionY + 1 > dim.y ? field.PositionY + 1 : dim.y;
            }
            return dim;
        }

        /// <summary>
        /// Runs when the process service finishes moving to the next board. The previous pair is
        /// destroyed first. Then the pair at the already advanced index becomes active and its
        /// model is initialised.
        /// </summary>
        private void OnContinueComplesProcessFinish()
        {
            Model.Destroy();
            View.Destroy();
            Model = Models[index];
            View = Views[index];
            Model.Init();
        }
    }
}
