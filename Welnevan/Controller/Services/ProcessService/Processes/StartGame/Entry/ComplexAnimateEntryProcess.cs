/*
 * Runs the opening camera animation for a multi-board level and reports completion when the tween
 * callback fires. The tutorial case is different: it first moves the camera one layer width to the
 * left, then plays the ordinary 0.4-second board entry tween. Other levels play a complex entry
 * tween whose type depends on the board count. The tween reference is kept after completion, so
 * later Process calls start nothing new.
 */
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model;
using static Welnevan.View.AnimationReference;
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.Entry
{
  public class ComplexAnimateEntryProcess : IProcess
  {
    private readonly IApplicationServices Services;
    private readonly int Count;
    private readonly bool IsTutorial;
    private bool completed;
    private ITween tween;

    public ComplexAnimateEntryProcess(IApplicationServices services, int count, bool isTutorial)
    {
      Services = services;
      Count = count;
      IsTutorial = isTutorial;
    }

    public bool IsComplete()
    {
      return completed;
    }

    public void Process()
    {
      if (tween == null)
      {
        if (IsTutorial)
        {
          // Only x changes, to the negative layer width, so the board entry tween starts from one
          // board to the left; y and z stay where they were.
          var originalPosition = CameraUtils.main.gameObject.transform.position;
          CameraUtils.main.gameObject.transform.position =
            new Vector3(-Services.LayerService.GetDimensions().x, originalPosition.y, originalPosition.z);
          tween = Services.TweenService.CameraBoardEntry(CameraUtils.main.gameObject, 0.4f, OnTweenDone);
        }
        else
        {
          tween = Services.TweenService.CameraComplexBoardEntry(CameraUtils.main.gameObject, GetAnimationType(), OnTweenDone);
        }
      }
    }

    /// <summary>
    /// A count of exactly 2 picks the two-board animation; every other value, including 1 or 0,
    /// falls through to the three-board animation.
    /// </summary>
    private AnimationType GetAnimationType()
    {
      if (Count == 2)
      {
        return AnimationType.TwoBoardsEntry;
      }

      return AnimationType.ThreeBoardsEntry;
    }

    private void OnTweenDone(ITween tw)
    {
      completed = true;
    }
  }
}
