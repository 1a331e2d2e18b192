/*
 * Resends one IHttpRequest through HttpService until a success arrives. Start resets the delay to
 * FirstDelay and sends, and each failure schedules a resend through a TweenService delay. Every
 * callback compares the request it was sent for with the current one, so answers for a request
 * that a later Start replaced, or that Stop ended, are dropped. OnComplete fires at most once per
 * Start.
 */
using System;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.HttpService;
using Welnevan.Controller.Services.TweenService;

namespace Welnevan.Controller.Utils
{
    /// <summary>Sends a request until it succeeds, waiting twice as long after each failure.</summary>
    public class ExponentialRequestRepeater<T> : IRequestRepeater<T> where T : IHttpRequest
    {
        public const float FirstDelay = 1f;
        public const float MaxDelay = 64f;

        private readonly ICarServices Services;
        private T request;
        private bool active;
        private float delay;
        private ITween waitTween;

        public event Action<T> OnComplete;

        public ExponentialRequestRepeater(ICarServices services)
        {
            Services = services;
        }

        public void Start(T request)
        {
            // Cancels any pending wait, so an old timer cannot resend once the new request begins.
            Stop();
            this.request = request;
            active = true;
            delay = FirstDelay;
            Send();
        }

        public void Stop()
        {
            active = false;
            if (waitTween != null)
            {
                Services.TweenService.Remove(waitTween);
                waitTween = null;
            }
        }

        private void Send()
        {
            // The captured copy lets each callback tell which Start it belongs to.
            var sent = request;
            Services.HttpService.Send(sent, response => OnSuccess(sent, response), code => OnFail(sent));
        }

        private void OnSuccess(T sent, T response)
        {
            if (!active || !ReferenceEquals(sent, request)) return;

            active = false;
            if (OnComplete != null) OnComplete(response);
        }

        private void OnFail(T sent)
        {
            if (!active || !ReferenceEquals(sent, request)) return;

            waitTween = Services.TweenService.Delay(delay, OnWaited);
            // Doubling happens after scheduling, so the waits go 1, 2, 4, 8, 16, 32, 64 and then
            // stay at 64.
            delay = Math.Min(delay * 2, MaxDelay);
        }

        private void OnWaited(ITween tween)
        {
            waitTween = null;
            if (active)
            {
                Send();
            }
        }
    }
}
