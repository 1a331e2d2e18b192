/*
 * Builds a map icon on first use that opens the Facebook invite popup when clicked and plays an
 * exit animation when hidden. Show creates the prefab, parents it to the main canvas and activates
 * it. Hide only fires the show-out trigger. The object is deactivated later, when the FxComponent
 * callback for the exit clip calls OnShowOut.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.View.Elements
{
    public class FacebookInviteIcon : BaseGui, ICarViewElement
    {
        private readonly ICarServices Services;

        private Animator animator;

        public string Name
        {
            get { return "FbInviteIcon"; }
        }

        private readonly string FbInviteIconShowOut = "FacebookInviteMapIconShowOut";

        public FacebookInviteIcon(ICarServices services) : base(services.AudioService)
        {
            Services = services;
        }

        public void Show()
        {
            CreateIfEmpty();
            go.SetActive(true);
        }

        public void Hide()
        {
            if (go != null)
            {
                // Hide does not deactivate the icon itself, so it stays active until the exit
                // clip's callback runs. If Show has never run, go is null and Hide does nothing.
                animator.SetTrigger(AnimationHashes.SHOW_OUT);
            }
        }

        private void CreateIfEmpty()
        {
            if (go == null)
            {
                CreateGo();
                // SetupGo must follow CreateGo because it reads the Animator from, and adds a
                // component to, the newly created object.
                SetupGo();
            }
        }

        private void CreateGo()
        {
            go = Services.PrefabFactoryService.Create("FacebookInviteMapIcon");
            getTextField("MapIcon/Label").text = Services.TranslationService.Translate("FacebookInviteMapIconLabel");
            go.transform.SetParent(Services.LayerService.GetCanvas(), false);
        }

        private void SetupGo()
        {
            animator = go.GetComponent<Animator>();
            AddListeners();
        }

        private void AddListeners()
        {
            FxComponent script = go.AddComponent<FxComponent>();
            // OnShowOut is tied to the exit clip named by FbInviteIconShowOut, with 0.95 passed as
            // the callback point. This is the only place the icon is deactivated after Hide.
            script.SetCallback(FbInviteIconShowOut, OnShowOut, 0.95f);
            addOnClickEvent("MapIcon", OnClicked);
        }

        private void OnClicked()
        {
            Services.PopupService.ShowFacebookInvite(InviteSource.FreeGift);
        }

        private void OnShowOut(GameObject obj)
        {
            go.SetActive(false);
        }
    }
}
