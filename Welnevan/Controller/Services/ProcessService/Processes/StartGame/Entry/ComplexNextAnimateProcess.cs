/*
 * Slides the main camera one layer width to the right to reach the next board, and completes when
 * the tween callback fires. Process starts the tween only while none is stored, so repeated
 * polling does not stack tweens.
 */
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.Entry
{
  public class ComplexNextAnimateProcess : IProcess
  {
    private readonly IApplicationServices Services;
    private bool completed;
    private ITween tween;

    public ComplexNextAnimateProcess(IApplicationServices services)
    {
      Services = services;
    }

    public bool IsComplete()
    {
      return completed;
    }

    public void Process()
    {
      if (tween == null)
      {
        // The target x is read once, when the tween starts: a camera at x 5 with a layer width of
        // 10 moves to 15.
        tween = Services.TweenService.CameraComplexBoardNext(CameraUtils.main.gameObject,
          CameraUtils.main.gameObject.transform.position.x + Services.LayerService.GetDimensions().x,
          OnTweenDone);
      }
    }

    private void OnTweenDone(ITween tw)
    {
      completed = true;
    }
  }
}
