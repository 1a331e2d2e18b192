/*
 * Precomputes Animator.StringToHash ids for animation names so callers can pass an int to Animator
 * calls instead of hashing a string each time. Every field is static readonly and is filled once,
 * when the class is first used. The id depends only on the exact string, so fields that hash the
 * same name hold the same value and match each other, even when their field names point at
 * different objects.
 */
using UnityEngine;

namespace Welnevan.Model
{
	public static class AnimationHashes
	{
		/// <summary>
		/// NONE is the literal 0 rather than the hash of any name.
		/// </summary>
		public static readonly int NONE = 0;
		/// <summary>
		/// Hashing is case sensitive, so each string must match the spelling and case of the name
		/// used in the animator, for example "idleLeft" and not "IdleLeft".
		/// </summary>
		public static readonly int IDLE = Animator.StringToHash("idle");
		public static readonly int IDLE_LEFT = Animator.StringToHash("idleLeft");
		public static readonly int IDLE_RIGHT = Animator.StringToHash("idleRight");
		public static readonly int IDLE_UP = Animator.StringToHash("idleUp");
		public static readonly int IDLE_DOWN = Animator.StringToHash("idleDown");
		public static readonly int IDLE_STOP = Animator.StringToHash("idleStop");
		public static readonly int JUMP = Animator.StringToHash("jump");
		public static readonly int UP = Animator.StringToHash("up");
		public static readonly int DOWN = Animator.StringToHash("down");
		/// <summary>
		/// BOARD_BOUNCE hashes "bounce", the same string as BOUNCE, so the two fields are equal;
		/// the fully qualified UnityEngine.Animator is the same call as the plain Animator used
		/// elsewhere.
		/// </summary>
		public static readonly int BOARD_FILLING = UnityEngine.Animator.StringToHash("filling");
		public static readonly int BOARD_BOUNCE = UnityEngine.Animator.StringToHash("bounce");
		public static readonly int BOARD_CHOPPER_BOUNCE = UnityEngine.Animator.StringToHash("chopperBounce");
		/// <summary>
		/// REMOVE_STATUS and REMOVE both hash "remove" and compare equal; editing one string would
		/// make them differ.
		/// </summary>
		public static readonly int REMOVE_STATUS = UnityEngine.Animator.StringToHash("remove");
		/// <summary>
		/// FIELD_FINISH and POLICE_FINISH both hash "finish", so a check against either one also
		/// matches the other.
		/// </summary>
		public static readonly int FIELD_FINISH = Animator.StringToHash("finish");
		public static readonly int CYCLE_OFFSET = Animator.StringToHash("cycleOffset");
		public static readonly int REMOVE = Animator.StringToHash("remove");
		public static readonly int ROLLER_HIT = Animator.StringToHash("rollerHit");
		/// <summary>
		/// POLICE_IDLE hashes "idle" just like IDLE, so the two values are the same int.
		/// </summary>
		public static readonly int POLICE_IDLE = Animator.StringToHash("idle");
		public static readonly int POLICE_FINISH = Animator.StringToHash("finish");
		public static readonly int POLICE_START_LEFT = Animator.StringToHash("startLeft");
		public static readonly int POLICE_START_UP = Animator.StringToHash("startUp");
		public static readonly int POLICE_START_DOWN = Animator.StringToHash("startDown");
		/// <summary>
		/// These two names are all lowercase ("threetotwo", "twotoone"), unlike the camel-case
		/// names around them, and must stay that way to match.
		/// </summary>
		public static readonly int FROM_THREE_TO_TWO = Animator.StringToHash("threetotwo");
		public static readonly int FROM_TWO_TO_ONE = Animator.StringToHash("twotoone");
		public static readonly int CHANGE = Animator.StringToHash("change");
		public static readonly int SHOW_OUT = Animator.StringToHash("showOut");
		public static readonly int FIRST_STAR = Animator.StringToHash("firstStar");
		public static readonly int SECOND_STAR = Animator.StringToHash("secondStar");
		public static readonly int THIRD_STAR = Animator.StringToHash("thirdStar");
		public static readonly int SHOW_IN = Animator.StringToHash("showIn");
		public static readonly int SHOW_IN_CENTER = Animator.StringToHash("showInCenter");
		public static readonly int SHOW_IN_NO_RESET = Animator.StringToHash("showInWithoutReset");
		public static readonly int SHOW_IN_NO_RESET_QUIT = Animator.StringToHash("showInWithoutResetAndQuit");
		public static readonly int SHOW_WARNING = Animator.StringToHash("showWarning");
		public static readonly int SCROLLBAR_BOUNCE = Animator.StringToHash("scrollbarBounce");
		public static readonly int HIDE = Animator.StringToHash("hide");
		public static readonly int SHOW = Animator.StringToHash("show");
		public static readonly int ACTIVE = Animator.StringToHash("active");
		public static readonly int INACTIVE = Animator.StringToHash("inactive");
		public static readonly int BOUNCE = Animator.StringToHash("bounce");
		public static readonly int PAYER = Animator.StringToHash("payer");
		public static readonly int NON_PAYER = Animator.StringToHash("nonPayer");
		public static readonly int EVENT_ICON_CURRENT_STATE = Animator.StringToHash("currentState");
		public static readonly int EVENT_ICON_WIN_STATE = Animator.StringToHash("winState");
		public static readonly int EVENT_ICON_ANIMATE_WON = Animator.StringToHash("animateWon");
		public static readonly int EVENT_ICON_ANIMATE_LOST = Animator.StringToHash("animateLost");
		public static readonly int EVENT_ICON_ANIMATE_LOST_CURRENT = Animator.StringToHash("animateLostCurrent");
		public static readonly int EVENT_ICON_ANIMATE_LOST_FIRST = Animator.StringToHash("animateLostFirst");
		public static readonly int EVENT_ICON_ANIMATE_START = Animator.StringToHash("animateStart");
		public static readonly int EXTRA_BOOST = Animator.StringToHash("boost");
		/// <summary>
		/// The reward-count fields use PascalCase but work like the other constants, one hash per
		/// name from "oneReward" to "fiveRewards".
		/// </summary>
		public static readonly int OneReward = Animator.StringToHash("oneReward");
		public static readonly int TwoRewards = Animator.StringToHash("twoRewards");
		public static readonly int ThreeRewards = Animator.StringToHash("threeRewards");
		public static readonly int FourRewards = Animator.StringToHash("fourRewards");
		public static readonly int FiveRewards = Animator.StringToHash("fiveRewards");

		/// <summary>
		/// SEC and THIRD hash the short names "sec" and "third" and are distinct from SECOND_STAR
		/// and THIRD_STAR.
		/// </summary>
		public static readonly int SEC = Animator.StringToHash("sec");
		public static readonly int THIRD = Animator.StringToHash("third");

		public static readonly int MAP_BOUNCE = Animator.StringToHash("mapBounce");
	}
}
