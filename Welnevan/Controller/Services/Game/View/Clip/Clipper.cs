/*
 * Base for clippers that limit where a field's sprites are drawn by setting four bound values on a
 * cloned clip material. Init stores the field view and must come before Clip. Clip clones the
 * material, gathers the sprite renderers under the field's object, resets the bounds to the full 0
 * to 1 range, lets the subclass narrow them, and assigns the material to each renderer. Destroy
 * puts the default sprite material back.
 */
using Welnevan.Controller.Services.Game.View.Clip;
using Welnevan.Controller.Utils;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.View.Clip
{
    public abstract class Clipper
    {
        public const string MinY = "_MinY";
        public const string MaxY = "_MaxY";

        public const string MinX = "_MinX";
        public const string MaxX = "_MaxX";

        protected readonly IBoardView View;

        protected IFieldView FieldView;

        private SpriteRenderer[] renderers;

        protected Clipper(IBoardView view)
        {
            View = view;
        }

        public void Init(IFieldView field)
        {
            FieldView = field;
        }

        /// <summary>
        /// A new material instance is made on every call, so each clipped field keeps its own
        /// bounds.
        /// </summary>
        public void Clip(Point startPosition)
        {
            Material material = Object.Instantiate(View.SpriteFactoryService.CrudReference.Clip);
            renderers = FieldView.GO.GetComponentsInChildren<SpriteRenderer>();

            ResetValues(material);
            ModifyMaterialValue(material, startPosition);

            SetMaterial(material);
        }

        /// <summary>
        /// Restores the default material only if Clip has run, since renderers is null before that.
        /// </summary>
        public void Destroy()
        {
            if (renderers != null)
            {
                SetMaterial(View.SpriteFactoryService.CrudReference.SpritesDefault);
            }
        }

        protected abstract void ModifyMaterialValue(Material material, Point startPosition);

        /// <summary>
        /// Equals 0.5 + (fieldY - cameraY + size / 2) / height, the cell's upper edge as a fraction
        /// of an area of that height centred on the main camera. Example: height 10, camera y 0,
        /// cell y 2, size 1 gives 1 - (5 - 2 - 0.5) / 10 = 0.75. The Up variant adds the half size
        /// instead, giving the lower edge, 0.65 here; Left and Right repeat this on x, giving the
        /// right and left edges respectively.
        /// </summary>
        protected float CalculateDownDirectionValue(Vector2 dimensions, Point position)
        {
            float value = dimensions.y / 2 + CameraUtils.main.transform.position.y - View.PositionProvider.GetPosition(position).y - View.PositionProvider.GetFieldSize() / 2;

            return 1 - (value / dimensions.y);
        }

        protected float CalculateUpDirectionValue(Vector2 dimensions, Point position)
        {
            float value = dimensions.y / 2 + CameraUtils.main.transform.position.y - View.PositionProvider.GetPosition(position).y + View.PositionProvider.GetFieldSize() / 2;

            return 1 - (value / dimensions.y);
        }

        protected float CalculateLeftDirectionValue(Vector2 dimensions, Point position)
        {
            float value = dimensions.x / 2 + CameraUtils.main.transform.position.x - View.PositionProvider.GetPosition(position).x - View.PositionProvider.GetFieldSize() / 2;

            return 1 - (value / dimensions.x);
        }

        protected float CalculateRightDirectionValue(Vector2 dimensions, Point position)
        {
            float value = dimensions.x / 2 + CameraUtils.main.transform.position.x - View.PositionProvider.GetPosition(position).x + View.PositionProvider.GetFieldSize() / 2;

            return 1 - (value / dimensions.x);
        }

        private void SetMaterial(Material material)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].material = material;
            }
        }

        private void ResetValues(Material material)
        {
            material.SetFloat(MinY, 0);
            material.SetFloat(MaxY, 1);

            material.SetFloat(MinX, 0);
            material.SetFloat(MaxX, 1);
        }
    }
}
