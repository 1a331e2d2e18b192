/*
 * Shows a translated confirmation window after a purchase and, once its hide animation ends, gives
 * control back to the game and runs the caller's close action. Build stores that action, fills the
 * texts, enables the buttons and plays a sound. Both the OK and close buttons start the SHOW_OUT
 * animation. The FxComponent callback for "ConfirmScreenShowOut" then does the cleanup.
 */
using System;
using Welnevan.Controller;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using UnityEngine;
using UnityEngine.Events;

namespace Welnevan.View
{
  public class PaymentsConfirmPopup : BaseGui,IBaseCarPopup
  {
    public static string GUI = "ConfirmScreen";
    private readonly ICarServices Services;

    private Action OnClose;

    public GameObject GO
    {
      get { return go; }
    }

    public PaymentsConfirmPopup(ICarServices services) : base (services.AudioService)
    {
      Services = services;
      go = services.PrefabFactoryService.Create(GUI);
      AddListeners();
    }

    public void Back()
    {
      // Goes through the close button's click handler, so Back takes the same animated close path
      // as a tap.
      InvokeClick("MainWindow/ButtonsCloseAnim/ButtonClose");
    }

    public PaymentsConfirmPopup Build(Action onClose)
    {
      OnClose = onClose;
      SetupView();
      enableButtons();
      Services.AudioService.Play("banner_boost_buy",1);
      return this;
    }

    public override void Destroy()
    {
      
    }

    private void SetupView()
    {
      getTextField("MainWindow/Ribbon/Title").text = Services.TranslationService.Translate("PaymentsConfirmPopup_Title");
      getTextField("MainWindow/SlotsBG/Description").text = Services.TranslationService.Translate("PaymentsConfirmPopup_Description");
      getTextField("MainWindow/ButtonsOkAnim/ButtonOk/Text").text = Services.TranslationService.Translate("PaymentsConfirmPopup_Button");
    }

    private void AddListeners()
    {
      addOnClickEvent("MainWindow/ButtonsCloseAnim/ButtonClose", OnCloseClicked);
      addOnClickEvent("MainWindow/ButtonsOkAnim/ButtonOk", OnCloseClicked);
      // OnShowOut runs only when the ConfirmScreenShowOut animation event fires, so cleanup waits
      // for the animation to end rather than happening on the click.
      go.AddComponent<FxComponent>().SetCallback("ConfirmScreenShowOut", OnShowOut);
    }

    private void OnCloseClicked()
    {
      go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
      // Buttons stay disabled until the next Build enables them again.
      disableButtons();
    }

    private void OnShowOut(GameObject obj)
    {
      // Reverses the input, blend and popup-state changes made when the payments window opened,
      // because that window leaves them in place after a successful purchase and opens this popup
      // instead.
      Services.EventService.PopupChanged(PopupType.NONE);
      Services.ViewService.CarView.HideBlend();
      Services.InputService.Activate();
      Services.PopupService.Hide(this);
      if (OnClose != null) OnClose();
    }
  }
}
