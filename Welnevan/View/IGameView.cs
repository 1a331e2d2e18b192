/*
 * Game screen built on IBaseCarView, with settable background, boost bar, star bar, boost panel
 * and ribbon panel parts. It has integer calls for progress, moves left and totals, target setup
 * and a banner, and score and combo effects at given positions. A haze overlay has its own
 * parenting and sibling order, and each GameViewElement can have its layer and sorting order
 * changed.
 */
using Welnevan.Controller.Services.LayerService;
using Welnevan.Model.Game.Objects;
using Welnevan.View.Game.BoostPanel;
using Welnevan.View.Game.PointsBar;
using UnityEngine;

namespace Welnevan.View
{
    public interface IGameView : IBaseCarView
    {
	    Destroyable Background { get; set; }
	    IBoostBar BoostBar { get; set; }
	    IStarBar StarBar { get; set; }
	    IBoostPanel BoostPanel { get; set; }
        IRibbonPanel RibbonPanel { get; set; }

	    Vector3 TargetPosition { get; }

	    string ProgressResult { get; }

        Rect GetGameRectAnchors();

        void UpdateProgress(int value);

        void SetMovesLeft(int value);

        void SetTotalProgress(int value);

        void IncreasePermanentProgress(int value);

        void SetupTarget(Target value);

        void ShowScoreFx(int score, string color, Vector2 position);
        /// <summary>
        /// Same arguments as ShowScoreFx, plus a delay before the effect.
        /// </summary>
        void ShowScoreFxDelayed(int score, string color, Vector2 position, float delay);

        void ShowRushHourScoreFx(int score, string color, Vector2 position);

        /// <summary>
        /// Takes the completion callback first and the Target second.
        /// </summary>
        void ShowBaner(global::System.Action onComplete, Target value);

        void ShowComboFx(int comboCount);

        void AnimateTargetIcon();

        void ShowHaze();

	    void HazeParentToGameCanvas();

        void RemoveHaze();

        void SetHazeAsLastSibling();

        void HideTopPanelScore();

        void HideTopPanelObjectives();

        /// <summary>
        /// The parameter names say ribbonPanel and tutorialCanvas, but any GameViewElement and
        /// LayerType can be passed.
        /// </summary>
        void ChangeLayer(GameViewElement ribbonPanel, LayerType tutorialCanvas);

        void ChangeSortingOrder(GameViewElement ribbonPanel, int order);
    }
}
