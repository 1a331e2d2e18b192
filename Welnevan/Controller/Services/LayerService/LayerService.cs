using UnityEngine;

namespace Welnevan.Controller.Services.LayerService
{
    /// <summary>
    /// Holds the canvases that the interface is parented to, taken from the scene or made at the
    /// start when the scene has none:
    /// "Canvas" (the HUD, with "View" as its first child, where the map and game views go, under
    /// the HUD), "GameCanvas" (the game's own elements over the HUD), "PopupCanvas" (popups over
    /// everything) and "RenderTextureCanvas" (drawn into a texture, behind all).
    /// Canvases sort by their sorting layer, named as the LayerType values ("GameCanvas" below
    /// "TutorialCanvas"), then by their sorting order.
    /// </summary>
    public class LayerService : ILayerService
    {
        public const string CanvasName = "Canvas";
        public const string ViewName = "View";
        public const string GameCanvasName = "GameCanvas";
        public const string PopupCanvasName = "PopupCanvas";
        public const string RenderTextureCanvasName = "RenderTextureCanvas";

        // The resolution the interface was laid out for (portrait); the canvas scales to the screen from it.
        public const float ReferenceWidth = 1080f;
        public const float ReferenceHeight = 1920f;

        /// <summary>
        /// All canvases except PopupCanvas share the GameCanvas layer and sort by order: render
        /// texture (-10), then Canvas (0), then GameCanvas (10). PopupCanvas is on TutorialCanvas,
        /// which sorts above them.
        /// </summary>
        private const int CanvasSortingOrder = 0;
        private const int GameCanvasSortingOrder = 10;
        private const int PopupCanvasSortingOrder = 20;
        private const int RenderTextureCanvasSortingOrder = -10;

        private readonly Transform canvas;
        private readonly Transform view;
        private readonly Transform gameCanvas;
        private readonly Transform popupCanvas;
        private readonly Transform renderTextureCanvas;

        public LayerService()
        {
            canvas = FindOrCreateCanvas(CanvasName, LayerType.GameCanvas, CanvasSortingOrder);
            view = canvas.Find(ViewName);
            if (view == null)
            {
                view = new GameObject(ViewName, typeof(RectTransform)).transform;
                view.SetParent(canvas, false);
            }
            // Placed first, so the View draws beneath every other child of Canvas.
            view.SetAsFirstSibling();

            gameCanvas = FindOrCreateCanvas(GameCanvasName, LayerType.GameCanvas, GameCanvasSortingOrder);
            popupCanvas = FindOrCreateCanvas(PopupCanvasName, LayerType.TutorialCanvas, PopupCanvasSortingOrder);
            renderTextureCanvas = FindOrCreateCanvas(RenderTextureCanvasName, LayerType.GameCanvas, RenderTextureCanvasSortingOrder);
        }

        public Transform GetCanvas()
        {
            return canvas;
        }

        public Transform GetView()
        {
            return view;
        }

        public Transform GetGameCanvas()
        {
            return gameCanvas;
        }

        public Transform GetPopupCanvas()
        {
            return popupCanvas;
        }

        public Transform GetRenderTextureCanvas()
        {
            return renderTextureCanvas;
        }

        /// <summary>The size of the screen in world units, as the main camera sees it.</summary>
        public Vector2 GetDimensions()
        {
            Camera camera = CameraUtils.main;
            if (camera == null)
            {
                // Without a camera the fallback is in pixels, not world units.
                return new Vector2(Screen.width, Screen.height);
            }

            // orthographicSize is half the visible height. For example, size 5 at aspect 0.5625
            // gives 5.625 × 10.
            float height = camera.orthographicSize * 2f;
            return new Vector2(height * camera.aspect, height);
        }

        /// <summary>How much the canvas is scaled from the reference resolution to fit the screen.</summary>
        public float GetCanvasScaleFactor()
        {
            // The smaller ratio keeps the whole layout on screen. For example, 720×1920 gives
            // min(0.667, 1) = 0.667.
            return Mathf.Min(Screen.width / ReferenceWidth, Screen.height / ReferenceHeight);
        }

        public void SetLayer(Canvas canvas, LayerType layerType)
        {
            if (canvas == null)
            {
                return;
            }

            // Without overrideSorting, a nested canvas ignores its own sorting layer.
            canvas.overrideSorting = true;
            canvas.sortingLayerName = layerType.ToString();
        }

        public void SetSortingOrder(Canvas canvas, int sortingOrder)
        {
            if (canvas == null)
            {
                return;
            }

            canvas.overrideSorting = true;
            canvas.sortingOrder = sortingOrder;
        }

        private Transform FindOrCreateCanvas(string name, LayerType layerType, int sortingOrder)
        {
            // GameObject.Find only returns active objects, so an inactive canvas of this name
            // leads to a new one.
            GameObject go = GameObject.Find(name);
            if (go == null)
            {
                go = new GameObject(name, typeof(RectTransform));
            }

            Canvas component = go.GetComponent<Canvas>();
            // A Canvas already in the scene keeps its own camera, layer and order; these are only
            // set on a canvas added here.
            if (component == null)
            {
                component = go.AddComponent<Canvas>();
                component.worldCamera = CameraUtils.main;
                SetLayer(component, layerType);
                SetSortingOrder(component, sortingOrder);
            }

            return go.transform;
        }
    }
}
