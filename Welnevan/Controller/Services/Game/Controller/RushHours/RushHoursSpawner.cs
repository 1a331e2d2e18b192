/*
 * Rush-hour sequence that turns each remaining move into a car. The first Update builds one car
 * asset per move left, gives a copy to the ribbon animator and keeps its own stack. Each SpawnCar
 * callback spends one move, pops a car, adds rush-hour score, shows a coloured score effect and
 * plays the rush sound. When the stack is empty the background clip stops, and the step completes
 * once AnimateOffset has passed.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.AudioService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.RushHours
{
    public class RushHoursSpawner : IRushHourUpdatable
    {
        /// <summary>
        /// 1.4/6 is about 0.233, the time counted after the stack empties before IsComplete turns
        /// true.
        /// </summary>
        public const float AnimateOffset = 1.4f / 6;
        private Stack<string> CarStack;
        private readonly IBoardModel Model;
        private readonly IBoardView View;
        private readonly PicaRandom picaRandom;
        private readonly int Score;
        private bool completed;
        private bool isFirstEnter = true;
        private float time = AnimateOffset;
        public ISoundClip soundClip;

        public RushHoursSpawner(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
            // Points for a single rush-hour unit, read once and shown on every car's score effect.
            Score = Model.ScoreController.GetPointsByType(ScoreType.RUSH_HOUR, 1);
            picaRandom = new PicaRandom(DateTime.Now.Millisecond);
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Update(float deltaTime)
        {
            if (isFirstEnter)
            {
                // Must run before CompleteIfShould, which reads CarStack.
                Init();
            }

            CompleteIfShould(deltaTime);

            isFirstEnter = false;
        }

        public void Destroy()
        {
            if (soundClip != null)
            {
                soundClip.Stop();
            }

            soundClip = null;
        }

        private void Init()
        {
            var list = GenerateRandomCarsList();
            // The Stack constructor pushes in list order, so Pop returns the last generated car
            // first and the current-colour car last.
            CarStack = new Stack<string>(list);

            View.GuiView.RibbonPanel.Animator.PlayRush(new Stack<string>(list), SpawnCar);
        }

        private void CompleteIfShould(float deltaTime)
        {
            // With zero moves left the stack starts empty, so the step completes after about 0.233
            // of accumulated deltaTime without spawning a car.
            if (CarStack.Count == 0)
            {
                StopBackgroundSound();

                time -= deltaTime;

                if (time < 0)
                {
                    completed = true;
                }
            }
        }

        private void SpawnCar()
        {
            Model.MovesLeftController.Decrease();
            SpawnAnimation(CarStack.Pop());
        }

        private void SpawnAnimation(string carAsset)
        {
            if (soundClip == null)
            {
                // Started with the first car only. StopBackgroundSound or Destroy stops the clip
                // and clears the field.
                soundClip = View.AudioService.GetSoundClip("nab_background").Play();
            }

            Model.ScoreController.Add(ScoreType.RUSH_HOUR);

            // The score effect gets a small random offset of up to 0.3 horizontally and 0.1
            // vertically.
            View.GuiView.ShowRushHourScoreFx(Score, CarColorTypes.GetColorFromAsset(carAsset), new Vector2(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(-0.1f, 0.1f)));
            Model.SoundController.RushQueuePlayer.Rush();
        }

        private List<string> GenerateRandomCarsList()
        {
            int count = Model.MovesLeftController.Count;

            var list = new List<string>();

            for (int i = 0; i < count; i++)
            {
                // Only the first entry uses the current colour; every other entry is a random
                // pick.
                list.Add(i == 0 ? Model.ColorController.Get().Asset : Model.ColorController.GetRandom().Asset);
            }

            return list;
        }

        private void StopBackgroundSound()
        {
            if (soundClip != null)
            {
                soundClip.Stop();
                soundClip = null;
            }
        }
    }
}
