/*
 * Configures the star bar in one Process call with gold on and off sprites for hard levels and
 * silver ones otherwise, both taken from the view's sprite factory.
 */
using Welnevan.Controller.Services.Game.View;
using UnityEngine;
using static Welnevan.View.UiReference;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
  public class SetupViewProcess : IProcess
  {
    private readonly IBoardView View;
    public readonly bool IsHard;
    private bool completed;

    public SetupViewProcess(IBoardView view, bool isHard)
    {
      this.View = view;
      this.IsHard = isHard;
    }

    public bool IsComplete()
    {
      return this.completed;
    }

    public void Process()
    {
      this.View.GuiView.StarBar.Setup(this.GetSpriteOn(), this.GetSpriteOff());
      this.completed = true;
    }

    private Sprite GetSpriteOn()
    {
      return this.View.SpriteFactoryService.Get(this.IsHard ? UiType.STAR_SPRITE_GOLD_ON : UiType.STAR_SPRITE_SILVER_ON);
    }

    private Sprite GetSpriteOff()
    {
      return this.View.SpriteFactoryService.Get(this.IsHard ? UiType.STAR_SPRITE_GOLD_OFF : UiType.STAR_SPRITE_SILVER_OFF);
    }
  }
}
