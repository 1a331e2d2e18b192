/*
 * Central table of prefab paths and object names, grouped by board, pre-game objects, audio, GUI
 * and fly-to-target effects. The two methods pick a barrier name from a Direction. Names ending in
 * ".prefab" are folder/file paths, while the others are bare names or short "Folder/Name" paths.
 * Several strings repeat literals that other classes hold on their own, so editing one copy does
 * not change the others.
 */
using System;
using UnityEngine;

namespace Welnevan.Model
{
	public static class PrefabUtils
	{
		#region Board
		/// <summary>
		/// Constants are compiled into the code that uses them, so changing a value here needs
		/// those callers to be rebuilt as well.
		/// </summary>
		public const string PREFAB_FRAME_ROUNDED = "Board/FrameRounded.prefab";
		public const string PREFAB_TILE = "Board/BackgroundTile.prefab";

		/// <summary>
		/// With isEditor true it returns one of the name constants below; otherwise it returns a
		/// "Barrier/..." path. In editor mode, RIGHT and LEFT both give HORIZONTAL_BARRIER_BASE,
		/// and UP and DOWN get separate names.
		/// </summary>
		public static string GetBaseBarrierByDirection(Direction direction, bool isEditor)
		{
			if (direction.Equals(Direction.UP))
			{
				return isEditor ? VERTICAL_BARRIER_UP : "Barrier/BarrierUp";
			}
			if (direction.Equals(Direction.DOWN))
			{
				return isEditor ? VERTICAL_BARRIER_DOWN : "Barrier/BarrierDown";
			}
			if (direction.Equals(Direction.RIGHT))
			{
				return isEditor ? HORIZONTAL_BARRIER_BASE : "Barrier/BarrierRight";
			}
			// Any direction that is not UP, DOWN or RIGHT, including LEFT, ends here.
			return isEditor ? HORIZONTAL_BARRIER_BASE : "Barrier/BarrierLeft";
		}
		#endregion

		#region Pre game prefabs
		/// <summary>
		/// Collapses the four directions to two: UP and DOWN give VERTICAL_BARRIER, and every other
		/// value gives HORIZONTAL_BARRIER.
		/// </summary>
		public static string GetBarrierByDirection(Direction direction)
		{
			if (direction.Equals(Direction.UP) || direction.Equals(Direction.DOWN))
			{
				return VERTICAL_BARRIER;
			}

			return HORIZONTAL_BARRIER;
		}

		/// <summary>
		/// Names without a file extension are plain names, unlike the ".prefab" paths further down.
		/// </summary>
		public const string END_OF_MAP = "CouldVeil";
		public const string BARRIER = "Barrier";
		public const string HORIZONTAL_BARRIER = "HorizontalBarrier";
		public const string HORIZONTAL_BARRIER_BASE = "HorizontalBarrierBase";
		public const string VERTICAL_BARRIER_BASE = "VerticalBarrierBase";
		public const string VERTICAL_BARRIER = "VerticalBarrier";
		public const string VERTICAL_BARRIER_UP = "VerticalBarrierUp";
		public const string VERTICAL_BARRIER_DOWN = "VerticalBarrierDown";

		public const string ARROW = "arrow/Arrow.prefab";
		public const string ARROW_HIT = "arrowHit/ArrowHit.prefab";
		public const string SIGN = "sign/sign.prefab";
		public const string SPARKLE = "SparkleFX/SparkleFX.prefab";
		public const string JOKER = "jokerRainbow/jokerRainbow.prefab";
		public const string TRAIN_WAGON = "trainWagon/TrainWagon.prefab";
		public const string TRAM_WAGON = "tramWagon/TramWagon.prefab";
		public const string RAILROAD = "Railroad/Railroad.prefab";
		public const string SMOG = "smog/smog.prefab";
		/// <summary>
		/// POLICE_CAR and MEGAPOLICE share the policeCar folder and differ only in the file name.
		/// </summary>
		public const string POLICE_CAR = "policeCar/policeCar.prefab";
		public const string MEGAPOLICE = "policeCar/megaPoliceCar.prefab";
		public const string POLICE_GLOW = "BoosterCleanLine/CleanLineBoost_Light.prefab";

