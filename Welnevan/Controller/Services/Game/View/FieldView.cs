/*
 * Keeps a pooled game object in step with one field model. The constructor takes an object from
 * the pool for the model's asset and places it on the board. It sets the sprite from the model's
 * direction, starts the model's animation, and then subscribes to the model's events. Movement,
 * hits and clipping are passed to IMove, IHit and IClipper strategies, which are set after
 * construction. Moves and hits increase the board's locker, and the strategy's finish callback
 * decreases it again. Status effects are kept as animation builders keyed by status. Destroy
 * unsubscribes, tears down the strategies and returns the object and its extra children to the
 * pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Welnevan.Model;
using Welnevan.Controller.Utils;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View.Move;
using Welnevan.Controller.Services.Game.View.Hit;
using Welnevan.Controller.Services.Game.View.Clip;
using Welnevan.View;
using Welnevan.Controller.Services.AnimationService;

namespace Welnevan.Controller.Services.Game.View
{
    /// <summary>
    /// Shared z depths and sorting-order integers for board visuals. Larger z constants are the
    /// backdrop and board furniture, and the small or negative ones are cars and effects.
    /// </summary>
    public static class SortOrder
    {
        public const float FxPoliceLight = 0.1f;
        public const float PoliceCar = -2.5f;
        public const float TargetFly = -2.5f;

        public const float FxTarpaulinOffset = 0.015f;
        public const float FxSleepCloudOffset = 0.01f;
        public const float FxBlockadeOffset = 0.005f;

        public const float FxSnowStart = -1f;

        public const float FxGrassStart = -2.7f;

        public const float FxHelicopter = -0.52f;

        public const float FxSparkle = -0.5f;

        public const float FxSplash = -0.6f;

        public const float Default = -0.005f;

        public const float FxSnowEnd = -2.7f;

        public const float Arrow = 0.6001f;

        public const float Sign = 0.6403f;

        public const float Stop = 0.6503f;

        public const float Snow = 0.9002f;

        public const float Grass = 0.9002f;

        public const float Rails = 0.9602f;

        public const float ChopperLanding = 0.9602f;

        public const float Background = 1f;

        public const float BackgroundFrame = 1.1f;

        public const float RushSparkle = 1.2f;

        public const float VerticalOffset = 0.02f;

        public const int BlendThrobber = 18;

        public const int BlendTutorial = 10;

        public const int BlendDefault = -10;

        public const int RingButtonDefault = -12;

        public const int RingButtonOnTop = -4;

        /// <summary>
        /// Layer names are resolved to ids once, when the class is first used.
        /// </summary>
        public static readonly int DefaultLayer = SortingLayer.NameToID("Default");

        public static readonly int TutorialLayer = SortingLayer.NameToID("Tutorial");

        /// <summary>
        /// Lowers z by VerticalOffset per row so that rows further down get smaller z. For example,
        /// SortVertically(Default, 3) = -0.005 - 3 * 0.02 = -0.065.
        /// </summary>
        public static float SortVertically(float sort, float position)
        {
            return sort - position * VerticalOffset;
        }
    }

    public class FieldView : BaseGui, IFieldView
    {
        private const string ChildName = "Child";
        private const string prefabSufix = ".prefab";
        private const string directionDownSufix = "Down";
        private const string directionUpSufix = "Up";

        /// <summary>
        /// Source of every service this view uses: pool, position provider, sprites, animations,
        /// locker, events and the board model.
        /// </summary>
        private readonly IBoardView BoardView;

        /// <summary>
        /// The transform named "Child" under go, looked up together with renderer. Destroy keeps it
        /// attached instead of pooling it.
        /// </summary>
        private Transform mainChild;
        private SpriteRenderer renderer;
        private Animator animator;

        public GameObject GO
        {
            get { return go; }
        }
        public IFieldModel Model { get; private set; }
        public IMove Move { get; private set; }
        public IHit Hit { get; private set; }
        public IClipper Clipper { get; private set; }

        /// <summary>
        /// Holds one builder per status currently shown. Dictionary.Add throws if a status is shown
        /// again before it is removed.
        /// </summary>
        private readonly Dictionary<CarStateTypes, IAnimationBuilder> animations = new Dictionary<CarStateTypes, IAnimationBuilder>();

        /// <summary>
        /// AddSprites must run before AddCallbacks because the handlers use go. Move, Hit and
        /// Clipper stay null until their setters are called.
        /// </summary>
        public FieldView(IBoardView boardView, IFieldModel model) : base(boardView.AudioService)
        {
            BoardView = boardView;
            Model = model;
            AddSprites();
            AddCallbacks();
        }

        /// <summary>
        /// Null is accepted here. Init hands the strategy the object and the starting cell, and
        /// that cell becomes the base for the first move's distance.
        /// </summary>
        public void SetMovement(IMove move)
        {
            Move = move;
            if (Move != null)
            {
                Move.Init(go, Model.Position);
            }
        }

        /// <summary>
        /// Expects a non-null strategy, because Init is called on it straight away.
        /// </summary>
        public void SetHit(IHit hitt)
        {
            Hit = hitt;
            Hit.Init(this);
        }

        public void SetClipper(IClipper clipper)
        {
            Clipper = clipper;
            Clipper.Init(this);
        }

        /// <summary>
        /// Also subscribed to Model.OnDestroy. Callbacks are removed first so that no model event
        /// reaches a half-torn-down view.
        /// </summary>
        public override void Destroy()
        {
            RemoveCallbacks();
            if (Move != null)
            {
                Move.Destroy();
            }
            if (Hit != null)
            {
                Hit.Destroy();
            }
            if(Clipper != null)
            {
                Clipper.Destroy();
            }
            // Counts down so that the indexes of children not yet visited stay valid if pooling a
            // child detaches it from go.
            for (int i = go.transform.childCount - 1; i >= 0; i--)
            {
                Transform child = go.transform.GetChild(i);
                if(child != mainChild)
                {
                    BoardView.PoolService.SetObject(child.gameObject);
                }
            }

            foreach(var x in animations)
            {
                x.Value.Dispose();
            }
            
            // Resets the scale so that the next user of the pooled object starts at unit scale.
            mainChild.transform.localScale = new Vector3(1,1,1);
            BoardView.PoolService.SetObject(go);
        }

        /// <summary>
        /// AddAsset must come first so that go and the cached renderer exist. It also clears flipX,
        /// which the flip step may then set again.
        /// </summary>
        private void AddSprites()
        {
            AddAsset();
            ReplaceSprite(GetSpritePath());
            FlipSpriteIfRightDirection();
            SetAnimation();
        }

        private void SetAnimation()
        {
            animator = go.GetComponent<Animator>();
            OnAnimationChanged(Model.Animation);
        }

        /// <summary>
        /// Places the object at the cell's world position, with z sorted by row, and scales it to
        /// one tile.
        /// </summary>
        private void AddAsset()
        {
            go = BoardView.PoolService.GetObject(Model.Asset, true);
            Vector2 position = BoardView.PositionProvider.GetPosition(Model.Position);
            go.transform.position = new Vector3(position.x, position.y, SortOrder.SortVertically(SortOrder.Default, Model.Position.y));
            go.transform.localScale = BoardView.PositionProvider.TileScale;
            go.transform.SetParent(BoardView.Fields, false);
            GetOrCreateSpriteRenderer().flipX = false;
        }

        private void ReplaceSprite(string resource)
        {
            GetOrCreateSpriteRenderer().sprite = BoardView.SpriteFactoryService.GetDynamic(resource);
        }

        /// <summary>
        /// Swaps the ".prefab" ending for a direction suffix. "X.prefab" gives "XDown" when facing
        /// DOWN, "XUp" when facing UP, and "X" when facing LEFT or RIGHT; RIGHT reuses the
        /// left-facing sprite flipped.
        /// </summary>
        private string GetSpritePath()
        {
            return Model.Asset.Replace(prefabSufix, GetSufixBasedOnDirection());
        }

        /// <summary>
        /// Caches the renderer of the "Child" object. OnAssetChanged clears the cache so that the
        /// lookup runs again on the new object.
        /// </summary>
        private SpriteRenderer GetOrCreateSpriteRenderer()
        {
            if (renderer != null)
            {
                return renderer;
            }
            mainChild = go.transform.Find(ChildName);
            renderer = mainChild.GetComponent<SpriteRenderer>();
            return renderer;
        }

        private void FlipSpriteIfRightDirection()
        {
            if(ShouldFlipX())
            {
                GetOrCreateSpriteRenderer().flipX = true;
            }
        }

        private bool ShouldFlipX()
        {
            return Model.Direction == DirectionTypes.RIGHT;
        }

        private string GetSufixBasedOnDirection()
        {
            if(Model.Direction == DirectionTypes.DOWN)
            {
                return directionDownSufix;
            }
            if(Model.Direction == DirectionTypes.UP)
            {
                return directionUpSufix;
            }
            return "";
        }

        private void RemoveCallbacks()
        {
            Model.PositionChanged -= OnPositionChanged;
            Model.AssetChanged -= OnAssetChanged;
            Model.SpriteChanged -= ReplaceSprite;
            Model.DirectionChanged -= OnDirectionChanged;
            Model.SortChanged -= OnSortChanged;
            Model.AnimationChanged -= OnAnimationChanged;
            Model.StatusRemoved -= OnStatusRemoved;
            Model.StatusShowed -= OnStatusShowed;
            Model.StatusUpdated -= OnStatusUpdated;
            Model.OnDestroy -= Destroy;
            Model.OnHit -= OnHit;
            Model.OnHitAction -= OnHitAction;
            Model.OnClip -= OnClip;
            Model.OnChildActivate -= ActivateChild;
            Model.OnChildDeactivate -= DeactivateChild;
            Model.SortLayerChanged -= OnSortLayerChanged;
        }

        private void AddCallbacks()
        {
            Model.PositionChanged += OnPositionChanged;
            Model.AssetChanged += OnAssetChanged;
            Model.SpriteChanged += ReplaceSprite;
            Model.DirectionChanged += OnDirectionChanged;
            Model.SortChanged += OnSortChanged;
            Model.AnimationChanged += OnAnimationChanged;
            Model.StatusRemoved += OnStatusRemoved;
            Model.StatusShowed += OnStatusShowed;
            Model.StatusUpdated += OnStatusUpdated;
            Model.OnDestroy += Destroy;
            Model.OnHit += OnHit;
            Model.OnHitAction += OnHitAction;
            Model.OnClip += OnClip;
            Model.OnChildActivate += ActivateChild;
            Model.OnChildDeactivate += DeactivateChild;
            Model.SortLayerChanged += OnSortLayerChanged;
        }

        /// <summary>
        /// Plays the status sound first. A status with no animation is otherwise ignored; a status
        /// with one finishes and drops it.
        /// </summary>
        private void OnStatusRemoved(CarStateTypes status)
        {
            PlayStatusSound(status);
            if (animations.ContainsKey(status))
            {
                animations[status].Finish();
                animations.Remove(status);
            }
        }

        /// <summary>
        /// Only BLOCKED, SLEEP, POLICE_LIGHT, FLAME and TARPAULIN get an effect, and other statuses
        /// are ignored. Each effect is attached to go and sized to one field. FLAME is also rotated
        /// to the model's direction.
        /// </summary>
        private void OnStatusShowed(CarStateTypes status)
        {      
            if (status == CarStateTypes.BLOCKED)
            {
                animations.Add(status, BoardView.AnimationService.GetBlockadeAnimation(Model.Block).SetGameObject(go, BoardView.PositionProvider.GetFieldSize()).Build());
            }
            else if(status == CarStateTypes.SLEEP)
            {
                animations.Add(status, BoardView.AnimationService.GetSleepAnimation().SetGameObject(go, BoardView.PositionProvider.GetFieldSize()).Build());
            }
            else if(status == CarStateTypes.POLICE_LIGHT)
            {
                animations.Add(status, BoardView.AnimationService.GetPoliceLight().SetGameObject(go, BoardView.PositionProvider.GetFieldSize()).Build());
            }
            else if(status == CarStateTypes.FLAME)
            {
                animations.Add(status, BoardView.AnimationService.GetMegaPoliceFlame().SetGameObject(go, BoardView.PositionProvider.GetFieldSize()).SetRotation(DirectionUtils.Angle(Model.Direction)).Build());
            }
            else if(status == CarStateTypes.TARPAULIN)
            {
                animations.Add(status, BoardView.AnimationService.GetTarpaulinAnimation(BoardView.SpriteFactoryService.GetDynamic(SpriteUtils.GetTarpulinSprite(Model.Tarpaulin))).SetGameObject(go, BoardView.PositionProvider.GetFieldSize()).Build());
            }
        }

        /// <summary>
        /// The value is passed on as an animation trigger only when that status has a live builder.
        /// </summary>
        private void OnStatusUpdated(CarStateTypes status, int value)
        {
            PlayStatusSound(status);
            IAnimationBuilder builder = null;
            if(animations.TryGetValue(status, out builder))
            {
                builder.SetTrigger(value);
            }
        }

        /// <summary>
        /// The argument is not used; the sprite is rebuilt from Model.Direction. flipX is cleared
        /// first so that turning away from RIGHT removes the flip.
        /// </summary>
        private void OnDirectionChanged(int direction)
        {
            GetOrCreateSpriteRenderer().flipX = false;
            ReplaceSprite(GetSpritePath());
            FlipSpriteIfRightDirection();
        }

        /// <summary>
        /// Needs Move to be set. The locker stays raised until OnPositionTweenFinished runs.
        /// </summary>
        private void OnPositionChanged()
        {
            BoardView.Locker.Increase("FieldView:PositionChange");
            Move.Move(Model.Position, OnPositionTweenFinished);
        }

        /// <summary>
        /// Returns the old object to the pool and clears the renderer cache. It then builds a new
        /// object for the new asset at the model's current cell and points Move at it.
        /// </summary>
        private void OnAssetChanged()
        {
            BoardView.PoolService.SetObject(go);
            renderer = null;
            AddSprites();
            if (Move != null)
            {
                Move.ChangeGameObject(go);
            }
        }

        /// <summary>
        /// Replaces only z and keeps the current x and y.
        /// </summary>
        private void OnSortChanged(float sortZ) 
        {
            go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, sortZ);
        }

        /// <summary>
        /// NONE is never sent as a trigger, and the call is skipped when the asset has no Animator.
        /// </summary>
        private void OnAnimationChanged(int animation)
        {
            if(animator != null && animation != AnimationHashes.NONE)
            {
                animator.SetTrigger(animation);
            }
        }

        private void OnPositionTweenFinished()
        {
            BoardView.EventService.FieldMoved(this);
            BoardView.Locker.Decrease("FieldView:OnPositionTweenFinished");
        }

        /// <summary>
        /// The locker is raised until Hit calls OnHitFinished.
        /// </summary>
        private void OnHit(int participantsCount, HitType type)
        {
            BoardView.Locker.Increase("FieldView:OnHit");
            Hit.Execute(OnHitFinished, participantsCount, type);
        }

        private void OnHitAction(IHitAction action)
        {
            action.Execute(Model, this);
        }

        private void OnClip(Point startPosition)
        {
            Clipper.Clip(startPosition);
        }

        private void OnHitFinished()
        {
            BoardView.Locker.Decrease("FieldView:OnHitFinished");
        }

        /// <summary>
        /// Looks up the named object under the main child's transform.
        /// </summary>
        private void ActivateChild(string name)
        {
            GetOrCreateSpriteRenderer().transform.Find(name).gameObject.SetActive(true);
        }

        private void DeactivateChild(string name)
        {
            GetOrCreateSpriteRenderer().transform.Find(name).gameObject.SetActive(false);
        }

        /// <summary>
        /// GetComponentsInChildren with true also covers inactive children and the main child's own
        /// renderer. Live status effects are moved to the same layer.
        /// </summary>
        private void OnSortLayerChanged(int layerId)
        {
            GetOrCreateSpriteRenderer().sortingLayerID = layerId;
            foreach (var renderer in GetOrCreateSpriteRenderer().GetComponentsInChildren<SpriteRenderer>(true))
            {
                renderer.sortingLayerID = layerId;
            }
            foreach (var animation in animations)
            {
                animation.Value.ChangeLayer(layerId);
            }
        }

        /// <summary>
        /// BLOCKED is the only status with a sound.
        /// </summary>
        private void PlayStatusSound(CarStateTypes status)
        {
            if(status == CarStateTypes.BLOCKED)
            {
                BoardView.Model.SoundController.BlockadePlayer.Play();
            }
        }
    }
}
