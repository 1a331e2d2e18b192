/*
 * Runs the startup loading screen and decides where the game goes once loading ends. Show starts a
 * measurement and analytics, registers OnUpdate with the tween service and asks the update service
 * to load. The update service's OnComplete only sets a flag, and the next OnUpdate tick picks it
 * up. Meanwhile OnUpdate cycles the translated loading text through three dot suffixes. Finish
 * stops the tween and initialises the map; an optional prefs-gated popup and a version check
 * follow, and then the code either starts the first game or shows the map.
 */
using System;
using TMPro;
using System.Collections.Generic;
using Welnevan.Model;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Services.FacebookService;
using Welnevan.Controller.Services.MeasureService;
using UnityEngine;
using AnalyticsService = Welnevan.Controller.Services.AnalyticsService;

namespace Welnevan.View
{
    public class LoaderPopup : BaseGui, ILoaderPopup
    {
        public const string GUI = "PreloaderScreen";

        public const int updateRepetitionCount = 3;

        /// <summary>
        /// Seconds each dot variant stays on screen; OnUpdate counts time down from this value.
        /// </summary>
        public const float duration = 0.3f;

        private readonly ICarServices Services;

        private readonly List<string> LoadingTexts;

        private TextMeshProUGUI loadingText;

        /// <summary>
        /// Guards Destroy so the texture unload and the measure finish happen once per Show; Show
        /// resets it to false.
        /// </summary>
        private bool wasDestroyed = false;

        private ITween loadingTween;

        /// <summary>
        /// Index into LoadingTexts of the text shown at the next change; it wraps back to zero
        /// after the last entry.
        /// </summary>
        private int count;

        /// <summary>
        /// Seconds left before the next text change. Because it starts at zero, the first tick
        /// changes the text at once.
        /// </summary>
        private float time;

        /// <summary>
        /// OnComplete sets this and OnUpdate reads it, so Finish runs from the tween's update and
        /// not from inside the load callback.
        /// </summary>
        private bool completed;

        public GameObject GO
        {
            get { return go; }
        }

        public LoaderPopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            go = Services.PrefabFactoryService.Create(GUI);

            var text = Services.TranslationService.Translate("Loading");
            LoadingTexts = new List<string>
            {
                text + "...",
                text + ".",
                text + ".."
            };
      
            loadingText = getTextField("Txt_Loading");
            loadingText.text = LoadingTexts[0];
        }

        public void Show()
        {
            wasDestroyed = false;
            Services.MeasureService.Start("LoaderPopup");
            Services.MeasureService.SetSource(MeasureSource.SplashLoader);
            if (Services.FunnelService.LoginFunnel.IsFirstLogin())
            {
                Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.StartLoadingNewUser.ToString());
            }
            else
            {
                Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.StartLoading.ToString());
            }
            
            Services.DataStoreService.ActionHelper.Loading("start");
            // The returned tween is kept so that RemoveTween can stop OnUpdate later.
            loadingTween = Services.TweenService.DummyUpdate(-1, OnUpdate);

            Load();
        }
        /// <summary>
        /// Back does nothing, so the back action can't close the loader.
        /// </summary>
        public void Back()
        {
            return;
        }

        public override void Destroy()
        {
            if (wasDestroyed)
            {
                return;
            }

            RemoveTween();

            // Frees the background texture before the base teardown. Destroy finishes the
            // LoaderPopup measurement that Show started.
            Resources.UnloadAsset(getPlaceholder("Background").mainTexture);
            base.Destroy();
            wasDestroyed = true;
            Services.MeasureService.Finish("LoaderPopup");
        }

        private void Load()
        {
            // The handler is subscribed before Load is called, so a completion raised during Load
            // is still caught; OnComplete unsubscribes itself.
            Services.UpdateService.OnComplete += OnComplete;
            Services.UpdateService.Load();
        }

        private void OnComplete()
        {
            Services.UpdateService.OnComplete -= OnComplete;

            Services.DataStoreService.Session();

            Services.PopupService.Init();

            Services.MeasureService.SetSource(MeasureSource.None);
            Services.DataStoreService.ActionHelper.Loading("complete");
            Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.LoadingComplete.ToString());

            completed = true;
        }

        private void OnUpdate(float deltaTime)
        {
            time -= deltaTime;
            if (0 > time)
            {
                loadingText.text = LoadingTexts[count];
                // Wraps at the list size: with three texts, count 2 moves to 0. This gives the
                // order "...", ".", "..", "..." with one change every 0.3 seconds.
                count = count + 1 >= LoadingTexts.Count ? 0 : count + 1;
                time = duration;
            }

            if (completed)
            {
                Finish();
            }
        }

        private void Finish()
        {
            // The tween is removed first. Since completed stays true, without this every later
            // tick would call Finish and initialise the map again.
            RemoveTween();

            Services.MapService.Init(OnMapInitialized);
        }

        private void OnMapInitialized()
        {
            if (!Services.PlayerPrefsService.GetBool("rodo_accepted"))
            {
                // OnForceUpdateShow is passed as the callback, so the same path resumes after the
                // popup.
                Services.PopupService.ShowRodoPopup(OnForceUpdateShow);
                return;
            }

            OnForceUpdateShow();
        }

        private void OnRodoAccepted()
        {
            // Only a player at level 1 with a life goes straight into the first game; anyone else
            // sees the map after this loader is hidden.
            if (Services.GameStateService.Level == 1 && Services.LifeService.HasLife())
            {
                Services.PlayService.StartFirstGame();
            }
            else
            {
                Services.PopupService.Hide(this);
                Services.ViewService.ShowMap().Show();
            }
        }

        private void OnForceUpdateShow()
        {
            if (SholdShowUpdatePopup())
            {
                Services.PopupService.ShowForceUpdate();
            }
            else
            {
                OnRodoAccepted();
            }
        }

        private bool SholdShowUpdatePopup()
        {
            var array = Application.version.Split('.');
            // Compares the server bundle version with the last dot-separated part of the app
            // version. For example, with version 1.4.27 and a server value of 28, 28 > 27, so the
            // forced update is shown.
            return Services.UpdateService.ServerVersions.bundleVersion > JSON.Parse<double>(array[array.Length - 1]);
        }

        private void RemoveTween()
        {
            // The null check lets RemoveTween run from both Finish and Destroy without removing
            // the tween twice.
            if (loadingTween != null)
            {
                Services.TweenService.Remove(loadingTween);
                loadingTween = null;
            }
        }
    }
}
