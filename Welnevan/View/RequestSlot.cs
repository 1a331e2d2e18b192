/*
 * One friend's row in the request list, taken from the pool. It shows the name and an avatar
 * loaded through the avatar service, and reports clicks on its check to the owning popup. The
 * popup decides the selection and calls Select or Unselect back; Destroy returns the object to the
 * pool.
 */
using Welnevan.Model.Friend;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.View
{
	public class RequestSlot : BaseGui, IRequestSlot
	{
		private readonly Controller.Services.ICarServices Services;
		private readonly IRequestPopup Popup;
		private readonly Friend Friend;
		private bool IsActive = true;

		public GameObject Go => go;
		private bool wasDestroyed;

		public RequestSlot(Controller.Services.ICarServices services, Friend friend, IRequestPopup popup) : base(services.AudioService)
		{
			this.Services = services;
			Popup = popup;
			Friend = friend;

			go = this.Services.PoolService.GetObject("RequestSlot", true);
			// Reset here so the row's checker matches IsActive, which starts true.
			getChild("Check/checker").gameObject.SetActive(true);

			SetupGo();
		}

		public void Select()
		{
			if (!IsActive)
			{
				IsActive = true;
				getChild("Check/checker").gameObject.SetActive(IsActive);
			}
		}

		public void Unselect()
		{
			if (IsActive)
			{
				IsActive = false;
				getChild("Check/checker").gameObject.SetActive(IsActive);
			}
		}

		public override void Destroy()
		{
			wasDestroyed = true;
			RemoveListeners();
			Services.PoolService.SetObject(go);
		}

		private void SetupGo()
		{
			addOnClickEvent("Check", OnCheckClicked);
			Services.AvatarService.Get(Friend.url, OnAvatarLoaded, false);
			((TMP_Text)getTextField("Name")).text = Friend.name;
		}

		private void OnCheckClicked()
		{
			Popup.Clicked(Friend.playerId);
		}

		private void OnAvatarLoaded(Sprite avatar)
		{
			// The avatar arrives through a callback that may come after Destroy, when go is back
			// in the pool; it is then dropped.
			if (wasDestroyed)
			{
				return;
			}

			getPlaceholder("Avatar/Placeholder").sprite = avatar;
		}
	}
}
