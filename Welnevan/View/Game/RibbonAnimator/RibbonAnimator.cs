/*
 * Drives the ribbon that shows the current car or boost in a frame. It picks an animator trigger
 * or clip from the car's boost type, swaps the car and frame sprites, and runs a rush sequence
 * that pops car asset names one by one. Animation events added to the shared clips call methods
 * here by name: the rush clip near its end asks for the next car, show-in clips at their start
 * apply the pending frame sprite, and boost show-in clips near their end raise
 * CarInFrameClipCompleted. Init must run first.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.SpriteFactoryService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.View.Game.RibbonAnimator
{

    public class RibbonAnimator : MonoBehaviour, IRibbonAnimator
    {

        public enum RibbonState
        {
            NONE,

            SHOWN,
            HIDDEN
        }

        public event Action CarInFrameClipCompleted;

        /// <summary>
        /// Speed gained per rush turn, capped by maxSpeedUp.
        /// </summary>
        public const float speedUpPercent = 0.02f;
        private const float maxSpeedUp = 1.5f;

        /// <summary>
        /// These three strings must equal the names of the methods they target, since animation
        /// events call methods by name.
        /// </summary>
        private const string onRushHourEndFunctionName = "OnRushHourEnd";
        private const string onShowInStartFunctionName = "OnShowInStart";
        private const string onBoostShowInEnd = "OnBoostShowInEnd";

        private const string CarInFrameShowInClip = "CarInFrameShowIn";
        private const string RushHoursClip = "CarInFrameRushHours";

        private const string JokerInFrameShowInClip = "JokerInFrameShowIn";
        private const string ClownInFrameShowInClip = "ClownInFrameShowIn";
        private const string PoliceInFrameShowInClip = "PoliceInFrameShowIn";

        public readonly int ShowTrigger = Animator.StringToHash("show");
        public readonly int HideTrigger = Animator.StringToHash("hide");
        public readonly int SpawnTrigger = Animator.StringToHash("spawn");

        public readonly int ShowJokerTrigger = Animator.StringToHash("showJoker");
        public readonly int ShowClownTrigger = Animator.StringToHash("showClown");
        public readonly int ShowPoliceTrigger = Animator.StringToHash("showPolice");

        public readonly int RushHourTrigger = Animator.StringToHash("rushHour");

        public Vector2 Position
        {
            get
            {
                Transform transform = this.transform;
                return transform.position;
            }
        }

        private ISpriteFactoryService SpriteFactoryService;

        private Animator animator;
        private Image driveInChild;
        private Image carColorFrame;
        private Image bonusCar;
        /// <summary>
        /// Frame sprite chosen for the next car; it is copied onto carColorFrame only when a
        /// show-in clip starts or ReplaceCar applies it.
        /// </summary>
        private Sprite carFrameSprite;

        /// <summary>
        /// NONE until the first show or hide; only ShowCar reads it, to hide a car that is still
        /// shown.
        /// </summary>
        public RibbonState state = RibbonState.NONE;

        private Stack<String> rushStack;
        private Action OnRushTurn;

        /// <summary>
        /// Rush turns played since Init; it is not reset between rushes, so a later rush starts at
        /// the speed already reached.
        /// </summary>
        private int count = 0;

        public void Init(ISpriteFactoryService spriteFactoryService)
        {
            state = RibbonState.NONE;

            count = 0;

            SpriteFactoryService = spriteFactoryService;

            animator = transform.GetComponent<Animator>();
            animator.speed = 1;

            MapChildren();
            AddCallbacks();
        }

		public void ShowCar(Car car)
		{
            if (state == RibbonState.SHOWN)
            {
                // The hide trigger and the new show trigger are both set in this one call.
                HideCar();
            }

            // REWIND and JOKER share the joker trigger and both police types share the police
            // trigger; any other type plays the plain car animation with its asset.
            if (car.type == BoostType.REWIND || car.type == BoostType.JOKER)
                ShowBonus(car, ShowJokerTrigger);
            else if (car.type == BoostType.CLEAN)
                ShowBonus(car, ShowClownTrigger);
            else if (car.type == BoostType.POLICE)
                ShowBonus(car, ShowPoliceTrigger);
            else if (car.type == BoostType.MEGAPOLICE)
                ShowBonus(car, ShowPoliceTrigger);
            else PlayDefaultAnimation(car.Asset);

            state = RibbonState.SHOWN;
        }

		public void HideCar()
		{
			animator.SetTrigger(HideTrigger);
            state = RibbonState.HIDDEN;
		}

        public void SpawnCar()
        {
            animator.SetTrigger(SpawnTrigger);
            state = RibbonState.HIDDEN;
        }

        public void ReplaceCar(Car car)
        {
            // Unlike ShowCar, this jumps straight to a clip with Animator.Play and leaves state
            // unchanged; only REWIND selects the joker clip here, so JOKER gets the plain car
            // clip.
            UpdateCarAndFrame(car.Asset);

            if (car.type == BoostType.REWIND)
                SetBoostAndPlay(JokerInFrameShowInClip);
            else if (car.type == BoostType.CLEAN)
                SetBoostAndPlay(ClownInFrameShowInClip);
            else if (car.type == BoostType.POLICE)
                SetBoostAndPlay(PoliceInFrameShowInClip);
            else if (car.type == BoostType.MEGAPOLICE)
                SetBoostAndPlay(PoliceInFrameShowInClip);
            else SetBoostAndPlay(CarInFrameShowInClip);

            // Applies the new frame at once instead of waiting for the clip's start event, which
            // calls the same method again.
            OnShowInStart();
        }

        public void PlayRush(Stack<String> cars, Action onRushTurn)
        {
            rushStack = cars;
            OnRushTurn = onRushTurn;

            // Called directly to start the first turn; later turns come from the event at 95% of
            // the rush clip.
            OnRushHourEnd();
        }

		public void OnRushHourEnd()
		{
            // An empty stack does nothing, which ends the chain of rush turns.
            if (rushStack.Count > 0)
            {
                // Example: on turn 10 the speed is min(1.5, 1 + 0.02 * 10) = 1.2; from turn 25 on
                // it stays at the 1.5 cap.
                animator.speed = Mathf.Min(maxSpeedUp, 1 + (speedUpPercent * count++));

                driveInChild.sprite = SpriteFactoryService.GetCarInFrameSprite(rushStack.Pop());

                animator.SetTrigger(RushHourTrigger);

                OnRushTurn();
            }
		}

		public void OnBoostShowInEnd()
		{
            OnCarInFrameCompleted();
		}

        private void SetBoostAndPlay(string clip)
        {
            animator.Play(clip);
        }

        private void ShowBonus(Car car, int trigger)
        {
            animator.SetTrigger(trigger);
            bonusCar.sprite = SpriteFactoryService.GetBonusCarRibbonSprite(car.type);

            // The mega police car is drawn at 1.3 scale; other types reset it to 1, so the image
            // does not keep the larger scale.
            if (car.type == BoostType.MEGAPOLICE) bonusCar.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
            else bonusCar.transform.localScale = new Vector3(1f, 1f, 1f);

            carFrameSprite = SpriteFactoryService.GetCarFrameSprite(car.Asset);
        }

        public void PlayDefaultAnimation(string resource)
        {
            UpdateCarAndFrame(resource);
            animator.SetTrigger(ShowTrigger);

            // A zero-time Update makes the animator evaluate the show trigger immediately instead
            // of on its next regular update.
            animator.Update(0);
        }

        private void AddCallbacks()
        {
            FxComponent component = gameObject.GetComponent<FxComponent>() ?? gameObject.AddComponent<FxComponent>();
            // The plain car show-in raises CarInFrameClipCompleted through this completion
            // callback, while the boost show-ins raise it through the event added at 95%.
            component.SetCompletedCallback(CarInFrameShowInClip, delegate
            {
                OnCarInFrameCompleted();
            });

            // Events are added to the controller's clip assets, which are shared, so a second Init
            // or another instance can find them already present.
            foreach (var clip in animator.runtimeAnimatorController.animationClips)
            {
                if (clip.name.Equals(RushHoursClip))
                {
                    AddCallbackToClip(clip, onRushHourEndFunctionName, 0.95f);
                }
                else if (clip.name.Equals(CarInFrameShowInClip) ||
                    clip.name.Equals(JokerInFrameShowInClip) ||
                    clip.name.Equals(ClownInFrameShowInClip) ||
                    clip.name.Equals(PoliceInFrameShowInClip))
                {
                    AddCallbackToClip(clip, onShowInStartFunctionName, 0);
                }

                if (clip.name.Equals(JokerInFrameShowInClip) ||
                    clip.name.Equals(ClownInFrameShowInClip) ||
                    clip.name.Equals(PoliceInFrameShowInClip))
                {
                    AddCallbackToClip(clip, onBoostShowInEnd, 0.95f);
                }
            }
        }

        private void AddCallbackToClip(AnimationClip clip, string functionName, float percent)
        {
            // The name check stops repeated registration from adding the same event twice.
            if (DoesEventExists(clip, functionName))
                return;

            // Example: for a 2-second clip and a percent of 0.95, the event fires at 1.9 seconds.
            AnimationEvent evt = new AnimationEvent
            {
                functionName = functionName,
                time = clip.length * percent
            };

            clip.AddEvent(evt);
        }

        private void MapChildren()
        {
            // The null checks let Init run again without repeating the lookups.
            if (driveInChild == null)
            {
                driveInChild = transform.Find("RibbonMask/CarInFrame_DriveIn").GetComponent<Image>();
            }

            if (bonusCar == null)
            {
                bonusCar = transform.Find("RibbonMask/CarInFrame_Bonus/Img").GetComponent<Image>();
            }

            if (carColorFrame == null)
            {
                carColorFrame = transform.Find("CarColorFrame").GetComponent<Image>();
            }
        }

        private void UpdateCarAndFrame(string resource)
        {
            driveInChild.sprite = SpriteFactoryService.GetCarInFrameSprite(resource);
            carFrameSprite = SpriteFactoryService.GetCarFrameSprite(resource);
        }

        private void OnShowInStart()
        {
            carColorFrame.sprite = carFrameSprite;
        }

        private bool DoesEventExists(AnimationClip clip, string functionName)
        {
            for (int i = 0; i < clip.events.Length; i++)
            {
                if (clip.events[i].functionName == functionName)
                    return true;
            }
            return false;
        }

        private void OnCarInFrameCompleted()
        {
            if (CarInFrameClipCompleted != null)
            {
                CarInFrameClipCompleted();
            }
        }
    }
}
