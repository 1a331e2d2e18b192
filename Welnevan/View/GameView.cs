/*
 * Builds the in-game HUD from the GAME_VIEW prefab under the view layer and drives its parts for
 * the game logic. The constructor creates the object; Show then creates the background through the
 * subclass and wraps the star bar, boost bar, boost panel and ribbon around child objects, so
 * those properties stay null until Show runs. Progress toward the target is kept in three
 * counters, from which the counter text and ProgressResult are derived. Score, combo and banner
 * effects are handed to the animation service, and a haze object can be moved between the view and
 * the game canvas.
 */
using System;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.LayerService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using Welnevan.View.Game.BoostPanel;
using Welnevan.View.Game.PointsBar;
using UnityEngine;

namespace Welnevan.View {
    /// <summary>
    /// The view of a game: the background, the top panel with the target and the score, the star
    /// and boost bars, the boost panel and the ribbon with the moves left.
    /// Subclasses choose the background and whether the back key may leave the game.
    /// </summary>
    public abstract class GameView : BaseGui, IGameView {
        private const string ScorePanelPath = "TopPanel/ScorePanel";
        private const string ObjectivesPanelPath = "TopPanel/ObjectivesPanel";
        private const string TargetIconPath = ObjectivesPanelPath + "/Target";
        private const string TargetCounterPath = ObjectivesPanelPath + "/Counter";
        private const string StarBarPath = ScorePanelPath + "/StarBar";
        private const string BoostBarPath = "BoostBar";
        private const string BoostPanelPath = "BoostPanel";
        private const string GameRectPath = "GameRect";
        private const string HazePath = "Haze";

        protected readonly IApplicationServices Services;

        private GameObject haze;
        /// <summary>
        /// currentProgress is the progress toward the current goal and totalProgress is that goal;
        /// permanentProgress sums the progress banked from earlier goals and is counted only in
        /// ProgressResult.
        /// </summary>
        private int currentProgress;
        private int totalProgress;
        private int permanentProgress;

        /// <inheritdoc />
        public Destroyable Background { get; set; }

        /// <inheritdoc />
        public IBoostBar BoostBar { get; set; }

        /// <inheritdoc />
        public IStarBar StarBar { get; set; }

        /// <inheritdoc />
        public IBoostPanel BoostPanel { get; set; }

        /// <inheritdoc />
        public IRibbonPanel RibbonPanel { get; set; }

        /// <inheritdoc />
        public Vector3 TargetPosition {
            get { return getChild(TargetIconPath).position; }
        }

        /// <inheritdoc />
        public string ProgressResult {
            // With permanent 10, current 3 and total 5, this reads "13/15".
            get { return (permanentProgress + currentProgress) + "/" + (permanentProgress + totalProgress); }
        }

        /// <summary>
        /// Creates a game view.
        /// </summary>
        /// <param name="services">The System Services.</param>
        protected GameView(IApplicationServices services)
            : base(services.AudioService) {
            Services = services;
            go = Services.PrefabFactoryService.Create(PrefabUtils.GAME_VIEW);
            // Passing false keeps the prefab's local layout rather than its world position.
            go.transform.SetParent(Services.LayerService.GetView(), false);
        }

        /// <summary>
        /// Creates the background of the view.
        /// </summary>
        protected abstract Destroyable CreateBackground();

        /// <summary>
        /// Whether the back key may not leave this game.
        /// </summary>
        protected virtual bool CantBack() {
            return false;
        }

        /// <inheritdoc />
        public void Show() {
            // The subclass's background is made first; each part then finds its own child under go
            // by path.
            Background = CreateBackground();
            StarBar = new StarBar(getChild(StarBarPath));
            BoostBar = new BoostBar(getChild(BoostBarPath), Services);
            BoostPanel = new BoostPanel(getChild(BoostPanelPath).gameObject, Services);
            RibbonPanel = new RibbonPanel(Services);
            RibbonPanel.Show();

            // The haze starts hidden until ShowHaze.
            haze = getChild(HazePath).gameObject;
            haze.SetActive(false);
            go.SetActive(true);
        }

