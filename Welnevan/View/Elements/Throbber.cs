/*
 * Shows a loading throbber on the popup canvas above a shared blend object. Show creates the
 * throbber once, activates it along with the blend at sort order 18, and marks it active. Hide
 * starts the show-out animation and drops the blend to -10. The throbber is deactivated and
 * IsActive cleared only when the show-out clip completes.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.View.Elements
{
    public class Throbber : IThrobber
    {
        private const string ThrobberShowOut = "FacebookConnectThrobberShowOut";

        private readonly ICarServices Services;
        private readonly GameObject Blend;

        private GameObject go;

        /// <summary>
        /// Stays true during the exit animation and is cleared only in OnShowOut.
        /// </summary>
        public bool IsActive { get; private set; }

        public string Name { get { return "Throbber"; } }

        public Throbber(ICarServices services, GameObject blend)
        {
            Services = services;
            Blend = blend;
        }

        public void Show()
        {
            CreateIfEmpty();
            Blend.SetActive(true);
            Services.LayerService.SetSortingOrder(Blend.GetComponent<Canvas>(), 18);
            go.SetActive(true);
            // Placing it as the last sibling draws it above the other children of the popup
            // canvas.
            go.transform.SetAsLastSibling();
            IsActive = true;
        }

        public void Hide()
        {
            // Hide before any Show does nothing, because the object is created only in Show.
            if (go != null)
            {
                go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
                Services.LayerService.SetSortingOrder(Blend.GetComponent<Canvas>(), -10);
            }
        }

        private void CreateIfEmpty()
        {
            if (go == null)
            {
                CreateGo();
                // The completion callback is attached only when the object is first created, so it
                // is registered once.
                go.AddComponent<FxComponent>().SetCompletedCallback(ThrobberShowOut, OnShowOut);
            }
        }

        private void OnShowOut(GameObject obj)
        {
            go.SetActive(false);
            // The blend is moved to the first sibling but stays active.
            Blend.transform.SetAsFirstSibling();
            IsActive = false;
        }

        private void CreateGo()
        {
            go = Services.PrefabFactoryService.Create("FacebookConnectThrobber");
            go.transform.SetParent(Services.LayerService.GetPopupCanvas(), false);
        }
    }
}
