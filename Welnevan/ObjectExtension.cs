using UnityEngine;

namespace Welnevan
{
    /// <summary>
    /// Extensions on Unity objects. In the namespace Welnevan because its callers (in
    /// Welnevan.Controller.Services..., Welnevan.View..., Welnevan.CarEditor...) use it without a using directive.
    /// </summary>
    public static class ObjectExtension
    {
        /// <summary>Destroys the object (GameObject, Texture, component...) unless it is null or already destroyed.</summary>
        public static void SafeDestroy(this UnityEngine.Object obj)
        {
            // Unity's overloaded != also treats a destroyed object as null, so a second call does
            // nothing. Destroy takes effect at the end of the frame.
            if (obj != null)
            {
                UnityEngine.Object.Destroy(obj);
            }
        }

        /// <summary>Stretches the object's RectTransform over the whole of its parent.</summary>
        public static void ResizeToFitParent(this GameObject gameObject)
        {
            if (gameObject == null)
            {
                return;
            }
            var rectTransform = gameObject.GetComponent<RectTransform>();
            if (rectTransform == null)
            {
                return;
            }
            // Anchors at the parent's corners with zero offsets, so the rect keeps following the
            // parent's size when that size changes.
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;
        }
    }
}
