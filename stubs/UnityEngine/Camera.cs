// Stand-in for Unity's UnityEngine.Camera and Canvas (the engine is not here): an orthographic mapping between world and screen with the camera's position, orthographicSize and the screen size; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static List<Camera> cameras = new List<Camera>();

        public Camera()
        {
            orthographic = true;
            orthographicSize = 5f;
            cullingMask = -1;
        }

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in cameras)
                {
                    if (c.destroyed || c.owner == null || !c.owner.activeInHierarchy)
                    {
                        continue;
                    }
                    if (c.owner.tag == "MainCamera" && c.enabled)
                    {
                        return c;
                    }
                    if (first == null)
                    {
                        first = c;
                    }
                }
                // With no enabled camera tagged MainCamera, the first active camera is returned
                // even if it is disabled or untagged; Unity returns null then.
                return first;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> result = new List<Camera>();
                foreach (Camera c in cameras)
                {
                    if (!c.destroyed && c.owner != null && c.owner.activeInHierarchy && c.enabled)
                    {
                        result.Add(c);
                    }
                }
                return result.ToArray();
            }
        }

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; }

        public int cullingMask { get; set; }

        public float depth { get; set; }

        public RenderTexture targetTexture { get; set; }

        public int pixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public float aspect
        {
            get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
        }

        public void Render()
        {
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float unitsPerPixel = UnitsPerPixel();
            // Works as an unrotated orthographic camera whatever orthographic and the rotation
            // say: with orthographicSize 5 and a 1000 by 1000 screen, one pixel is 0.01 units, so
            // pixel (600, 500) lies 1 unit right of the camera at its height.
            return new Vector3(
                c.x + (position.x - pixelWidth / 2f) * unitsPerPixel,
                c.y + (position.y - pixelHeight / 2f) * unitsPerPixel,
                c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float unitsPerPixel = UnitsPerPixel();
            return new Vector3(
                (position.x - c.x) / unitsPerPixel + pixelWidth / 2f,
                (position.y - c.y) / unitsPerPixel + pixelHeight / 2f,
                position.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(ViewportToScreenPoint(position));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return ScreenToViewportPoint(WorldToScreenPoint(position));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        internal override void OnAttached()
        {
            if (!cameras.Contains(this))
            {
                cameras.Add(this);
            }
        }

        internal static void Reset()
        {
            cameras = new List<Camera>();
        }

        private float UnitsPerPixel()
        {
            return pixelHeight == 0 ? 1f : orthographicSize * 2f / pixelHeight;
        }
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }

        public int sortingLayerID { get; set; }

        public string sortingLayerName { get; set; }

        public bool overrideSorting { get; set; }

        public Camera worldCamera { get; set; }
    }
}
