/*
 * Runs one camera entry tween on the main camera and reports completion from the tween's callback.
 * Process may be polled repeatedly: it starts the 0.4-second CameraBoardEntry tween only while no
 * tween is stored. The callback then sets the completed flag and drops the stored reference.
 */
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.Entry
{
  public class AnimateEntryProcess : IProcess
  {
    private readonly IApplicationServices Services;
    private bool completed;
    private ITween tween;

    public AnimateEntryProcess(IApplicationServices services)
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
        tween = Services.TweenService.CameraBoardEntry(CameraUtils.main.gameObject, 0.4f, OnTweenDone);
      }
    }

    private void OnTweenDone(ITween tw)
    {
      completed = true;
      tween = null;
    }
  }
}
