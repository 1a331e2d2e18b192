/*
 * Contract for one piece on the board. It holds its position, direction, asset, sort depth and
 * layer, animation, colour, tarpaulin, type, states and children. Each Replace, status and action
 * method has a like-named event: ReplacePosition with PositionChanged, ShowStatus with
 * StatusShowed, Hit with OnHit, Clip with OnClip, and ActivateChild with OnChildActivate. Through
 * those events a view can follow the model.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.View.Hit;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.Controller.Services.Game.Model
{
    public interface IFieldModel
    {
        #region Events

        event Action PositionChanged;
        event Action AssetChanged;
        event Action<string> SpriteChanged;
        event Action<int> DirectionChanged;
        event Action<float> SortChanged;
        event Action<int> AnimationChanged;
        event Action OnDestroy;
        event Action<CarStateTypes> StatusRemoved;
        event Action<CarStateTypes> StatusShowed;
        event Action<CarStateTypes, int> StatusUpdated;
        event Action<int, HitType> OnHit;
        event Action<IHitAction> OnHitAction;
        event Action<Utils.Point> OnClip;
        event Action<string> OnChildActivate;
        event Action<string> OnChildDeactivate;
        event Action<int> SortLayerChanged;

        #endregion

        int Id { get; set; }

        /// <summary>
        /// Position and Direction have no setters here, so through this interface they change only
        /// via ReplacePosition and ReplaceDirection.
        /// </summary>
        Utils.Point Position { get; }

        int Direction { get; }

        string Asset { get; set; }

        float SortZ { get; set; }

        int Animation { get; set; }

        int Stake { get; set; }

        int Block { get; set; }

        int Pole { get; set; }

        FieldColor Color { get; set; }

        /// <summary>
        /// States is a list: HasState tests it, and RemoveStatus, ShowStatus and UpdateStatus each
        /// have their own event that carries the CarStateTypes value.
        /// </summary>
        List<CarStateTypes> States { get; }

        /// <summary>
        /// Children is a settable list of other field models, so a field can be given a whole new
        /// set of sub-fields.
        /// </summary>
        List<IFieldModel> Children { get; set; }

        FieldColor Tarpaulin { get; set; }

        FIELDS FieldType { get; set; }

        FieldData Data { get; }

        IdleAnimation IdleAnimation { get; set; }

        bool IsTypeOf(FIELDS type);

        bool HasState(CarStateTypes state);

        #region Methods

        void ReplaceAsset(string resource);

        void ReplaceSprite(string resource);

        void ReplaceDirection(int direction);

        void ReplacePosition(Utils.Point position);

        void ReplaceSort(float sortZ);

        void ReplaceAnimation(int animation);

        void RemoveStatus(CarStateTypes status);

        void ShowStatus(CarStateTypes status);

        void UpdateStatus(CarStateTypes status, int value);

        void Destroy();

        /// <summary>
        /// A hit comes in two forms: a participant count with a HitType, or an IHitAction whose
        /// Execute receives both a field model and its view.
        /// </summary>
        void Hit(int participantsCount, HitType type);

        void Hit(IHitAction action);

        void Clip(Utils.Point startPosition);

        void ActivateChild(string name);

        void DeactivateChild(string name);

        void ReplaceSortLayer(int layerId);

        #endregion
    }
}
