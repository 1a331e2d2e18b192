/*
 * Draws one cell of the edited grid and lets the user change it with a click. The cell's object is
 * made from the "FieldElement" prefab and named "x_y", the same key OnClick uses to fetch its
 * field from the board data. Refresh picks a sprite through FindAsset, which checks the field's
 * data in a fixed order of priority, and a text through Describe. Both stay empty when the field
 * is not on the board. A click passes the field to the panel's current modifier and then asks the
 * panel for a REFRESH.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Welnevan.CarEditor.Controller;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.View;

namespace Welnevan.CarEditor.View.Hud.Board
{
    /// <summary>
    /// One field of the edited board: shows what stands on it and, on a click, applies the palette's modifier to the
    /// field's data and refreshes the board.
    /// </summary>
    public class BoardFieldElement : BaseGui
    {
        public readonly int x;
        public readonly int y;

        private readonly IBoardPanel BoardPanel;
        private readonly IEditorController Controller;

        public BoardFieldElement(IBoardPanel boardPanel, IEditorController controller, int x, int y) : base(controller.Services.AudioService)
        {
            BoardPanel = boardPanel;
            Controller = controller;
            this.x = x;
            this.y = y;
            go = controller.Services.PrefabFactoryService.Create("FieldElement");
            // For example, x 3 and y 1 give "3_1"; OnClick builds the same string to look the
            // field up.
            go.name = x + "_" + y;
            addOnClickEvent(OnClick);
        }

        public void Refresh(FieldData field)
        {
            // A field missing from the board data gets no sprite and no text, so the cell shows
            // blank.
            var onBoard = BoardPanel.BoardData.Contains(field);
            var image = getChild("Image").GetComponent<Image>();
            var asset = onBoard ? FindAsset(field) : null;
            // The sprite key is the asset path without ".prefab", so "Runner/Runner.prefab" is
            // looked up as "Runner/Runner".
            image.sprite = string.IsNullOrEmpty(asset) ? null : Controller.Services.SpriteFactoryService.GetDynamic(asset.Replace(".prefab", ""));
            // With no sprite the Image is switched off rather than left drawing an empty graphic.
            image.enabled = image.sprite != null;
            getChild("Text").GetComponent<Text>().text = onBoard ? Describe(field) : "";
        }

        private void OnClick()
        {
            // Clicks do nothing until a palette modifier has been chosen.
            if (BoardPanel.Modifier == null)
            {
                return;
            }
            BoardPanel.Modifier.Modify(BoardPanel.BoardData.GetField(x + "_" + y));
            // The modifier only changes the field's data; the cells show the change only after the
            // panel's REFRESH.
            BoardPanel.ExecuteAction(BoardPanelActionType.REFRESH);
        }

        private string FindAsset(FieldData field)
        {
            // A field's seed asset takes priority over every other kind of object.
            if (!string.IsNullOrEmpty(field.SeedAsset))
            {
                return field.SeedAsset;
            }
            var settings = Controller.Services.SettingsService;
            if (field.isTypeOf(FIELDS.Car))
            {
                var car = settings.GetCars().FirstOrDefault(c => c.Id == field.ObjectId);
                return car != null ? car.Asset : null;
            }
            if (field.isTypeOf(FIELDS.Blocker))
            {
                // For blockers a stake wins over a pole, and a pole wins over a blocker from the
                // settings' catalog.
                if (field.stake > 0)
                {
                    return StakeTypes.GetStake(field.stake, field.Color);
                }
                if (field.pole > 0)
                {
                    return PoleTypes.GetPole(field.pole);
                }
                var blocker = settings.GetBlockers().FirstOrDefault(b => b.Id == field.ObjectId);
                return blocker != null ? blocker.Asset : null;
            }
            if (field.isTypeOf(FIELDS.Roller))
            {
                return "RoadRoller/RoadRoller.prefab";
            }
            if (field.isTypeOf(FIELDS.Runner))
            {
                return "Runner/Runner.prefab";
            }
            if (field.isTypeOf(FIELDS.Target))
            {
                var target = settings.GetTargets().Find(t => t.Id == field.ObjectId);
                return target != null ? target.asset : null;
            }
            // The arrow and the sign are checked only when none of the type checks above matched.
            if (field.Arrow > 0)
            {
                return "arrow/Arrow.prefab";
            }
            if (field.sign > 0)
            {
                return "sign/sign.prefab";
            }
            return null;
        }

        /// <summary>A short text of the field's values that have no picture: direction, states, stop, barrier, target value.</summary>
        private static string Describe(FieldData field)
        {
            var text = new System.Text.StringBuilder();
            // Empty fields show no direction letter even when a direction is set.
            if (field.Direction > 0 && !field.isTypeOf(FIELDS.Empty))
            {
                text.Append(((Direction)field.Direction).ToString()[0]);
            }
            if (field.Arrow > 0)
            {
                text.Append(" A").Append(((Direction)field.Arrow).ToString()[0]);
            }
            for (var i = 0; i < field.Status.Count; i++)
            {
                text.Append(' ').Append(field.Status[i]);
            }
            if (field.stop > 0)
            {
                text.Append(" STOP").Append(field.stop);
            }
            if (field.Barrier > 0)
            {
                // The value EditorUtils.BarrierSign shows as a bare " B"; any other barrier value
                // is appended after the B.
                text.Append(field.Barrier == EditorUtils.BarrierSign ? " B" : " B" + field.Barrier);
            }
            if (field.Target > 0)
            {
                text.Append(" T").Append(field.Target);
            }
            if (field.SeedObjectId > 0)
            {
                text.Append(" S").Append(field.SeedDirection);
            }
            // Every part starts with a space except the direction letter, so Trim removes the
            // leading space, e.g. stop 3 and target 5 give " STOP3 T5", which becomes "STOP3 T5".
            return text.ToString().Trim();
        }
    }
}
