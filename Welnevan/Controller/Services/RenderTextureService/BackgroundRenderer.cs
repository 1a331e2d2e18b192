using UnityEngine;

namespace Welnevan.Controller.Services.RenderTextureService
{
    /// <summary>
    /// Captures an object into a texture with a dedicated camera. The texture is put on a quad
    /// sized to that camera's view.
    /// </summary>
    public class BackgroundRenderer : IBackgroundRenderer
    {
        public const float minOrtoSize = 5.0f; // Minimal "zoom out factor"
        public const float PPU = 100f;
        /// <summary>
        /// Renders layer 0 only.
        /// </summary>
        public const int cullingMask = 1;

        private readonly IApplicationServices Services;
        private readonly Camera camera;
        private int textureWidth = 64;
        private int textureHeight = 64;

        public BackgroundRenderer(IApplicationServices services)
        {
            Services = services;
            camera = services.PrefabFactoryService.Create("RenderTextureCamera").GetComponent<Camera>();
            // Half the screen height in world units at 100 pixels per unit, doubled until at least
            // minOrtoSize. E.g. 720 px gives 3.6, which doubles to 7.2.
            camera.orthographicSize = Screen.currentResolution.height / PPU / 2f;
            while (camera.orthographicSize < minOrtoSize)
            {
                camera.orthographicSize *= 2f;
            }
            camera.cullingMask = cullingMask;
        }

        public GameObject RenderToTexture(GameObject go, Vector3 cameraShift)
        {
            GameObject clone = Services.PrefabFactoryService.Create("BoardBackgroundFields");
            clone.name = "BackgroundCopy";
            // Read on each call so the texture follows the current screen size.
            textureWidth = Screen.width;
            textureHeight = Screen.height;

            // Set fields as a background. Size will be as screen.
            MeshRenderer renderer = clone.GetComponent<MeshRenderer>();

            camera.enabled = true; // Camera enable to retrieve a scene copy in a texture 

            Vector3 pos = go.transform.position;
            clone.transform.position = new Vector3(pos.x, pos.y, 1.0f); // Set copy background position behind original one

            go.transform.position = camera.transform.position; // Move original background to copy position

            camera.transform.position = camera.transform.position + cameraShift; // Apply CameraShift to capture whole board background
            Texture2D texture = RenderCurrentView(); // Retrieve background copy to texture
            // Undone right after capture, so shifts from successive calls do not add up.
            camera.transform.position = camera.transform.position - cameraShift; // Return to original position

            camera.enabled = false; // Camera disable to prevent any rendering

            renderer.material.mainTexture = texture; // Use copied texture to set background copy in frame

            go.transform.position = pos; // Move original fields background into its own position (back)

            // Matches the camera's view: height 2 × orthographicSize, width that times aspect.
            // E.g. size 7.2 and aspect 16/9 give 25.6 × 14.4.
            clone.transform.localScale = new Vector3(camera.orthographicSize * 2 * camera.aspect, camera.orthographicSize * 2, 1f);

            return clone;
        }

        private Texture2D RenderCurrentView()
        {
            RenderTexture temp = RenderTexture.GetTemporary(textureWidth, textureHeight);
            camera.targetTexture = temp;
            camera.Render();
            // ReadPixels reads from the active render texture, so this must be set first.
            RenderTexture.active = camera.targetTexture;
            Texture2D copy = new Texture2D(
            camera.targetTexture.width, camera.targetTexture.height, TextureFormat.RGBA32, false);
            copy.ReadPixels(new Rect(0, 0, camera.targetTexture.width, camera.targetTexture.height), 0, 0, false);
            copy.Apply();
            // Cleared before the release, so the camera never targets a released texture.
            camera.targetTexture = null;
            RenderTexture.ReleaseTemporary(temp);
            return copy;
        }
    }
}
