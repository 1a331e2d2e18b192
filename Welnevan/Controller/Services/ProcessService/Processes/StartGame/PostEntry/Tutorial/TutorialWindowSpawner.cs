/*
 * Shows a tutorial popup when the tutorial service has popup data for the board id, and otherwise
 * calls the finish callback at once. While the popup is open, the camera's x is set to 0 and the
 * car view switches to tutorial settings mode. The ribbon is hidden, the objectives and score
 * panels move to the tutorial canvas, and a full blend is drawn. When the popup completes, the
 * panels, ribbon and settings mode are restored, the view is reinitialized, the car is shown and
 * the callback runs. Neither the blend nor the camera is restored there.
 */
using System;
using Welnevan.Controller.Services.AudioService;
using Welnevan.Controller.Services.Game.Controller.Behaviours;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.LayerService;
using Welnevan.Controller.Services.TutorialService;
using Welnevan.Controller.Utils;
using Welnevan.Model.Tutorial;
using Welnevan.View;
using static Welnevan.View.CarView;
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry.Tutorial
{
    public class TutorialWindowSpawner : ITutorialWindowSpawner
    {
        private readonly ICarServices Services;
        private readonly IBoardModel Model;
        private readonly IBoardView View;
        private Action OnFinish;

        public TutorialWindowSpawner(IBoardView view, IBoardModel model, ICarServices services)
        {
            View = view;
            Model = model;
            Services = services;
        }

        public void SpawnIfShould(Action onFinish)
        {
            // Stored before branching because the popup path invokes it later, from OnComplete.
            OnFinish = onFinish;
            TutorialPopupData data = Services.TutorialService.GetTutorialPopupData(Model.Data.Id);
            if (data != null)
            {
                Spawn(data);
            }
            else
            {
                OnFinish();
            }
        }

        private void Spawn(TutorialPopupData popupData)
        {
            // Only x is reset; the camera's y and z are kept.
            CameraUtils.main.transform.position = new Vector3(0, CameraUtils.main.transform.position.y, CameraUtils.main.transform.position.z);
            Services.ViewService.CarView.SetSettingsMode(SettingsMode.TUTORIAL);
            View.GuiView.RibbonPanel.HideRibbon();
            View.GuiView.ChangeLayer(GameViewElement.ObjectivesPanel, LayerType.TutorialCanvas);
            View.GuiView.ChangeLayer(GameViewElement.ScorePanel, LayerType.TutorialCanvas);
            Services.TutorialService.BlendDrawer.Draw(View, BlendDrawerSize.Full);
            // OnComplete is the popup's completion callback, and it is what eventually calls
            // OnFinish.
            Services.PopupService.ShowTutorial(popupData, OnComplete);
        }

        private void OnComplete()
        {
            // Reinitializes the view and re-shows the car, which refreshes the board once the
            // popup closes.
            View.Init();
            View.GuiView.ChangeLayer(GameViewElement.ObjectivesPanel, LayerType.GameCanvas);
            View.GuiView.ChangeLayer(GameViewElement.ScorePanel, LayerType.GameCanvas);
            View.GuiView.RibbonPanel.ShowRibbon();
            View.ShowCar(Model.ColorController.Get());
            Services.ViewService.CarView.SetSettingsMode(SettingsMode.DEFAULT);
            OnFinish();
        }
    }
}
