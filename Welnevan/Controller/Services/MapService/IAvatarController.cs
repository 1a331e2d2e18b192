/*
 * Controls the player's map avatar. It is given the avatar, animates it in full, to halfway, or
 * from halfway to the end with completion callbacks, and can set it to the last position.
 */
using System;
using Welnevan.View;

namespace Welnevan.Controller.Services.MapService
{
    public interface IAvatarController
    {
        #region Destroyable
        void Destroy();
        #endregion
        
        #region Avatar
        void SetPlayerAvatar(IMapAvatar avatar);
        #endregion
        
        #region Animation
        void AnimateFull(Action onComplete);
        void AnimateHalfway(Action onComplete);
        void AnimateFromHalfwayToEnd(Action onComplete);
        void SetToLastPosition();

        #endregion
        
    }
}
