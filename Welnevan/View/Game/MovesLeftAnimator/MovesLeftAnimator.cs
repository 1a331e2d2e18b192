/*
 * Displays the remaining move count. When moves are added in bulk, it plays a looping bonus
 * animation that counts the extra moves up one per loop. SetMoves compares each new value with the
 * last one it received. The FxComponent callback on the loop clip then lowers the pending loop
 * count, plays a sound and redraws the number, until the count reaches zero and the finish trigger
 * fires. Init must run before SetMoves.
 */
using Welnevan.Controller.Services.AnimationService;
using TMPro;
using UnityEngine;

namespace Welnevan.View.Game.MovesLeftAnimator
{
    public class MovesLeftAnimator : MonoBehaviour, IMovesLeftAnimator
    {
        private const string BonusMoveLoopClip = "MovesLeftText_5bounsHits";

        public Vector2 Position
        {
            get
            {
                Transform transform = this.transform;
                return transform.position;
            }
        }

        private TextMeshProUGUI text;
        private Animator animator;

        /// <summary>
        /// Bonus moves not yet counted up; the displayed number subtracts them from the total.
        /// </summary>
        private int loopCount;
        /// <summary>
        /// -1 marks that no value has been set since Init.
        /// </summary>
        private int totalCount;
        private bool isAnimationInProgress;

        private Controller.Services.AudioService.IAudioService AudioService;

        public void Init(Controller.Services.AudioService.IAudioService audioService)
        {
            AudioService = audioService;

            loopCount = 0;
            totalCount = -1;
            isAnimationInProgress = false;

            text = transform.Find("MovesLeftText_Child").GetComponent<TextMeshProUGUI>();
            animator = transform.GetComponent<Animator>();

            AddCallbacks();
        }

        public void SetMoves(int value)
        {
            int diff = value - totalCount;
            // Cases from a total of 20: SetMoves(19) gives diff -1 and shows 19; SetMoves(21)
            // gives diff 1 and shows 21 at once; SetMoves(25) gives diff 5 and starts the loop;
            // SetMoves(20) gives diff 0 and changes nothing on screen. The first call after Init
            // draws any value of 0 or more directly.
            if (IsSetDecrease(diff) || diff == 1 || IsSetSetup(diff))
            {
                SetText(value);
            }
            else if (IsSetIncrease(diff))
            {
                PlayAdditionalMoveAnimation(diff);
            }
            totalCount = value;
        }

        private bool IsSetSetup(int diff)
        {
            return totalCount == -1 && diff > 0;
        }

        private bool IsSetDecrease(int diff)
        {
            return diff < 0;
        }

        private bool IsSetIncrease(int diff)
        {
            return diff >= 1;
        }

        private void PlayAdditionalMoveAnimation(int additionalMovesCount)
        {
            loopCount += additionalMovesCount;
            SetAnimation(true);
        }

        private void AddCallbacks()
        {
            FxComponent component = GetOrCreateFxComponent();
            component.SetCallback(BonusMoveLoopClip, delegate { OnLoopStarted(); }, 0);
        }

        private void OnLoopStarted()
        {
            // Example after SetMoves(25) from 20: the loops leave loopCount at 4, 3, 2, 1 and 0
            // and show 21 to 25, and at zero the finish trigger is set.
            if (--loopCount == 0)
                SetAnimation(false);

            AudioService.Play("add_moves", 1.0f);

            SetText(totalCount);
        }

        private void SetAnimation(bool value)
        {
            // Triggers fire only when the flag changes, so more increases during a running loop
            // just add to loopCount.
            if (isAnimationInProgress != value)
            {
                isAnimationInProgress = value;
                animator.SetTrigger(value ? "loop" : "finish");
            }
        }

        private void SetText(int value)
        {
            // Both clamps keep the text at zero or above and treat a negative loopCount as zero.
            text.text = (Mathf.Max(0, value - Mathf.Max(0, loopCount))) + "";
        }

        private FxComponent GetOrCreateFxComponent()
        {
            return gameObject.GetComponent<FxComponent>() ?? gameObject.AddComponent<FxComponent>();
        }
    }
}
