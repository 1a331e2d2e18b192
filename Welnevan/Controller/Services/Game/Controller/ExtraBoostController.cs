/*
 * Grants bonus boost cars each time the real score passes another multiple of boostsPoints. It
 * listens to score changes to refresh the boost bar, and unsubscribes when the game finishes or
 * Destroy runs. AddExtraBoost raises BoostLevel once per threshold crossed and queues a boost car
 * on the color controller. Each boost is drawn from a bag of CLEAN, POLICE and REWIND entries, and
 * the bag is emptied before it is refilled.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using System;
using UnityEngine;
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Controller.Finish;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller
{
    public class ExtraBoostController : IExtraBoostController
    {
        private readonly IBoardModel model;
        private readonly IBoardView view;
        private readonly int boostsPoints;
        public List<BoostType> pool;
        private bool stoped;
        private readonly List<int> boostPool;

        public int BoostLevel { get; set; }
        public Action OnExtraBoost { get; set; }

        public ExtraBoostController(IBoardModel model, IBoardView view, int boostPoints, List<int> boostPool)
        {
            this.model = model;
            this.view = view;
            this.boostsPoints = boostPoints;
            this.boostPool = boostPool;
            model.ScoreController.OnPointsChanged += Update;
            model.FinishController.OnFinishCallback += Stop;
            BoostLevel = 1;
        }

        public void SetBoostLevel(int level)
        {
            this.BoostLevel = level;
        }

        public void AddExtraBoost(Action finish)
        {
            // With boostsPoints 1000, level 1 and score 2500, this loops twice and leaves level 3.
            while (model.ScoreController.RealScore >= BoostLevel * boostsPoints)
            {
                BoostLevel++;
                BoostType boostType = RandomBoost();
                model.ColorController.AddBonusCar(boostType);
                model.HistoryModel.ExtraBoostGot(boostType);
                view.AnalyticsService.Helper.BoostUsedEvent("garage_granted", boostType);
            }

            view.GuiView.BoostBar.ExtraBoost(finish);
            view.GuiView.BoostBar.SetProgress(GetProgress());

            if (OnExtraBoost != null)
                OnExtraBoost();
        }

        public bool Check()
        {
            // Also false when IsLast is set and the target is already complete.
            return model.ScoreController.RealScore >= BoostLevel * boostsPoints && (!model.IsLast || !model.TargetController.IsComplete());
        }

        public void Destroy()
        {
            this.Stop();
        }

        public int GetScore()
        {
            // Points still needed for the next threshold, never below 0. The single-argument
            // Mathf.Min just returns its value.
            return Mathf.Max(0, Mathf.Min(BoostLevel * boostsPoints - model.ScoreController.RealScore));
        }

        public float GetProgress()
        {
            // Not clamped. With points 1000, level 2 and score 1500 this gives 0.5, and it exceeds
            // 1 once the score passes the threshold before AddExtraBoost raises the level.
            return 1f - (float)Mathf.Min(BoostLevel * boostsPoints - model.ScoreController.RealScore) /
                boostsPoints;
        }

        private void Stop()
        {
            // The flag stops a second Stop, from both finish and Destroy, from unsubscribing
            // twice.
            if (!stoped)
            {
                model.ScoreController.OnPointsChanged -= Update;
                model.FinishController.OnFinishCallback -= Stop;
                stoped = true;
            }
        }

        private void Update(int scores)
        {
            view.GuiView.BoostBar.SetProgress(GetProgress());
        }

        private BoostType RandomBoost()
        {
            if (pool == null || pool.Count == 0)
                CreatePool();

            BoostType boostType = Welnevan.Utils.List.RandomElement(pool);
            pool.Remove(boostType);

            return boostType;
        }

        private void CreatePool()
        {
            pool = new List<BoostType>();
            // boostPool needs three counts: index 0 for CLEAN, 1 for POLICE and 2 for REWIND.
            for (int i = 0; i < boostPool[0]; i++)
                pool.Add(BoostType.CLEAN);
            for (int i = 0; i < boostPool[1]; i++)
                pool.Add(BoostType.POLICE);
            for (int i = 0; i < boostPool[2]; i++)
                pool.Add(BoostType.REWIND);
        }
    }
}