        /// <inheritdoc />
        public CarViewType Back() {
            // None tells the caller that the back key is swallowed; otherwise the quit popup is
            // asked for.
            return CantBack() ? CarViewType.None : CarViewType.QuitGamePopup;
        }

        /// <inheritdoc />
        public override void Destroy() {
            // Each part is still null if Show never ran, so each one is checked before it is
            // destroyed; base.Destroy runs last.
            if (Background != null) {
                Background.Destroy();
            }
            if (BoostBar != null) {
                BoostBar.Destroy();
            }
            if (StarBar != null) {
                StarBar.Destroy();
            }
            if (BoostPanel != null) {
                BoostPanel.Destroy();
            }
            if (RibbonPanel != null) {
                RibbonPanel.Destroy();
            }
            base.Destroy();
        }

        /// <inheritdoc />
        /// <remarks>
        /// The rect holds the play area's anchors as GameService.CalculateGameRect reads them: x, y the
        /// left-bottom anchor, width, height the right-top anchor (screen fractions). The art's GameRect
        /// holds them; where it has no size, they are read from Resources/GameRect.
        /// </remarks>
        public Rect GetGameRectAnchors() {
            var rect = getChild(GameRectPath) as RectTransform;
            // Equal min and max anchors give the rect no area of its own, so the anchors are taken
            // from the resource instead.
            if (rect != null && rect.anchorMin != rect.anchorMax) {
                // For anchors (0.1, 0.2) to (0.9, 0.8), this returns Rect(0.1, 0.2, 0.9, 0.8).
                return new Rect(rect.anchorMin.x, rect.anchorMin.y, rect.anchorMax.x, rect.anchorMax.y);
            }
            // Resources.Load returns null when there is no such text asset, which leads to the
            // full-screen rect.
            var text = Resources.Load<TextAsset>(GameRectPath);
            var anchors = text == null ? null : JSON.Parse<GameRectAnchors>(text.text);
            if (anchors == null) {
                // With no anchor data, the play area is the whole screen, 0 to 1 on both axes.
                return new Rect(0f, 0f, 1f, 1f);
            }
            return new Rect(anchors.left, anchors.bottom, anchors.right, anchors.top);
        }

        /// <inheritdoc />
        public void UpdateProgress(int value) {
            currentProgress = value;
            RefreshProgress();
        }

        /// <inheritdoc />
        public void SetTotalProgress(int value) {
            totalProgress = value;
            // A new goal restarts the current count at zero.
            currentProgress = 0;
            RefreshProgress();
        }

        /// <inheritdoc />
        public void IncreasePermanentProgress(int value) {
            // Banking the done part in permanentProgress and restarting the current count keeps
            // ProgressResult cumulative, while the counter shows the whole of the current goal
            // again.
            permanentProgress += value;
            currentProgress = 0;
            RefreshProgress();
        }

        /// <inheritdoc />
        public void SetMovesLeft(int value) {
            // RibbonPanel exists only after Show.
            RibbonPanel.MovesLeftAnimator.SetMoves(value);
        }

        /// <inheritdoc />
        public void SetupTarget(Target value) {
            // Setting a target also shows both top panels, which HideTopPanelScore and
            // HideTopPanelObjectives can hide again.
            getPlaceholder(TargetIconPath).sprite = Services.SpriteFactoryService.GetDynamic(value.Sprite);
            getChild(ObjectivesPanelPath).gameObject.SetActive(true);
            getChild(ScorePanelPath).gameObject.SetActive(true);
        }

        /// <inheritdoc />
        public void ShowScoreFx(int score, string color, Vector2 position) {
            Services.AnimationService.GetScoreAnimation(score, color)
                .SetPosition(position)
                .Build();
        }

        /// <inheritdoc />
        public void ShowScoreFxDelayed(int score, string color, Vector2 position, float delay) {
            Services.AnimationService.GetScoreAnimation(score, color)
                .SetPosition(position)
                .Delay(delay)
                .Build();
        }

