/*
 * Shows the start popup for a mini-episode level, without analytics or a ranking panel. Listeners
 * are added once in the constructor. Build resets the close state, blocks input, dims the car
 * view, shows TopFuel and fills goal and title. Play and Close both go through Hide, which stores
 * the state, disables buttons, hides TopFuel and plays SHOW_OUT. OnShowOut then restores input
 * and, only for Play, starts the mini-episode game with ShowLevelStart as callback.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Board = Welnevan.Model.Game.Objects.Board;

namespace Welnevan.View
{
    public class MiniEpisodeLevelStartPopup : BaseGui, IBaseCarPopup
    {
        enum LevelStartCloseState
        {
            Default,
            Close,
            Play,
        }

        public const string Gui = "LevelStartMiniEpisode";

        readonly ICarServices Services;

        Board Board;
        Welnevan.Model.Game.Objects.Target Target;
        private LevelStartCloseState closeState;
    
        public MiniEpisodeLevelStartPopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            go = services.PrefabFactoryService.Create(Gui);

            AddListeners();
        }

        public GameObject GO
        {
            get { return go; }
        }

        public MiniEpisodeLevelStartPopup Build(Board board)
        {
            // Reset so a Play from a previous showing cannot start a game when this one closes.
            closeState = LevelStartCloseState.Default;

            Services.InputService.Deactivate();
            Services.ViewService.CarView.ShowBlend(0.4f, 0f, 0f, 0f);

            Board = board;
            Target = Services.SettingsService.FindTarget(board.BoardData.Target.Id);
            Services.ViewService.CarView.TopFuel.Show();

            SetElements();

            enableButtons();

            return this;
        }

        public void Back()
        {
            InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
        }

        public override void Destroy()
        {
        }

        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonPlayAnim/ButtonPlay", OnPlayClicked);
            addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", Close);
        
            // Unlike the general start popup, this does not add a missing FxComponent, so the
            // prefab must carry one.
            go.GetComponent<FxComponent>().SetCallback("LevelStartShowOut",OnShowOut,0.95f);
        }

        private void OnPlayClicked()
        {
            Hide(LevelStartCloseState.Play);
        }

        private void Close()
        {
            Hide(LevelStartCloseState.Close);
        }

        private void Hide(LevelStartCloseState state)
        {
            closeState = state;
            disableButtons();
            Services.ViewService.CarView.TopFuel.Hide();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnShowOut(GameObject obj)
        {
            Services.ViewService.CarView.HideBlend();
            Services.InputService.Activate();
            Services.PopupService.Hide(this);
            // Close needs nothing beyond the hiding above.
            if (closeState == LevelStartCloseState.Play)
            {
                Services.PlayService.StartMiniEpisodeGame(Board,ShowLevelStart);
            }
        }

        /// <summary>
        /// Always shows the target sprite, with no Empty case, and titles with MiniEpisode.Level
        /// rather than the board position.
        /// </summary>
        private void SetElements()
        {
            getTextField("MainWindow/ButtonPlayAnim/ButtonPlay/Text").text = Services.TranslationService.Translate("MiniEpisodeStart_ButtonPlay");

            getChild("MainWindow/Goal/IconPlaceholder").GetComponent<Image>().sprite = Services.SpriteFactoryService.GetDynamic(Target.Sprite);
            getTextField("MainWindow/Goal/Description").text = Services.TranslationService.Translate(Target.Name);

            getTextField("MainWindow/Ribbon/Level").text = Services.TranslationService.Translate("MiniEpisodeStart_Title", "level", Services.MiniEpisode.Level);
        }

        /// <summary>
        /// Asks PopupService for a mini-episode start popup for the same board.
        /// </summary>
        private void ShowLevelStart()
        {
            Services.PopupService.ShowMiniEpisodeLevelStart(Board);
        }
    }
}