		/// <summary>
		/// The stake paths are the same strings that StakeTypes returns for each FieldColor, with
		/// Black as the fallback; StakeTypes keeps its own literals.
		/// </summary>
		public const string STAKE_BASE = "cone/Black/Cone.prefab";
		public const string STAKE_BLUE = "cone/Blue/Cone.prefab";
		public const string STAKE_GREEN = "cone/Green/Cone.prefab";
		public const string STAKE_ORANGE = "cone/Orange/Cone.prefab";
		public const string STAKE_RED = "cone/Red/Cone.prefab";
		public const string STAKE_VIOLET = "cone/Violet/Cone.prefab";
		public const string STAKE_YELLOW = "cone/Yellow/Cone.prefab";

		public const string LAWN = "lawnBlocker/lawnBlocker.prefab";
		public const string HELI = "helicopter/Helicopter.prefab";
		public const string ROLLER = "RoadRoller/RoadRoller.prefab";
		public const string RUNNER = "Runner/Runner.prefab";
		public const string CLOWN = "clown/clown.prefab";
		/// <summary>
		/// POLE and CHANGEABLE_POLE are the same paths that PoleTypes.GetPole returns for values
		/// 1–2 and 3–4.
		/// </summary>
		public const string POLE = "Antenna/Antenna.prefab";
		public const string CHANGEABLE_POLE = "sygnaling/sygnaling.prefab";
		#endregion

		#region Audio
		/// <summary>
		/// Names of audio and reference objects rather than file paths.
		/// </summary>
		public const string MATERIAL_REF = "MaterialReference";
		public const string SPRITE_REF = "SpriteReference";
		public const string AUDIO_REF = "Reference";
		public const string AUDIO_PLAYER = "Player";
		public const string MUSIC_PLAYER = "MusicPlayer";
		#endregion

		#region Gui
		/// <summary>
		/// Board background paths sit in the Board folder; the other GUI names here are bare object
		/// names.
		/// </summary>
		public const string BOARD_BG = "Board/BoardBgMain1";	
		public const string BOARD_EVENT_BG = "Board/BoardEventBgMain";

		public const string BOARD_BACKGROUND_FIELDS = "BoardBackgroundFields";		
		public const string BOARD_MINIEPISODE_BG = "Board/BoardMiniEpisodeBgMain";
		public const string DESCRIPTION_TEXT = "DescriptionText";
		public const string COLOR_DESCRIPTION_TEXT = "ColorDescriptionText";
		public const string EMPTY_DESCRIPTION_TEXT = "EmptyColorDescriptionText";
		public const string BIG_DESCRIPTION_TEXT = "BigDescriptionText";
		public const string PLAY_TEXT = "PlayText";
		public const string EMPTY_PLAY_TEXT = "EmptyPlayText";
		public const string TUTORIAL_BLEND = "TutorialBlend";
		public const string TUTORIAL_HAND = "tutorial/HelperHand.prefab";
		public const string TUTORIAL_WINDOW = "tutorial/TutorialScreen";
		public const string TUTORIAL_POPUP = "TutorialPopup";
		public const string TUTORIAL_ARROW = "TutorialArrowBig";
		public const string TOP_PANEL_GAME_RIBBON = "RibbonPanel";

