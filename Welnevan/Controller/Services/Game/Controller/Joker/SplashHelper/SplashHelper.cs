/*
 * Recolors a joker field with a splash. Animate records the field and the new asset, raises the
 * view locker, and plays a splash animation at the field's position with a color derived from the
 * asset, plus a sound. When the animation is done, the field's asset is replaced and the locker
 * lowered, so the change appears after the splash.
 */
using UnityEngine;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.Game.Model;

namespace Welnevan.Controller.Services.Game.Controller.Joker.SplashHelper
{
    public class SplashHelper : ISplashHelper
    {
        private readonly IBoardView View;

        /// <summary>
        /// Only one pending field and asset are kept; a second Animate before the first splash ends
        /// overwrites them, and both completions then apply the later asset to the later field.
        /// </summary>
        private IFieldModel field;
        private string newAsset;

        public SplashHelper(IBoardView view)
        {
            View = view;
        }

        public void Animate(IFieldModel jokerField, string asset)
        {
            field = jokerField;
            newAsset = asset;

            View.Locker.Increase("SplashHelper:Animate");
            MakeSplash(jokerField);
        }

        private void MakeSplash(IFieldModel jokerField)
        {
            View.AnimationService.GetJokerSplashAnimation(Welnevan.Model.CarColorTypes.GetSplashColorFromAsset(newAsset))
                .SetPosition(View.PositionProvider.GetPosition(jokerField.Position))
                .SetScale(View.PositionProvider.TileScale)
                .Done(OnSplashAnimationDone)
                .Build();

            View.AudioService.Play("bus_colour");
        }

        private void OnSplashAnimationDone()
        {
            field.ReplaceAsset(newAsset);
            View.Locker.Decrease("SplashHelper:OnSplashAnimationDone");
        }
    }
}
