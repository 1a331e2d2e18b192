/*
 * Keeps the maps around the camera loaded and scrolls or taps them from the player's input.
 * Refresh loads the map at an index and its two neighbours, unloads every other map, then starts a
 * per-update check and takes the input service's controller. Each update maps the camera's y to a
 * map index and refreshes when that index changes, so scrolling streams maps in and out. A press
 * followed by release on the same collider without dragging is a tap and goes to that node's
 * MapButton. Destroy undoes all of this and unloads every map.
 */
using System;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.View
{
    /// <summary>
    /// Runs the map while it is shown: keeps the map under the camera and its neighbours loaded
    /// (and the others unloaded), and takes the player's input on the map: a drag scrolls the
    /// camera within the map's bounds, a tap on an open level node opens that level.
    /// The input comes through the input service, so that it is still while the service is
    /// inactive (popups, the map entrance's animations).
    /// </summary>
    public class MapManager : IMapManager
    {
        /// <summary>How far (world units) a press may move and still be a tap.</summary>
        public const float DragThreshold = 0.2f;

        private readonly ICarServices Services;

        private ITween updateTween;
        private IInputController inputController;
        /// <summary>
        /// -1 means no map is current, so the first update after Start always refreshes.
        /// </summary>
        private int currentIndex = -1;

        private bool pressed;
        private bool dragged;
        /// <summary>
        /// Press and last heights are kept relative to the camera, in world units.
        /// </summary>
        private float pressScreenY;
        private float lastScreenY;
        private GameObject pressedNode;

        public IMapInfoProvider Provider
        {
            get { return Services.MapService.Provider; }
        }

        public IMap[] Maps
        {
            get { return Services.MapService.Maps; }
        }

        public Action<IMap> OnMapLoaded { get; set; }

        public MapManager(ICarServices services)
        {
            Services = services;
        }

        /// <summary>Shows the map of this index with its neighbours, and starts the map's updates and input.</summary>
        public void Refresh(int index)
        {
            index = Mathf.Clamp(index, 0, Provider.GetMapCount() - 1);
            currentIndex = index;

            // With index 5, maps 4, 5 and 6 are loaded and every other created map is unloaded.
            for (int i = 0; i < Maps.Length; i++)
            {
                if (Mathf.Abs(i - index) <= 1)
                {
                    LoadMap(i);
                }
                else if (Maps[i] != null)
                {
                    Maps[i].Unload();
                }
            }

            // Called on each refresh: the tween and controller are made only once, but the
            // controller is handed to the input service again.
            Start();
        }

        public void Destroy()
        {
            if (updateTween != null)
            {
                Services.TweenService.Remove(updateTween);
                updateTween = null;
            }

            if (inputController != null)
            {
                // The input service is cleared only if it still holds this manager's controller,
                // so another screen's controller survives.
                if (Services.InputService.InputController == inputController)
                {
                    Services.InputService.InputController = null;
                }
                inputController = null;
            }

            if (Maps != null)
            {
                for (int i = 0; i < Maps.Length; i++)
                {
                    if (Maps[i] != null)
                    {
                        Maps[i].Unload();
                    }
                }
            }

            currentIndex = -1;
            pressed = false;
        }

        private void LoadMap(int index)
        {
            if (Maps[index] == null)
            {
                // Maps are created lazily into the map service's shared array.
                Maps[index] = new Map(Services, index, Provider);
            }

            var map = Maps[index];
            if (map.State == MapState.LOADED)
            {
                return;
            }

            // Removing before adding keeps one subscription when LoadMap runs again while the map
            // is still loading.
            map.OnMapLoaded -= OnLoaded;
            map.OnMapLoaded += OnLoaded;
            map.Load();
        }

        private void OnLoaded(IMap map)
        {
            // One notification per load: the handler removes itself.
            map.OnMapLoaded -= OnLoaded;
            if (OnMapLoaded != null)
            {
                OnMapLoaded(map);
            }
        }

        private void Start()
        {
            if (updateTween == null)
            {
                updateTween = Services.TweenService.DummyUpdate(-1, OnUpdate);
            }

            if (inputController == null)
            {
                inputController = InputControllerFactory.CreateInputController();
                inputController.Init(OnInput);
            }
            Services.InputService.InputController = inputController;
        }

        private void OnUpdate(float deltaTime)
        {
            // Clamped into the map range: a camera above the last map still counts as the last
            // map.
            var index = Mathf.Clamp(MapPositionProvider.MapIndexAt(CameraUtils.main.transform.position.y), 0, Provider.GetMapCount() - 1);
            if (index != currentIndex)
            {
                Refresh(index);
            }
        }

        private void OnInput(InputState state, Vector2 position)
        {
            var camera = CameraUtils.main.transform;
            // Subtracting the camera's y makes the finger's height independent of the scrolling,
            // which would otherwise feed back into the drag as the camera moves.
            var screenY = position.y - camera.position.y;

            switch (state)
            {
                case InputState.Hit:
                    pressed = true;
                    dragged = false;
                    pressScreenY = screenY;
                    lastScreenY = screenY;
                    pressedNode = FindNode(position);
                    break;

                case InputState.Move:
                    if (!pressed)
                    {
                        return;
                    }
                    // Once a press moves more than 0.2 from where it began it stays a drag until
                    // the next press.
                    if (Mathf.Abs(screenY - pressScreenY) > DragThreshold)
                    {
                        dragged = true;
                    }
                    if (dragged)
                    {
                        // The camera moves against the finger: camera at 10, finger from 1.0 to
                        // 1.5 gives 9.5, then clamped by the map service.
                        var y = Services.MapService.MinMaxPosition(camera.position.y - (screenY - lastScreenY));
                        camera.position = new Vector3(camera.position.x, y, camera.position.z);
                    }
                    lastScreenY = screenY;
                    break;

                case InputState.Release:
                    // A tap needs no drag and a release over the same collider that was pressed.
                    if (pressed && !dragged && pressedNode != null && FindNode(position) == pressedNode)
                    {
                        ClickNode(pressedNode);
                    }
                    pressed = false;
                    pressedNode = null;
                    break;
            }
        }

        private GameObject FindNode(Vector2 position)
        {
            // Any collider can be returned here; ClickNode ignores objects that are not nodes.
            var collider = Physics2D.OverlapPoint(position);
            return collider == null ? null : collider.gameObject;
        }

        private void ClickNode(GameObject node)
        {
            // Only loaded maps are searched; the first map owning the object handles the click.
            for (int i = 0; i < Maps.Length; i++)
            {
                var map = Maps[i] as Map;
                if (map == null || map.State != MapState.LOADED)
                {
                    continue;
                }

                var button = map.GetButton(node) as MapButton;
                if (button != null)
                {
                    button.Click();
                    return;
                }
            }
        }
    }
}