		public const string MAP_BANNER = "MapBannerBlock";
		public const string MAP_BANNER_ANIMATION = "EpisodeFinishAnimation";
		public const string MAP_CLOUD = "Clouds";
		public const string MAP_BUTTON = "MapLvlSR";
		public const string MAP_BUTTON_HARD = "MapLvlSRHard";
		public const string MAP_DAILYSPIN = "MapLvl_DailySpin";
		public const string MAP_GARAGE = "MapLvl_Booster";
		public const string MAP_AVATAR_FRIEND = "MapFriend";
		public const string MAP_AVATAR_PLAYER = "MapPlayer";
		public const string MAP_KEY = "MapLvl_KeyLvL";
		public const string MAP_STAR = "Map_Star";
		public const string FRIENDS_LIST = "FriendsList";
		public const string FRIEND_LIST_SLOT = "FriendListSlot";
		public const string TIP_RECT = "TipRect";
		public const string COIN_TOP = "CoinTop";
		public const string GAME_VIEW = "GameView";
		public const string ICON_SPIN = "IconDailySpin";
		public const string ICON_PROMO = "IconDailyDeal";
		public const string ICON_KEY = "IconKeyWindow";
		public const string ICON_INVITE = "IconFreeCoins";
		/// <summary>
		/// The Facebook entries are named after the public social platform that the Social models
		/// read requests from.
		/// </summary>
		public const string FACEBOOK_INVITE_MAP_ICON = "FacebookInviteMapIcon";
		public const string FACEBOOK_CONNECT_THROBBER = "FacebookConnectThrobber";
		public const string TOP_BAR = "TopBar";
		public const string SETTINGS_BUTTON = "SettingsButton";
		public const string SETTINGS_RING = "SettingsRing";		
		public const string PAYMENTS_SLOT = "PaymentsSlot";
		public const string PAYMENTS_SLOT_OLD = "OldPaymentsSlot";
		public const string PAYMENTS_SLOT_FRIEND = "NewPaymentsSlot_FriendsRequest";
		public const string PROMOTION_HORIZONTAL_SLOT = "PromotionIconHorizontal";
		public const string PROMOTION_VERTICAL_SLOT = "PromotionIconVertical";
		public const string PROMOTION_ICON = "PromotionIcon";
		public const string PROMOTION_ICON_RAYS = "PromotionIconRays";
		public const string BIG_BOX_PROMO_SLOT = "PaymentsBigBoxPromoSlot";
		public const string BIG_BOX_SLOT = "PaymentsBigBoxSlot";
		public const string PROMO_STARTER_PACK = "PromotionStarterPack";
		public const string PROMOTION_ICON_PACK_SLOT = "PromotionIconPack";
		public const string ICON_HAPPENING = "IconEventWindow";

		public const string GARAGE_TIP_RECT = "GarageTipRect";
		public const string ICON_STAR_RACE = "IconStarEvent";
		public const string ICON_FREE_BOOST = "IconFreeBoosts";

		public const string STAR_RACE_RANKING_SLOT = "BGBoxWhiteSlot";

		public const string ICON_MINIEPISODE = "IconMiniEpisode";
		public const string TOP_BAR_MINIEPISODE = "MiniEpisodeTopBar";
		#endregion

		#region Fly from target
		/// <summary>
		/// FLY_TARGET holds the same "Target" value as CarColorTypes.TARGET.
		/// </summary>
		public const string FLY_TARGET = "Target";
		/// <summary>
		/// One trail-effect name per car color, plus separate ones for joker, police and clown
		/// cars; FLY_CAR_JOKER is the plain "CarTrailFx" without a suffix.
		/// </summary>
		public const string FLY_CAR_RED = "CarTrailFxRed";
		public const string FLY_CAR_YELLOW = "CarTrailFxYellow";
		public const string FLY_CAR_GREEN = "CarTrailFxGreen";
		public const string FLY_CAR_VIOLET = "CarTrailFxViolet";
		public const string FLY_CAR_BLUE = "CarTrailFxBlue";
		public const string FLY_CAR_ORANGE = "CarTrailFxOrange";
		public const string FLY_CAR_JOKER = "CarTrailFx";
		public const string FLY_CAR_POLICE = "CarTrailFxPolice";
		public const string FLY_CAR_CLOWN = "CarTrailFxClown";
		/// <summary>
		/// GAME_BARRIER is a "Barrier/" path like the runtime paths in GetBaseBarrierByDirection.
		/// </summary>
		public const string GAME_BARRIER = "Barrier/Barrier";
		#endregion

		/// <summary>
		/// Declared static rather than const, so it is read at run time and can be reassigned.
		/// </summary>
		public static string MEGABOOST_ICON = "IconMegaBoost";
	}
}
