/*
 * Shows a blocking loader whose label cycles through the translated loading text followed by one,
 * two and then three dots. Build blocks input and starts a tween that calls OnUpdate with the
 * frame delta. Destroy reverses this: it sets the popup type back to NONE, reactivates input,
 * removes the tween and stops the menu music. Back is empty, so the loader cannot be dismissed by
 * the player.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AudioService;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model;
using TMPro;
using UnityEngine;

namespace Welnevan.View
{
    public class GameLoaderPopup : BaseGui, IBaseCarPopup
    {
        /// <summary>
        /// How many seconds each dotted variant stays on screen before the next one replaces it.
        /// </summary>
        public const float duration = 0.3f;
        private readonly ICarServices Services;

        public static readonly string GUI = "LoaderScreen";
        private readonly List<string> LoadingTexts;
        
        public GameObject GO
        {
            get { return go; }
        }

        public GameLoaderPopup(ICarServices services) : base(services.AudioService)
        {
            this.Services = services;
            this.go = services.PrefabFactoryService.Create(GUI);
            LoadingTexts = CreateLoadingTexts();
        }

        /// <summary>
        /// Index of the next text to show; it wraps 0, 1, 2, 0 over the three entries.
        /// </summary>
        private int count;
        /// <summary>
        /// Countdown in seconds. It starts at 0, so the first update shows the first text at once.
        /// </summary>
        private float time;
        private TextMeshProUGUI loadingText;
        private ITween loadingTween;

        public GameLoaderPopup Build()
        {
            this.Services.EventService.PopupChanged(PopupType.GAME_LOADER);
            this.Services.InputService.Deactivate();
            loadingText = getTextField("Txt_Loading");
            // The tween handle is kept so Destroy can remove it; without that, OnUpdate would keep
            // running after the loader is gone.
            loadingTween = Services.TweenService.DummyUpdate(-1, OnUpdate);
            return this;
        }
        
        public void Back()
        {
        }

        public override void Destroy()
        {
            Services.EventService.PopupChanged(PopupType.NONE);
            Services.InputService.Activate();
            Services.TweenService.Remove(loadingTween);
            this.Services.AudioService.MusicPlayer.Stop(MusicType.Menu);
            loadingTween = null;
        }

        /// <summary>
        /// Example: at 60 frames per second each delta is about 0.0167, so time falls below zero
        /// roughly every 18 frames (0.3 s) and the label advances one step.
        /// </summary>
        private void OnUpdate(float deltaTime)
        {
            time -= deltaTime;
            if (time < 0)
            {
                ((TMP_Text) loadingText).text = LoadingTexts[count];
                // Wraps to 0 once count + 1 reaches the list size of 3.
                count = count + 1 >= LoadingTexts.Count ? 0 : count + 1;
                time = duration;
            }
        }

        /// <summary>
        /// Built once in the constructor, so the translation used is the one in effect when the
        /// popup is created.
        /// </summary>
        private List<string> CreateLoadingTexts()
        {
            string s = Services.TranslationService.Translate("LevelLoaderScreen_Loader");
            List<string> res = new List<string>();
            res.Add(s + ".");
            res.Add(s + "..");
            res.Add(s + "...");
            return res;
        }
        
    }
}
