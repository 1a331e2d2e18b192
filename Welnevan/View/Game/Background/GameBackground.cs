/*
 * Base for board backgrounds. It loads a prefab under a parent, places it behind its siblings and
 * stretches it to the parent's full height. Destroy unloads the image's texture and then destroys
 * the object. Subclasses only choose the prefab path.
 */
using Welnevan.Controller.Services;
using UnityEngine;
namespace Welnevan.View.Game.Background
{
    public abstract class GameBackground : Destroyable
    {
        private readonly IApplicationServices Services;

        private readonly Transform Parent;

        private GameObject Main;

        protected GameBackground(IApplicationServices services, Transform parent, string prefab)
        {
            Services = services;
            Parent = parent;
            CreateMain(prefab);
        }

        private void CreateMain(string prefab)
        {
            Main = Services.PrefabFactoryService.Load(prefab);
            Main.transform.SetParent(Parent, false);
            // As first sibling, the background draws behind the parent's other children.
            Main.transform.SetAsFirstSibling();
            RectTransform rect = (RectTransform)Main.transform;
            // Anchors at the horizontal centre across the full height. Zeroing the vertical
            // offsets fills the parent's height while keeping the prefab's width.
            rect.anchorMin = new Vector2(.5f, 0);
            rect.anchorMax = new Vector2(.5f, 1);
            rect.offsetMin = new Vector2(rect.offsetMin.x, 0);
            rect.offsetMax = new Vector2(rect.offsetMax.x, 0);
        }

        public void Destroy()
        {
            // This expects Main to carry an Image component whose texture can be unloaded.
            Resources.UnloadAsset(Main.GetComponent<UnityEngine.UI.Image>().mainTexture);
            /* Need to make sure that big heavy textures like background
             * are cleaned properly.
             */
            Main.SafeDestroy();
        }
    }
}
