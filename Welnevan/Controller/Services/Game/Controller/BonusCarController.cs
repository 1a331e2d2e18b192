/*
 * Picks one of four bonus-car controllers from a spawned field's asset path and forwards later
 * calls to it. OnSpawn sets Active, and the choice holds until the next spawn. Check and Refresh
 * then act on that choice. A field whose asset matches none of the four paths clears Active, so
 * OnSpawn returns true and Check returns false.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller
{
    using Model;
    using View;

    public class BonusCarController : IBonusCarController
    {
        private readonly IBoardModel Model;
        public IBonusCarController Joker;
        public IBonusCarController Clown;
        public IBonusCarController Police;
        public IBonusCarController MegaPolice;

        /// <summary>
        /// Refresh dereferences this directly, so it may only be called while Active is non-null,
        /// which Check returning true guarantees.
        /// </summary>
        public IBonusCarController Active; // null for car - cascade

        public BonusCarController(IBoardModel model, IBoardView view)
        {
            Model = model;
            Joker = new JokerController(model, view);
            Clown = new ClownController(model, view);
            Police = new RegularPoliceController(model, view);
            MegaPolice = new MegaPoliceController(model, view);
        }

        public bool OnSpawn(IFieldModel fieldModel)
        {
            if (fieldModel.Asset == "jokerRainbow/jokerRainbow.prefab")
            {
                Active = Joker;
            }
            else if (fieldModel.Asset == "clown/clown.prefab")
            {
                Active = Clown;
            }
            else if (fieldModel.Asset == "policeCar/policeCar.prefab")
            {
                Active = Police;
            }
            else if (fieldModel.Asset == "policeCar/megaPoliceCar.prefab")
            {
                Active = MegaPolice;
            }
            else
            {
                // not a booster - normal car for cascade trigger
                Active = null;
            }

            // A plain car always yields true, and otherwise the chosen controller decides; the
            // police controllers always return false here.
            return Active == null || Active.OnSpawn(fieldModel);

        }

        public bool Check()
        {
            return Active != null && Active.Check();
        }

        public void Refresh()
        {
            Active.Refresh();
        }
    }
}
