/*
 * Sprite lookup by UiType, by path, by dynamic path, and by an int rails value or its path string.
 * Car lookups go by prefab, direction or resource, including police glow sprites, and reward and
 * boost icons go by their type. CrudReference is read-write.
 */
using Welnevan.Model;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.SpriteFactoryService
{
	public interface ISpriteFactoryService
	{
		CrudReference CrudReference { get; set; }
		Sprite Get(UiReference.UiType type);
		Sprite Get(string path);
		Sprite GetDynamic(string path);
		Sprite GetRailsSprite(int value);
		string GetRailsSpritePath(int value);
		string GetSpriteByDirection(int direction, string prefab);
		Sprite GetCarInFrameSprite(string prefab);
		Sprite[] GetPoliceGlowSprites();
		Sprite GetCarFrameSprite(string resource);
		Sprite GetRewardIcon(RewardType rewardType);
		Sprite GetBoostIcon(BoostType type);
		Sprite GetBonusCarRibbonSprite(BoostType type);
	}
}
