/*
 * Builds the board modifier that matches a target's type, tied to a board panel. Ambulance, train
 * and tram modifiers take FIELDS.Target and the target id. Snow, chopper and grass take only the
 * panel. The six color targets share ColorTargetModifier with their FieldColor. Any type not
 * listed returns null, so callers get no modifier rather than an exception.
 */
using Welnevan.CarEditor.Services.Boards.Modifiers;
using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Controller.Utils;
using Welnevan.Controller.Utils.Json;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;
using System;
using UnityEngine;

namespace Welnevan.Model{


    public class ModifierUtils {

        public static Modifiable GetTargetModifier(Target target, IBoardPanel boardPanel)
        {
            switch(target.Type)
            {
                // Vehicle targets are the only ones that also receive FIELDS.Target.
                case TARGETS.Ambulance:
                    return new AmbulanceModifier(boardPanel, FIELDS.Target, target.Id);
                case TARGETS.Train:
                    return new TrainModifier(boardPanel, FIELDS.Target, target.Id);
                case TARGETS.Tram:
                    return new TramModifier(boardPanel, FIELDS.Target, target.Id);
                // These three cases ignore target.Id entirely.
                case TARGETS.Snow:
                    return new SnowModifier(boardPanel);
                case TARGETS.Chopper:
                    return new ChopperModifier(boardPanel);
                case TARGETS.Grass:
                    return new GrassModifier(boardPanel);
                case TARGETS.Bin:
                    return new BinModifier(boardPanel, target.Id);
                case TARGETS.Tire:
                    return new TireModifier(boardPanel, target.Id);
                case TARGETS.Balloon:
                    return new BalloonModifier(boardPanel, target.Id);
                case TARGETS.Wreck:
                    return new WreckModifier(boardPanel, target.Id);
                // Empty still yields a real modifier; null comes only from the default branch.
                case TARGETS.Empty:
                    return new EmptyModifier(boardPanel, target.Id);
                // One modifier class serves all six colors and differs only in the FieldColor
                // passed.
                case TARGETS.Blue:
                    return new ColorTargetModifier(boardPanel, target.Id, FieldColor.Blue);
                case TARGETS.Green:
                    return new ColorTargetModifier(boardPanel, target.Id, FieldColor.Green);
                case TARGETS.Orange:
                    return new ColorTargetModifier(boardPanel, target.Id, FieldColor.Orange);
                case TARGETS.Red:
                    return new ColorTargetModifier(boardPanel, target.Id, FieldColor.Red);
                case TARGETS.Violet:
                    return new ColorTargetModifier(boardPanel, target.Id, FieldColor.Violet);
                case TARGETS.Yellow:
                    return new ColorTargetModifier(boardPanel, target.Id, FieldColor.Yellow);
                // Unlisted target types return null instead of throwing, so the result must be
                // checked before use.
                default:
                    return null;
            }
            
        }
    }
}
