using System.Collections.Generic;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Model;
using Welnevan.View.Elements;
using UnityEngine;

namespace Welnevan.View
{
	/// <summary>
	/// The HUD that stays over the map and the game: the top bar (coins, hearts, fuel), the settings
	/// button and ring, the icons in the left and right containers, the message icon, the throbber, and the blend that
	/// darkens what lies behind a popup. The view service shows the elements a view names in its
	/// ViewVisibleElements attribute and hides the others.
	/// </summary>
	public class CarView : BaseGui, ICarView
	{
		public enum SettingsMode
		{
			DEFAULT,
			TUTORIAL
		}

		public const string GUI = "CarView";

		/// <summary>
		/// Each active icon sits 110 units below the one before it: the third is at y = -220.
		/// </summary>
		private const float IconSpacing = 110f;

		private readonly ICarServices Services;
		private readonly GameObject Blend;
		private readonly List<ICarViewElement> elements = new List<ICarViewElement>();
		private readonly HashSet<string> viewElements = new HashSet<string>();

		private HeartComponent heart;
		private TMPro.TextMeshProUGUI coinsText;
		private TMPro.TextMeshProUGUI fuelsText;
		private TMPro.TextMeshProUGUI requestsText;

		public SettingsMode Mode { get; private set; }
		public IThrobber Throbber { get; private set; }
		public ICarViewElement TopCoin { get; private set; }
		public ISettingsRingButton SettingsRingButton { get; private set; }
		public ISpinIcon SpinIcon { get; private set; }
		public IKeyIcon KeyIcon { get; private set; }
		public IStarRaceIcon StarRaceIcon { get; private set; }
		public ITopFuel TopFuel { get; private set; }
		public Transform LeftIconContainer { get; private set; }
		public Transform RightIconContainer { get; private set; }

		/// <summary>The colour of the blend as last shown (alpha first in ShowBlend's order).</summary>
		public Color BlendColor { get; private set; }

		public bool IsBlendShown
		{
			get { return Blend.activeSelf; }
		}

		public IList<ICarViewElement> Elements
		{
			get { return elements; }
		}

		public CarView(ICarServices services) : base(services.AudioService)
		{
			Services = services;
			Mode = SettingsMode.DEFAULT;

			go = Services.PrefabFactoryService.Create(GUI);
			go.transform.SetParent(Services.LayerService.GetCanvas(), false);

			Blend = getChild("Blend").gameObject;
			Blend.SetActive(false);
			LeftIconContainer = getChild("LeftIconContainer");
			RightIconContainer = getChild("RightIconContainer");

			// The elements read coins and fuel from the game state. They are built now, or when
			// the state arrives.
			if (Services.GameStateService.GameState != null)
			{
				CreateElements();
			}
			else
			{
				Services.GameStateService.OnGameStateSet += OnGameStateSet;
			}
		}

		private void OnGameStateSet()
		{
			// Unsubscribing first means the elements are built only once.
			Services.GameStateService.OnGameStateSet -= OnGameStateSet;
			CreateElements();
		}

		/// <summary>
		/// The elements the shown view names. A popup that shows one of them for a while (the coins over
		/// the shop) and hides it when it closes leaves it shown where the view shows it.
		/// </summary>
		public void SetViewElements(IEnumerable<string> names)
		{
			viewElements.Clear();
			// Only the names are kept. PrefabElement.Hide reads them later to decide whether to
			// stay shown.
			viewElements.UnionWith(names);
		}

		public void SetSettingsMode(SettingsMode mode)
		{
			Mode = mode;
			// In the tutorial the settings ring and the heart's buttons stop taking input; the
			// default mode restores them.
			if (mode == SettingsMode.TUTORIAL)
			{
				SettingsRingButton.Disable();
				heart.DisableButtons();
			}
			else
			{
				SettingsRingButton.Enable();
				heart.EnableButtons();
			}
		}

		/// <summary>
		/// The parameters come alpha first, unlike Color, which takes r, g, b, a. The default is
		/// black at 0.4 alpha.
		/// </summary>
		public void ShowBlend(float a = 0.4f, float r = 0.0f, float g = 0.0f, float b = 0.0f)
		{
			BlendColor = new Color(r, g, b, a);
			Blend.SetActive(true);
			// As the last sibling the blend draws over the HUD's other children. HideBlend moves
			// it back to first.
			Blend.transform.SetAsLastSibling();
		}

		public void HideBlend()
		{
			Blend.SetActive(false);
			Blend.transform.SetAsFirstSibling();
		}

		public void RebuildLeftContainerLayout()
		{
			RebuildLayout(LeftIconContainer);
		}

		public void RebuildRightContainerLayout()
		{
			RebuildLayout(RightIconContainer);
		}

		public override void Destroy()
		{
			// Every handler is removed before the root is destroyed. OnGameStateSet is removed
			// too, in case the game state never arrived.
			Services.GameStateService.OnGameStateSet -= OnGameStateSet;
			Services.GameStateService.OnCoinsChanged -= CoinsChanged;
			Services.GameStateService.OnFuelsChanged -= FuelsChanged;
			Services.RequestService.OnRequestsCountChange -= RequestsCountChanged;
			if (heart != null)
			{
				heart.Destroy();
			}
			base.Destroy();
		}

