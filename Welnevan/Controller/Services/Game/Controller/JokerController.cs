/*
 * Drives the joker bonus. OnSpawn stores the joker field, and Check confirms that the same object
 * is still at its stored position. Refresh picks a colour for the joker, plays the splash for that
 * colour and then drops the stored field.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller
{
    using Joker.ColorPicker;
    using Joker.SplashHelper;
    using Model;
    using View;

    public class JokerController : IBonusCarController
    {

        private readonly IBoardModel Model;
        public IFieldModel jokerField;

        public ISplashHelper SplashHelper { get; set; }
        public IJokerColorPicker JokerColorPicker { get; set; }

        public JokerController(IBoardModel model, IBoardView view)
        {
            Model = model;
            SplashHelper = new SplashHelper(view);
            // The picker is seeded with the millisecond part of the current time, a value from 0
            // to 999.
            JokerColorPicker = new JokerColorPicker(model, System.DateTime.Now.Millisecond);
        }

        public bool Check()
        {
            return jokerField != null && Model.GetField(jokerField.Position.x, jokerField.Position.y) == jokerField;
        }

        public bool OnSpawn(IFieldModel fieldModel)
        {
            jokerField = fieldModel;
            return true;
        }

        public void Refresh()
        {
            // Requires a prior OnSpawn, since jokerField is null otherwise and is set back to null
            // below.
            var color = JokerColorPicker.Pick(jokerField);
            SplashHelper.Animate(jokerField, color);
            jokerField = null;
        }
    }

}
