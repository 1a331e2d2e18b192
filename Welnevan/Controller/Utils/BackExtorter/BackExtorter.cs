/*
 * Extort calls BackService.Back once right away and, on its first call, also registers a tween
 * through TweenService.DummyUpdate whose update callback calls Back again on each update. Later
 * calls still call Back but do not add a second tween. Destroy removes that tween and clears it,
 * so the next Extort registers a new one.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.TweenService;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Utils.BackExtorter {
    public class BackExtorter : IBackExtorter, Destroyable {
        private readonly ICarServices Services;
        private ITween tween;

        public BackExtorter(ICarServices services) {
            Services = services;
        }

        public void Extort() {
            if (tween == null) {
                tween = Services.TweenService.DummyUpdate(-1, OnUpdate);
            }

            Services.BackService.Back();
        }

        public void Destroy() {
            if (tween != null) {
                Services.TweenService.Remove(tween);
            }
            this.tween = null;
        }

        private void OnUpdate(float obj) {
            Services.BackService.Back();
        }
    }
}
