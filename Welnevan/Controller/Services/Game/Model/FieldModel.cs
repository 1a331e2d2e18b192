/*
 * Keeps the state of one board object, read from FieldData at construction, and notifies views
 * through events. Most Replace methods store the new value, then raise the matching event if
 * anyone subscribed; ReplaceSprite, ReplaceSortLayer, ShowStatus and UpdateStatus only raise their
 * event. Moving or hitting the object also sets ForceStop on an attached IdleAnimation.
 * IdleAnimation is a plain holder for idle timing flags.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.View.Hit;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.Controller.Services.Game.Model
{
    public class FieldModel : IFieldModel
    {
        public Point Position { get { return position; } }
        public int Direction { get { return direction; } }

        public int Id { get; set; }
		public string Asset { get; set; }
        public float SortZ { get; set; }

        public int Animation { get; set; }

        public event Action PositionChanged;
        public event Action AssetChanged;
        public event Action<string> SpriteChanged;
        public event Action<int> DirectionChanged;
        public event Action<float> SortChanged;

        public event Action<int> AnimationChanged;

        public event Action<CarStateTypes> StatusRemoved;
        public event Action<CarStateTypes> StatusShowed;
        public event Action<CarStateTypes, int> StatusUpdated;
        public event Action OnDestroy;
        public event Action<int, HitType> OnHit;
        public event Action<IHitAction> OnHitAction;
        public event Action<Point> OnClip;

        public int Stake { get; set; }
        public int Block { get; set; }
        public int Pole { get; set; }
        public FieldColor Tarpaulin { get; set; }
        public List<CarStateTypes> States { get { return states; } }
        public event Action<string> OnChildActivate;
        public event Action<string> OnChildDeactivate;
        public List<IFieldModel> Children { get; set; }

        public event Action<int> SortLayerChanged;

        public FIELDS FieldType { get; set; }

        public FieldColor Color { get; set; }

        public FieldData Data { get; private set; }

        private Point position;
        private int direction;

        /// <summary>
        /// Built once by CreateStates from the status names in Data; RemoveStatus is the only
        /// method here that changes it afterwards.
        /// </summary>
        private List<CarStateTypes> states;

        public IdleAnimation IdleAnimation { get; set; }

        /// <summary>
        /// Copies the data's values into mutable properties; Data keeps the original object, which
        /// CreateStates reads.
        /// </summary>
        public FieldModel(FieldData data)
        {
            Data = data;
			Asset = data.Asset;
            position = new Point(data.PositionX, data.PositionY);
            direction = data.Direction;
            FieldType = data.getType();
            Color = data.Color;
            Id = data.ObjectId;
            Stake = data.stake;
            Block = data.block;
            Pole = data.pole;
			Tarpaulin = data.Tarpaulin;

            CreateStates();
        }

        public bool IsTypeOf(FIELDS value)
        {
            return FieldType == value;
        }

	    public void ReplaceAsset(string resource)
	    {
		    Asset = resource;
		    if (AssetChanged != null)
		    {
			    AssetChanged();
		    }
	    }

        /// <summary>
        /// Only raises SpriteChanged; unlike ReplaceAsset, the Asset property is left as it was.
        /// </summary>
        public void ReplaceSprite(string resource)
        {
            if (SpriteChanged != null)
            {
                SpriteChanged(resource);
            }
        }

        public void ReplaceDirection(int value)
        {
            direction = value;
            if (DirectionChanged != null)
            {
                DirectionChanged(direction);
            }
        }

        /// <summary>
        /// Also sets ForceStop on an attached IdleAnimation after PositionChanged is raised.
        /// </summary>
        public void ReplacePosition(Point value)
        {
            position = value;
            if (PositionChanged != null)
            {
                PositionChanged();
            }

            StopIdleIfExist();
        }

        public void ReplaceSort(float value)
        {
            SortZ = value;
            if (SortChanged != null)
            {
                SortChanged(SortZ);
            }
        }

        public void ReplaceAnimation(int value)
        {
            Animation = value;
            if (AnimationChanged != null)
            {
                AnimationChanged(Animation);
            }
        }

        /// <summary>
        /// Removes the first matching entry, if any, and raises StatusRemoved even when the state
        /// was not in the list.
        /// </summary>
        public void RemoveStatus(CarStateTypes status)
        {
            states.Remove(status);

            if (StatusRemoved != null)
            {
                StatusRemoved(status);
            }
        }

        public void ShowStatus(CarStateTypes status)
        {
            if (StatusShowed != null)
            {
                StatusShowed(status);
            }
        }

        /// <summary>
        /// True when at least one entry equals state.
        /// </summary>
        public bool HasState(CarStateTypes state)
        {
            return states.IndexOf(state) >= 0;
        }

        public void UpdateStatus(CarStateTypes state, int value)
        {
            if (StatusUpdated != null)
            {
                StatusUpdated(state, value);
            }
        }

        /// <summary>
        /// Only raises OnDestroy; removal from the board's list and grid is left to the caller, as
        /// BoardModel.DestroyField does.
        /// </summary>
        public void Destroy()
        {
            if (OnDestroy != null)
            {
                OnDestroy();
            }
        }

        /// <summary>
        /// Raises OnHit, then stops idling; the overload below does the same with OnHitAction.
        /// </summary>
        public void Hit(int participantsCount, HitType type)
        {
            if (OnHit != null)
            {
                OnHit(participantsCount, type);
            }

            StopIdleIfExist();
        }

        public void Hit(IHitAction action)
        {
            if (OnHitAction != null)
            {
                OnHitAction(action);
            }

            StopIdleIfExist();
        }

        public void Clip(Point startPosition)
        {
            if (OnClip != null)
            {
                OnClip(startPosition);
            }
        }

        public void ActivateChild(string name)
        {
            if (OnChildActivate != null)
            {
                OnChildActivate(name);
            }
        }

        public void DeactivateChild(string name)
        {
            if (OnChildDeactivate != null)
            {
                OnChildDeactivate(name);
            }
        }

        public void ReplaceSortLayer(int layerId)
        {
            if (SortLayerChanged != null)
            {
                SortLayerChanged(layerId);
            }
        }

        /// <summary>
        /// Each status string must match a CarStateTypes member name exactly, because Enum.Parse
        /// without ignoreCase throws ArgumentException for an unknown or differently cased name. An
        /// empty Status list yields no states.
        /// </summary>
        private void CreateStates()
        {
            states = new List<CarStateTypes>();

            foreach (string state in Data.Status)
            {
                states.Add((CarStateTypes) Enum.Parse(typeof (CarStateTypes), state));
            }
        }

        /// <summary>
        /// Does nothing when no IdleAnimation is attached.
        /// </summary>
        private void StopIdleIfExist()
        {
            if (IdleAnimation != null)
            {
                IdleAnimation.ForceStop = true;
            }
        }
    }

    /// <summary>
    /// ForceStop is the only field that FieldModel sets; Time and IsAnimating are left to other
    /// code.
    /// </summary>
    public class IdleAnimation
    {
        public float Time;
        public bool IsAnimating;
        public bool ForceStop;
    }
}
