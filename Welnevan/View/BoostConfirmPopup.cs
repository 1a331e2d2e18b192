/*
 * Shows a confirmation popup for a boost pack. Building it buys the pack through the boost
 * service, fills in the translated texts, and signals the BOOST popup state with a blend over the
 * car view. Either button starts the show-out animation. A callback near the end of that animation
 * restores the NONE state, hides the blend and hands the popup back to the popup service.
 */
using UnityEngine;
using TMPro;
using Debug = Welnevan.Logger.Debug;
using LoggerLevel = Welnevan.Logger.Level;

using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.View
{
  public class BoostConfirmPopup: BaseGui, IBaseCarPopup
  {
    private readonly ICarServices Services;
    private          BoostPack    Pack;

    public static string GUI = "ConfirmScreen";

    public GameObject GO
    {
      get {return go;}
    }

    public BoostConfirmPopup(ICarServices services): base(services.AudioService)
    {
      Services = services;
      go       = services.PrefabFactoryService.Create(GUI);

      // Listeners are added only here, in the constructor, so later Build calls do not stack extra
      // click handlers.
      AddListeners();
    }

    public void Back()
    {
      // This fakes a click on the close button, so it runs the same handler, with the show-out
      // animation and disabled buttons.
      InvokeClick("MainWindow/ButtonsCloseAnim/ButtonClose");
    }
    
    public BoostConfirmPopup Build(BoostPack pack)
    {
      Pack = pack;
      SetupView();
      // The purchase happens as soon as the popup is built, and the OK button only closes the
      // popup afterwards.
      AddPack();
      
      enableButtons();

      Services.EventService.PopupChanged(PopupType.BOOST);
      Services.ViewService.CarView.ShowBlend();
      Services.AudioService.Play("banner_boost_buy");

      return this;
    }
    
    public override void Destroy()
    { }

    private void SetupView()
    {
      getTextField("MainWindow/Ribbon/Title").text       = Services.TranslationService.Translate("BuyBoostConfirmPopup_Title");
      getTextField("MainWindow/SlotsBG/Description").text          = Services.TranslationService.Translate("BuyBoostConfirmPopup_Description");
      getTextField("MainWindow/ButtonsOkAnim/ButtonOk/Text").text = Services.TranslationService.Translate("BuyBoostConfirmPopup_Button");
    }
    
    private void AddListeners()
    {
      addOnClickEvent("MainWindow/ButtonsCloseAnim/ButtonClose", OnCloseClicked);
      addOnClickEvent("MainWindow/ButtonsOkAnim/ButtonOk",       OnCloseClicked);

      // The callback fires on the show-out effect, with 0.95f passed along. OnShowOut is the step
      // that finally hides the popup.
      go.AddComponent<FxComponent>().SetCallback("ConfirmScreenShowOut", OnShowOut, 0.95f);
    }
    
    private void AddPack()
    {
      Services.BoostService.Buy(Pack);
    }
    
    private void OnCloseClicked()
    {
      go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);

      // Buttons stay disabled until the next Build, so repeated clicks cannot trigger the show-out
      // again.
      disableButtons();
    }
    
    private void OnShowOut(GameObject obj)
    {
      Services.EventService.PopupChanged(PopupType.NONE);
      Services.ViewService.CarView.HideBlend();
      Services.PopupService.Hide(this);
    }
  }
}
