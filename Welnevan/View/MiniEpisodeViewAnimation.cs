/*
 * Sets the mini-episode progress view on a given object. Subclasses implement Animate and must
 * invoke the completion action. The default variant applies the final state in its constructor and
 * completes at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

using Welnevan.Controller.Services;
using Welnevan.Model;

using Debug = Welnevan.Logger.Debug;
using LoggerLevel = Welnevan.Logger.Level;

namespace Welnevan.View
{
  public class DefaultMiniEpisodeViewAnimation: MiniEpisodeViewAnimation
  {
    public DefaultMiniEpisodeViewAnimation(Action onComplete, GameObject gameObject, ICarServices services, int current) : base(onComplete, gameObject, services)
    {
      ShowDefaultView(current);
    }

    public override void Animate()
    {
      OnComplete();
    }
  }

  public abstract class MiniEpisodeViewAnimation: BaseGui, IMiniEpisodeViewAnimation
  {
    protected readonly ICarServices Services;
    protected readonly Action OnComplete;

    protected MiniEpisodeViewAnimation(Action onComplete, GameObject gameObject, ICarServices services) : base(services.AudioService)
    {
      OnComplete = onComplete;
      go         = gameObject;
      Services   = services;
    }

    public abstract void Animate();

    protected void ShowDefaultView(int value)
    {
      // The avatar slot is capped at 8. For example, a value of 3 uses Position3, and a value of
      // 12 uses Position8.
      getChild("Avatar").position = getChild(string.Format("Position{0}", Math.Min(8, value))).position;
      
      // There are nine stage icons, 0 to 8, and every index up to value gets the win-state
      // trigger. A value of 3 marks stages 0 through 3.
      for (int i = 0; i < 9; i++)
      {
        if (i <= value)
        {
          getChild(string.Format("Icon_Stage{0}", i)).GetComponent<Animator>().SetTrigger(AnimationHashes.EVENT_ICON_WIN_STATE);
        }
      }
    }
  }
}
