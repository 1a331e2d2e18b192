/*
 * Coordinates the map screen: it owns the loaded map sections, converts a level index into a
 * section and a position inside it, and clamps camera positions to the map's extent. It also turns
 * map clicks into level-start popups. Settings must be applied first, because OnSettingsSet builds
 * the info provider and the Maps array that Init and every lookup use. Init loads the section
 * holding the current level and calls its callback once that section is ready, with the camera
 * placed at the current board. OnEnter and OnExit start and stop the episodes controller and the
 * entrance sequence.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Welnevan.CarEditor.Services.Converter;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model;
using Welnevan.Model.Game;
using Welnevan.Model.Game.Objects;
using Welnevan.View;
using UnityEngine;
using Map = Welnevan.View.Map;

namespace Welnevan.Controller.Services.MapService
{
    public class MapService : IMapService
    {
        private readonly ICarServices Services;
        private readonly Camera Camera;

        private float Offset;
        public float StartPosition { get; private set; }
        public float ScrollPosition { get; private set; }

        public IMapInfoProvider Provider { get; private set; }
        public IAvatarCreator AvatarCreator { get; private set; }
        public IAvatarController AvatarController { get; set; }

        public IMap[] Maps { get; private set; }

        public int LastIndex { get; private set; }
        public IMapManager MapManager { get; set; }
        public IMapElementsHolder ElementsHolder { get; set; }
        public IEpisodesController EpisodesController { get; set; }

        private System.Action onInitComplete;
        public float MapOffset { get; private set; }

        public IMapEntrance MapEntrance { get; set; }
        public MapService(ICarServices services)
        {
            Services = services;
            Camera = CameraUtils.main;
            // Full visible height of the orthographic camera; MinMaxPosition subtracts it from the
            // total map length.
            Offset = Camera.orthographicSize * 2f;
            AvatarController = new AvatarController();
            AvatarCreator = new AvatarCreator(Services, AvatarController);
            MapManager = new MapManager(Services);
            ElementsHolder = new MapElementsHolder();
            EpisodesController = new EpisodesController(Services);
            MapEntrance = new MapEntrance(Services);
            // Provider and Maps stay null until this event fires, so Init and every lookup depend
            // on settings having been set.
            Services.SettingsService.OnSettingsSet += OnSettingsSet;
        }

        public void Init(System.Action onComplete)
        {
            onInitComplete = onComplete;

            LastIndex = Services.GameStateService.Level;
            // When the level equals MaxPosition the previous level is used instead; for example,
            // MaxPosition 300 and Level 300 look up 299.
            var level = LastIndex == Services.SettingsService.BoardProvider.MaxPosition ? LastIndex - 1 : LastIndex;
            var indices = FindMapPositionIndices(level);

            // Only the section holding that level is loaded; onComplete runs from OnMapLoaded once
            // it is ready.
            LoadMapIfNotLoaded(indices.Key);
        }

        public void OnWonPlayNext()
        {
            // Computed from LastIndex, which still holds the level just played. The flags are what
            // the next Enter passes to its visitables.
            ScrollPosition = GetNextBoardPosition();
            MapEntrance.AddState(MapEntranceState.Won | MapEntranceState.OpenNext);
        }

        public void OnWonClose()
        {
            ScrollPosition = GetNextBoardPosition();
            MapEntrance.AddState(MapEntranceState.Won);
        }

        public void NextClicked()
        {
            // With no next episode the target is float.MaxValue, which MinMaxPosition clamps to
            // the top of the map.
            var target = Services.EpisodeService.NextEpisodeAvailable()
                ? MapPositionProvider.ToMapY(Services.EpisodeService.GetEpisode(Services.EpisodeService.NextEpisode).yPos)
                : float.MaxValue;
            Services.TweenService.ScrollCamera(Camera.gameObject, MinMaxPosition(target), 0.5f);
        }

        public void PlayNext()
        {
            // Source Next skips the analytics call in Clicked.
            Clicked(LastIndex + 1, LevelStartSource.Next);
        }

        public void Clicked(int index, LevelStartSource source = LevelStartSource.Default)
        {
            if (source != LevelStartSource.Next)
                Services.AnalyticsService.Helper.MapButtonClicked(index);

            Clicked(Camera.transform.position.y, index, source);
        }

        public void Clicked(float yPosition, int index, LevelStartSource source)
        {
            // The current camera height is kept as StartPosition, so the next Enter can return the
            // camera there.
            StartPosition = yPosition;
            LastIndex = index;

            OpenLevelStartIfCan(source);
        }

        public float MinMaxPosition(float value)
        {
            // Clamps to [0, mapCount * scaled height - Offset + MapOffset]. For example, 3 maps of
            // height 20 with Offset 10 and MapOffset 2 give a top of 52, so 60 becomes 52 and -5
            // becomes 0. If the top works out negative, the result is 0.
            return Mathf.Max(0, Mathf.Min(Provider.GetMapCount() * MapPositionProvider.ScaledHeight() - Offset + MapOffset, value));
        }

        public void OnEnter()
        {
            EpisodesController.Init();
            MapEntrance.Enter();
            Services.AppStateService.OnMap = true;
        }

        public void OnExit()
        {
            MapManager.Destroy();
            EpisodesController.Destroy();
            MapEntrance.Exit();
            Services.AppStateService.OnMap = false;
        }

        public KeyValuePair<int, int> FindMapPositionIndices(int index)
        {
            var mapIndex = 0;

            // Subtracts each section's element count until the index fits; counts 50, 50, 50 and
            // index 120 give section 2, position 20. The last section is never passed, so an index
            // beyond the end stays in it with a position past its count.
            for (; index >= Provider.GetElementCount(mapIndex) && mapIndex + 1 < Provider.GetMapCount()
                   ; index -= Provider.GetElementCount(mapIndex), mapIndex++) { }

            return new KeyValuePair<int, int>(mapIndex, index);
        }

        public void PreloadMap(int mapIndex, System.Action onMapPreloaded)
        {
            if (Maps[mapIndex] == null)
            {
                // Declared before assignment so the handler can unsubscribe itself, which makes it
                // fire once per preload.
                System.Action<IMap> onMapLoaded = null;
                onMapLoaded = map =>
                {
                    onMapPreloaded.Invoke();
                    map.OnMapLoaded -= onMapLoaded;
                };
                Maps[mapIndex] = new Map(Services, mapIndex, Provider);
                Maps[mapIndex].OnMapLoaded += onMapLoaded;
                Maps[mapIndex].Load();
            }
            else if (Maps[mapIndex].State == MapState.LOADED) onMapPreloaded.Invoke();
            else
            {
                // A section that is still loading gets another one-shot handler and a new Load
                // call.
                System.Action<IMap> onMapLoaded = null;
                onMapLoaded = map =>
                {
                    onMapPreloaded.Invoke();
                    map.OnMapLoaded -= onMapLoaded;
                };
                Maps[mapIndex].OnMapLoaded += onMapLoaded;
                Maps[mapIndex].Load();
            }
        }

        private void OpenLevelStartIfCan(LevelStartSource source)
        {
            var model = Services.SettingsService.BoardProvider.GetBoard(LastIndex);
            if (model == null)
            {
                // With no board at this index, input is reactivated and the blend shown by the
                // entrance is hidden instead of opening a popup.
                Services.InputService.Activate();
                Services.CarView.HideBlend();
                return;
            }

            // A board built with a different converter version opens no popup, and unlike the
            // missing-board case, input is left as it is.
            if (IsBoardConversionValid(model))
            {
                Services.PopupService.ShowLevelStart(model, source);
            }
        }

        private float GetNextBoardPosition()
        {
            var level = LastIndex == Services.SettingsService.BoardProvider.MaxPosition ? LastIndex - 1 : LastIndex;
            var indices = FindMapPositionIndices(level);
            var map = Maps[indices.Key];

            // Falls back to StartPosition while the section is not loaded. Otherwise the position
            // index is capped at the section's last element, which covers the overflow
            // FindMapPositionIndices can return.
            return map == null
                ? StartPosition
                : map.Positions[Mathf.Min(Provider.GetElementCount(indices.Key) - 1, indices.Value)].y;
        }

        private void LoadMapIfNotLoaded(int mapIndex)
        {
            if (Maps[mapIndex] == null)
            {
                Maps[mapIndex] = new Map(Services, mapIndex, Provider);
                Maps[mapIndex].OnMapLoaded += OnMapLoaded;
                Maps[mapIndex].Load();
            }
            else if (Maps[mapIndex].State == MapState.LOADED)
            {
                OnMapLoaded(Maps[mapIndex]);
            }
            else
            {
                // Removing before adding keeps a single OnMapLoaded subscription when Init runs
                // again while the section is still loading.
                Maps[mapIndex].OnMapLoaded -= OnMapLoaded;
                Maps[mapIndex].OnMapLoaded += OnMapLoaded;
                Maps[mapIndex].Load();
            }
        }

        private void OnMapLoaded(IMap map)
        {
            StartPosition = GetNextBoardPosition();
            map.OnMapLoaded -= OnMapLoaded;
            Camera.transform.position = new Vector3(0, MinMaxPosition(StartPosition), Camera.transform.position.z);
            // This is the callback given to the most recent Init.
            onInitComplete();
        }

        private bool IsBoardConversionValid([NotNull] Board model)
        {
            return ConverterUtils.GetConversion() == model.BoardData.Conversion;
        }

        private void OnSettingsSet()
        {
            var provider = new MapInfoProvider(Services.SettingsService.Content.BoardMap);
            // Provider and Maps are replaced only on the first call or when the section count
            // changes. Otherwise the old provider and loaded sections are kept and the new
            // provider is discarded.
            if (Maps == null || Maps.Length != provider.GetMapCount())
            {
                Provider = provider;
                Maps = new IMap[Provider.GetMapCount()];
            }

            // Recomputed on every settings update, unlike the provider.
            MapOffset = Services.SettingsService.GetParameters().mapOffset * MapPositionProvider.MapScale();
        }
    }
}
