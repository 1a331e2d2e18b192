/*
 * Shows a promotion icon in the left icon container while the global promo manager has a product.
 * The icon has a countdown, and a click opens the promotion popup. Show applies any current
 * product and subscribes to product and time changes; Hide deactivates the icon and unsubscribes.
 * The game object is created on the first non-null product, and each change applies the title,
 * icon sprite and timer visibility again. Every change to whether the icon is active also rebuilds
 * the container layout.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Utils;
using Welnevan.Model.Game.Objects;
using UnityEngine;
using AnalyticsService = Welnevan.Controller.Services.AnalyticsService;

namespace Welnevan.View.Elements
{
    public class PromoIcon : BaseGui, ICarViewElement
    {
        private readonly ICarServices Services;

        public string Name { get { return "PromoIcon"; } }

        private TMPro.TextMeshProUGUI timeText;

        public PromoIcon(ICarServices services) : base(services.AudioService)
        {
            Services = services;
        }

        public void Show()
        {
            // Any product present now is applied directly; later ones arrive through the change
            // event.
            var product = Services.PromoService.GlobalPromoManager.PromoProduct;
            if (product != null)
            {
                OnPromoChanged(product);
            }

            Services.PromoService.GlobalPromoManager.OnPromoChanged += OnPromoChanged;
            Services.PromoService.GlobalPromoManager.OnPromoTimeChanged += OnPromoTimeChanged;
        }

        private void OnPromoChanged(PromoProduct product)
        {
            if (product != null)
            {
                Init(product);
                SetActive(true);
            }
            else if (go != null)
            {
                SetActive(false);
            }
        }

        public void Hide()
        {
            if (go != null)
            {
                SetActive(false);
            }

            Services.PromoService.GlobalPromoManager.OnPromoTimeChanged -= OnPromoTimeChanged;
            Services.PromoService.GlobalPromoManager.OnPromoChanged -= OnPromoChanged;
        }

        private void Init(PromoProduct product)
        {
            // Creating the object, finding the timer text and adding the click handler happen only
            // once. Later products reuse the same object and handler.
            if (go == null)
            {
                CreateGo();
                timeText = getTextField("TimeImg/Time");
                addOnClickEvent("IconDailyDeal2", OnClicked);

            }

            // The timer is hidden for products with no end.
            getChild("TimeImg").gameObject.SetActive(!product.IsInfinite());
            getTextField("IconDailyDeal2/DailyDeal_Text").text = Services.TranslationService.Translate(product.titleText);
            // The sprite name is the icon name with .png removed. For example, sale.png becomes
            // sale.
            getPlaceholder("IconDailyDeal2").sprite = Services.SpriteFactoryService.GetDynamic(product.icon.Replace(".png", ""));
        }

        private void CreateGo()
        {
            go = Services.PrefabFactoryService.Create("IconDailyDeal");
            go.transform.SetParent(Services.CarView.LeftIconContainer, false);
        }

        private void OnPromoTimeChanged(long value)
        {
            // Ticks are ignored while the icon is missing or inactive. Since timeText is set along
            // with go, it is never read before Init has assigned it.
            if (go != null && go.activeSelf)
            {
                timeText.text = TimeSpanExtension.HumanizeBig(System.TimeSpan.FromMilliseconds(value));
            }
        }

        private void OnClicked()
        {
            // The product is read at click time rather than taken from the last Init call.
            var promoProduct = Services.PromoService.GlobalPromoManager.PromoProduct;
            Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.Promo, "Clicked", promoProduct.gaId);
            Services.PopupService.ShowPromotion(promoProduct);
        }

        private void SetActive(bool value)
        {
            go.SetActive(value);
            Services.CarView.RebuildLeftContainerLayout();
        }
    }
}