		private void CreateElements()
		{
			var topBar = new PrefabElement(Services, ElementNames.TopBar, PrefabUtils.TOP_BAR, go.transform);
			heart = new HeartComponent(Services, topBar.GO.transform.Find("Heart").gameObject);
			heart.Init();

			// Only the top coin gets the view's names, so only it can stay shown after a popup
			// hides it.
			var topCoin = new PrefabElement(Services, ElementNames.TopCoin, PrefabUtils.COIN_TOP, go.transform, viewElements);
			TopCoin = topCoin;
			coinsText = topCoin.GO.transform.Find("Counter").GetComponent<TMPro.TextMeshProUGUI>();
			// Each counter is set from the current value before subscribing, so it is right before
			// the first change.
			CoinsChanged(Services.GameStateService.GameState.stats.coins);
			Services.GameStateService.OnCoinsChanged += CoinsChanged;
			addOnClickEvent(PrefabUtils.COIN_TOP + "/ButtonAdd", OnAddCoinsClicked);
			var messageIcon = new PrefabElement(Services, "MessageIcon", "MessageIcon", go.transform);
			requestsText = messageIcon.GO.transform.Find("Indicator/Counter").GetComponent<TMPro.TextMeshProUGUI>();
			RequestsCountChanged();
			Services.RequestService.OnRequestsCountChange += RequestsCountChanged;
			addOnClickEvent("MessageIcon/Button", OnMessageIconClicked);
			var topFuel = new PrefabElement(Services, "TopFuel", "FuelTop", go.transform);
			TopFuel = topFuel;
			fuelsText = topFuel.GO.transform.Find("Counter").GetComponent<TMPro.TextMeshProUGUI>();
			FuelsChanged(Services.GameStateService.GameState.stats.fuels);
			Services.GameStateService.OnFuelsChanged += FuelsChanged;
			// The throbber is given the blend.
			Throbber = new Throbber(Services, Blend);
			SettingsRingButton = new SettingsRingButton(Services);
			SpinIcon = new SpinIcon(Services);
			KeyIcon = new KeyIcon(Services);
			StarRaceIcon = new StarRaceIcon(Services);

			elements.Add(topBar);
			elements.Add(TopCoin);
			elements.Add(topFuel);
			elements.Add(Throbber);
			elements.Add(SettingsRingButton);
			elements.Add(new SettingsButton(Services));
			elements.Add(new PrefabElement(Services, ElementNames.MiniEpisodeTopBar, PrefabUtils.TOP_BAR_MINIEPISODE, go.transform));
			elements.Add(SpinIcon);
			elements.Add(KeyIcon);
			elements.Add(StarRaceIcon);
			elements.Add(new PromoIcon(Services));
			elements.Add(new HappeningIcon(Services));
			elements.Add(new MiniEpisodeIcon(Services));
			elements.Add(new FreeBoostIcon(Services));
			elements.Add(new MegaboostIcon(Services));
			elements.Add(new InviteIcon(Services));
			elements.Add(new FacebookInviteIcon(Services));
			elements.Add(messageIcon);
		}

		// The top bar's "+" beside the coins opens the coin shop.
		private void OnAddCoinsClicked()
		{
			Services.PopupService.ShowPayments(GaPaymentSource.AddCoinButton, null, null);
		}

		// The map's message icon opens the message center (the requests' inbox).
		private void OnMessageIconClicked()
		{
			Services.PopupService.ShowMessageCenter();
		}

		// The message icon's indicator counts the requests in the inbox; none, it hides.
		private void RequestsCountChanged()
		{
			requestsText.text = Services.RequestService.RequestsCount.ToString();
			// With no requests the indicator hides; its parent holds both the badge and the
			// counter.
			requestsText.transform.parent.gameObject.SetActive(Services.RequestService.RequestsCount > 0);
		}

		// The coin counter of the top bar follows the player's coins.
		private void CoinsChanged(int value)
		{
			coinsText.text = value.ToString();
		}

		// The fuel gauge counts the player's fuel.
		private void FuelsChanged(int value)
		{
			fuelsText.text = value.ToString();
		}

		// Stacks the active icons of a container from its top down, as its vertical layout group did.
		private static void RebuildLayout(Transform container)
		{
			int index = 0;
			foreach (Transform child in container)
			{
				// Inactive icons are skipped, so they leave no gap in the stack.
				if (!child.gameObject.activeSelf)
				{
					continue;
				}

				child.localPosition = new Vector3(0f, -IconSpacing * index, 0f);
				++index;
			}
		}

		/// <summary>An element that is a prefab alone: made under the HUD at first and shown or hidden.</summary>
		private class PrefabElement : ICarViewElement, ITopFuel
		{
			public string Name { get; private set; }
			public GameObject GO { get; private set; }

			private readonly HashSet<string> viewElements;

			public PrefabElement(ICarServices services, string name, string prefab, Transform parent, HashSet<string> viewElements = null)
			{
				Name = name;
				this.viewElements = viewElements;
				GO = services.PrefabFactoryService.Create(prefab);
				GO.transform.SetParent(parent, false);
				// Elements start hidden until the view service shows the ones a view names.
				GO.SetActive(false);
			}

			public void Show()
			{
				GO.SetActive(true);
			}

			public void Hide()
			{
				// The element stays shown if the current view names it. Without a name set, it
				// always hides.
				GO.SetActive(viewElements != null && viewElements.Contains(Name));
			}
		}
	}
}
