/*
 * Gives the transforms of the main, view, game, popup and render-texture canvases, plus the
 * dimensions and canvas scale factor. It also sets a canvas's layer or sorting order.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.LayerService
{
    public enum LayerType
    {
        GameCanvas,
        TutorialCanvas
    }
    
    public interface ILayerService
    {
        Transform GetCanvas();
        
        Transform GetView();
        
        Transform GetGameCanvas();
        
        Transform GetPopupCanvas();
        
        Transform GetRenderTextureCanvas();

        Vector2 GetDimensions();

        float GetCanvasScaleFactor();

        void SetLayer(Canvas canvas, LayerType layerType);

        void SetSortingOrder(Canvas canvas, int sortingOrder);
    }
}
