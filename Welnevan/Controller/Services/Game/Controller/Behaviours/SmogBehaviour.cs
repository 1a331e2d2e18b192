/*
 * Keeps a spreading set of smog blockers. Car-destroy events hit any smog next to a destroyed car
 * through Escape, which removes it from the list and counts the removal. Each Update spawns one
 * new smog, on a randomly picked neighbouring tile of the current smog. It does so only if nothing
 * was removed since the previous Update, then resets the count. Spawned fields are added to the
 * model, the list and the view, and they reuse the first element's object id.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.Game.View.Hit;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game;
using Welnevan.Model.Game.Board;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public class SmogBehaviour : ISmogBehaviour, IBehaviour
    {
        private IBoardModel model;
        
        private IBoardView view;
        
        private PicaRandom picaRandom;

        private int count;
        
        private readonly List<IFieldModel> behaviourElements;

        public SmogBehaviour(List<IFieldModel> elements)
        {
            behaviourElements = elements;
        }

        public void Init(IBoardModel boardModel, IBoardView boardView)
        {
            // Seeded from the current millisecond, 0 to 999, so spawn choices vary between runs.
            picaRandom = new PicaRandom(DateTime.Now.Millisecond);
            model = boardModel;
            view = boardView;
            model.EventService.AddListener<CarDestroyEvent>(OnCarDestroy);
        }

        public void Update()
        {
            // Example: if a smog was cleared since the last Update, count is 1 and nothing spawns;
            // an Update with no clearing spawns one.
            if (count == 0)
            {
                SpawnSmogIfCan();    
            }

            count = 0;
        }

        public void Escape(IFieldModel fieldModel, bool addScore, IHitAction action = null)
        {
            // Fields not in the list are ignored, so the same smog is never hit twice. addScore
            // selects Common hits; otherwise Source hits are used.
            if (behaviourElements.Contains(fieldModel))
            {
                behaviourElements.Remove(fieldModel);
                if (action != null)
                {
                    model.HitField(fieldModel, action, addScore ? HitType.Common : HitType.Source);    
                }
                else
                {
                    model.HitField(fieldModel, 0, addScore ? HitType.Common : HitType.Source);    
                }
                count++;
            }
        }

        public void Destroy()
        {
            model.EventService.RemoveListener<CarDestroyEvent>(OnCarDestroy);
        }

        public List<IFieldModel> Elements()
        {
            return behaviourElements;
        }

        private void SpawnSmogIfCan()
        {
            List<ITileModel> tiles = new List<ITileModel>();
            foreach (var behaviourElement in behaviourElements)
            {
                // A tile bordering several smogs is added once per smog, which makes it a likelier
                // pick.
                tiles.AddRange(model.FinderModule.GetNeighbours(behaviourElement.Position, true));
            }

            if (tiles.Count > 0)
            {
                Spawn(tiles[picaRandom.next(tiles.Count - 1)]);
            }
        }
        
        private void Spawn(ITileModel tileModel)
        {
            var field = model.AddField(CreateSmogData(tileModel.Position));
            behaviourElements.Add(field);
            view.CreateField(field);
            view.AudioService.Play("smog_on", 1f);
        }

        private bool IsSmog(IFieldModel fieldModel)
        {
            return fieldModel != null && fieldModel.IsTypeOf(FIELDS.Blocker) && 
                   string.Equals(fieldModel.Asset, "smog/smog.prefab", StringComparison.OrdinalIgnoreCase);
        }

        private void OnCarDestroy(CarDestroyEvent e)
        { 
            for (var i = 0; i < e.list.Count; i++)
            {
                foreach (var fieldModel in model.FinderModule.FindNeighbours(e.list[i].Position, IsSmog).ToArray())
                {
                    Escape(fieldModel, true);
                }
            }
        }

        /// <summary>
        /// Only reached after SpawnSmogIfCan found tiles, which requires at least one element, so
        /// behaviourElements[0] exists. The position is written as x_y.
        /// </summary>
        private FieldData CreateSmogData(Point position)
        {
            FieldData fieldData = new FieldData
            {
                Position = position.x + "_" + position.y,
                Asset = "smog/smog.prefab",
                ObjectId = behaviourElements[0].Id
            };
            fieldData.setType(FIELDS.Blocker);
            return fieldData;
        }
    }

}
