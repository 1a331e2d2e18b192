/*
 * Turns each non-empty field entry of the level data into a field model, first resolving the
 * prefab asset it will show and writing that asset back into the entry. The asset follows from the
 * type: cars and plain blockers are looked up by object id in settings, and stakes and poles come
 * from their own values. Rollers and runners use fixed prefabs, and every other type uses the
 * level target's asset.
 */
using System;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
    public class CreateFieldModelsProcess : IProcess
    {
        private bool completed;
        private readonly IBoardModel Model;

        public CreateFieldModelsProcess(IBoardModel model)
        {
            Model = model;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            foreach (FieldData data in Model.Data.Fields)
            {
                CreateFieldIfNotEmpty(data);
            }
            completed = true;
        }

        private void CreateFieldIfNotEmpty(FieldData data)
        {
            // The type is compared as text against the enum name, so entries of type Empty are
            // skipped and get no model.
            if (data.Type != FIELDS.Empty.ToString())
            {
                data.Asset = FindAsset(data);
                Model.AddField(data);
            }
        }

        private string FindAsset(FieldData data)
        {
            string result;

            if (data.isTypeOf(FIELDS.Car))
            {
                result = GetCarAsset(data.ObjectId);
            }
            else if (data.isTypeOf(FIELDS.Blocker))
            {
                result = GetBlockerAsset(data);
            }
            else if (data.isTypeOf(FIELDS.Roller))
            {
                result = "RoadRoller/RoadRoller.prefab";
            }
            else if (data.isTypeOf(FIELDS.Runner))
            {
                result = "Runner/Runner.prefab";
            }
            else
            {
                result = Model.Target.asset;
            }

            return result;
        }

        /// <summary>
        /// Scans every car without stopping, so with duplicate ids the last match wins; an unknown
        /// id yields an empty string.
        /// </summary>
        private string GetCarAsset(int objectId)
        {
            string asset = "";
            foreach (Car car in Model.SettingsService.GetCars())
            {
                if (car.Id == objectId)
                {
                    asset = car.Asset;
                }
            }
            return asset;
        }

        private string GetBlockerAsset(FieldData data)
        {
            // A positive stake takes precedence over a pole, and either one bypasses the lookup in
            // the blocker list.
            if (data.stake > 0)
            {
                return StakeTypes.GetStake(data.stake,data.Color);
            }
            if (data.pole > 0)
            {
                return PoleTypes.GetPole(data.pole);
            }

            string asset = "";
            foreach (Blocker blocker in Model.SettingsService.GetBlockers())
            {
                if (blocker.Id == data.ObjectId)
                {
                    asset = blocker.Asset;
                }
            }
            return asset;
        }
    }
}