        /// <inheritdoc />
        public void ShowRushHourScoreFx(int score, string color, Vector2 position) {
            Services.AnimationService.GetRushHourScoreAnimation(score, color)
                .SetPosition(position)
                .Build();
        }

        /// <inheritdoc />
        public void ShowBaner(Action onComplete, Target value) {
            Services.AnimationService
                .GetRuleBanerAnimation(Services.TranslationService.Translate(value.ruleLockit),
                                       Services.SpriteFactoryService.GetDynamic(value.Sprite))
                .Done(onComplete)
                .Build();
        }

        /// <inheritdoc />
        public void ShowComboFx(int comboCount) {
            ComboText best = null;
            foreach (ComboText combo in Services.SettingsService.GetComboTexts()) {
                // Picks the combo text with the highest hitLevel not above comboCount: with levels
                // 3, 5 and 8, a combo of 6 picks 5, and a combo of 2 picks none.
                if (combo.hitLevel <= comboCount && (best == null || combo.hitLevel > best.hitLevel)) {
                    best = combo;
                }
            }
            // Below the lowest hitLevel, no animation plays.
            if (best != null) {
                Services.AnimationService.GetComboTextAnimation(best.asset).Build();
            }
        }

        /// <inheritdoc />
        public void AnimateTargetIcon() {
            getChild(TargetIconPath).GetComponent<Animator>().SetTrigger(AnimationHashes.ACTIVE);
        }

        /// <inheritdoc />
        public void ShowHaze() {
            haze.SetActive(true);
        }

        /// <inheritdoc />
        public void HazeParentToGameCanvas() {
            // Passing false keeps the haze's local layout; RemoveHaze hides it and puts it back
            // under go.
            haze.transform.SetParent(Services.LayerService.GetGameCanvas(), false);
        }

        /// <inheritdoc />
        public void RemoveHaze() {
            haze.SetActive(false);
            haze.transform.SetParent(go.transform, false);
        }

        /// <inheritdoc />
        public void SetHazeAsLastSibling() {
            haze.transform.SetAsLastSibling();
        }

        /// <inheritdoc />
        public void HideTopPanelScore() {
            getChild(ScorePanelPath).gameObject.SetActive(false);
        }

        /// <inheritdoc />
        public void HideTopPanelObjectives() {
            getChild(ObjectivesPanelPath).gameObject.SetActive(false);
        }

        /// <inheritdoc />
        public void ChangeLayer(GameViewElement element, LayerType layer) {
            // The layer is set on the element's own Canvas component.
            Services.LayerService.SetLayer(GetElement(element).GetComponent<Canvas>(), layer);
        }

        /// <inheritdoc />
        public void ChangeSortingOrder(GameViewElement element, int order) {
            Services.LayerService.SetSortingOrder(GetElement(element).GetComponent<Canvas>(), order);
        }

        /// <summary>
        /// Any element other than the ribbon and the score panel maps to the objectives panel.
        /// </summary>
        private GameObject GetElement(GameViewElement element) {
            switch (element) {
                case GameViewElement.RibbonPanel:
                    // Read from RibbonPanel, so this needs Show to have run.
                    return RibbonPanel.Go;
                case GameViewElement.ScorePanel:
                    return getChild(ScorePanelPath).gameObject;
                default:
                    return getChild(ObjectivesPanelPath).gameObject;
            }
        }

        private void RefreshProgress() {
            // Clamped at zero: with a goal of 5 and 7 done, the counter shows 0 rather than -2.
            int left = Math.Max(0, totalProgress - currentProgress);
            getTextField(TargetCounterPath).text = left.ToString();
        }

        /// <summary>
        /// The shape of the Resources/GameRect JSON, with the anchors as screen fractions.
        /// </summary>
        private class GameRectAnchors {
            public float left;
            public float bottom;
            public float right;
            public float top;
        }
    }
}
