/*
 * Hands out configured animation builders. Each getter takes an instance from the shared Pool of
 * its type, runs its Init with the arguments where there is one, and passes in the pool service
 * and this service through SetServices. Some getters also set position, scale and a completion
 * callback. None of the getters calls Build or registers the builder with Add or Delay; the caller
 * gets it back only configured. The Pause, Resume, Update and Clear handling comes from
 * AnimationService.
 */
using System;
using Welnevan.Controller.Services.PoolService;
using UnityEngine;
using Welnevan.Controller.Utils.Pool;

namespace Welnevan.Controller.Services.AnimationService
{
    public class CarAnimationService : AnimationService, ICarAnimationService
    {

        public CarAnimationService(IPoolService poolService, Camera camera) : base(poolService, camera)
        {

        }

        public IAnimationBuilder GetSleepAnimation()
        {
            // No Init or position here; SleepAnimation gets its placement later through
            // SetGameObject.
            return Pool<SleepAnimation>.Create().SetServices(poolService, this);
        }

        public IAnimationBuilder GetBlockadeAnimation(int value)
        {
            // value goes to BlockadeAnimation.Init, where 0 picks the prefab numbered 1.
            return Pool<BlockadeAnimation>.Create().Init(value).SetServices(poolService, this);
        }

        public IAnimationBuilder GetTarpaulinAnimation(Sprite sprite)
        {
            return Pool<TarpaulinAnimation>.Create().Init(sprite).SetServices(poolService, this);
        }

        public IAnimationBuilder GetRollerAnimation()
        {
            return Pool<RollerAnimation>.Create().SetServices(poolService, this);
        }

        public IAnimationBuilder GetDriveSmokeAnimation()
        {
            return Pool<DriveSmokeAnimation>.Create().SetServices(poolService, this);
        }

        public IAnimationBuilder GetHelicopterAnimation()
        {
            return Pool<HelicopterAnimation>.Create().SetServices(poolService, this);
        }

        public IAnimationBuilder GetSnowStartAnimation()
        {
            return Pool<SnowStartAnimation>.Create().SetServices(poolService, this);
        }

        public IAnimationBuilder GetSnowEndAnimation()
        {
            return Pool<SnowEndAnimation>.Create().SetServices(poolService, this);
        }

        public IAnimationBuilder GetJokerSplashAnimation(Color color)
        {
            return Pool<JokerSplashAnimation>.Create().Init(color).SetServices(poolService, this);
        }

        public IAnimationBuilder GetPoliceLight()
        {
            return Pool<PoliceLightAnimation>.Create().SetServices(poolService, this);
        }

        public IAnimationBuilder GetMegaPoliceFlame()
        {
            return Pool<MegaPoliceFlameAnimation>.Create().SetServices(poolService, this);
        }

        public IAnimationBuilder GetRushSparkleAnimation()
        {
            return Pool<RushSparkleAnimation>.Create().SetServices(poolService, this);
        }

        public IAnimationBuilder GetGrassStartAnimation()
        {
            return Pool<GrassStartAnimation>.Create().SetServices(poolService, this);
        }

        public IAnimationBuilder GetClownAnimation(Vector2 position, Vector2 scale)
        {
            // A Vector2 has no z, so z scale reuses x: a scale of (2, 3) becomes (2, 3, 2).
            return Pool<ClownAnimation>.Create()
                .SetServices(poolService, this)
                .SetPosition(position)
                .SetScale(new Vector3(scale.x, scale.y, scale.x));
        }

        public IAnimationBuilder GetRuleBanerAnimation(string text, Sprite sprite)
        {
            return Pool<RuleBanerAnimation>.Create().Init(text, sprite).SetServices(poolService, this);
        }

        public IAnimationBuilder GetEndOfSpaceBanerAnimation(string text)
        {
            return Pool<EndOfSpaceBanerAnimation>.Create().Init(text).SetServices(poolService, this);
        }

        public IAnimationBuilder GetResultBanerAnimation(bool hasWon, string title, string description)
        {
            return Pool<ResultBanerAnimation>.Create().Init(hasWon, title, description).SetServices(poolService, this);
        }

        public IAnimationBuilder GetRushHourBackgroundAnimation()
        {
            return Pool<RushHourBackgroundAnimation>.Create().SetServices(poolService, this);
        }

        public IAnimationBuilder GetScoreAnimation(int score, string color)
        {
            return Pool<ScoreAnimation>.Create().Init(score, color).SetServices(poolService, this);
        }

        public IAnimationBuilder GetRushHourScoreAnimation(int score, string color)
        {
            return Pool<RushHourScoreAnimation>.Create().Init(score, color).SetServices(poolService, this);
        }

        public IAnimationBuilder GetComboTextAnimation(string asset)
        {
            return Pool<ComboTextAnimation>.Create().Init(asset).SetServices(poolService, this);
        }

        public IAnimationBuilder GetEpisodeFinishAmimation(float yPos, string name, Action onComplete)
        {
            // Fixes the banner at x 0 and z 0 with unit scale; only the y position comes from the
            // caller. onComplete is handed to Done.
            return Pool<EpisodeFinishAnimation>.Create()
                .Init(name)
                .SetServices(poolService, this)
                .SetPosition(new Vector3(0, yPos, 0))
                .SetScale(new Vector3(1, 1, 1))
                .Done(onComplete);
        }

        public IAnimationBuilder GetCarBoom(Vector2 position, Vector2 scale, Action onComplete)
        {
            // Position keeps x and y with z set to 0. The scale Vector2 is passed as is, unlike
            // GetClownAnimation, which makes a z from scale.x.
            return Pool<CarBoomAnimation>.Create()
                .SetServices(poolService, this)
                .SetPosition(new Vector3(position.x, position.y, 0))
                .SetScale(scale)
                .Done(onComplete);
        }
    }
}
