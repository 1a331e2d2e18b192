/*
 * Declares a destroyable panel that exposes its ribbon animator, moves-left animator, car position
 * and GameObject. The ribbon can be shown or hidden separately from the panel, and the panel also
 * takes a moves description text.
 */
using Welnevan.Controller.Services;
using Welnevan.View.Game.RibbonAnimator;
using Welnevan.Model.Game.Objects;
using Welnevan.View.Game.MovesLeftAnimator;
using UnityEngine;

namespace Welnevan.View
{
    public interface IRibbonPanel : Destroyable
    {
        IRibbonAnimator Animator{get;}
        IMovesLeftAnimator MovesLeftAnimator{get;}
        Vector3 CarPosition { get; }
        GameObject Go{get;}
        void HideRibbon();
        void ShowRibbon();
        void Show();
        void SetMovesDescription(string text);
    }
}
