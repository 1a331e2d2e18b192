/*
 * Checks four pieces of the game's foundation. A seeded random generator must be repeatable. The
 * executor chains promises with Than and Always, and its finished and failure callbacks are
 * checked. The tween service must move a GameObject's position frame by frame. The tween pool must
 * hand back a disposed tween with its callbacks cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils.Executor;
using Xunit;

namespace Welnevan.Tests
{
    public class FoundationTests
    {
        [Fact]
        public void PicaRandomRepeatsItsSequenceForASeed()
        {
            // Two generators with the same seed must agree on every draw; the seed one higher must
            // differ at least once in 50 draws.
            var a = new PicaRandom(1234);
            var b = new PicaRandom(1234);
            var other = new PicaRandom(1235);
            var first = new List<int>();
            var differs = false;
            for (var i = 0; i < 50; i++)
            {
                var value = a.next(6);
                first.Add(value);
                Assert.Equal(value, b.next(6));
                Assert.InRange(value, 0, 5);
                differs |= value != other.next(6);
            }
            Assert.True(differs);
            // Over 50 draws of next(6), each of the six values 0 to 5 must appear.
            Assert.Equal(6, new HashSet<int>(first).Count);
        }

        /// <summary>
        /// Logs its name on each Execute and then raises OnBroke or OnDone at once, so the executor
        /// has to subscribe before it runs the promise. Fail can be changed between runs.
        /// </summary>
        class StepPromise : IPromise
        {
            public event Action OnDone;
            public event Action OnBroke;
            readonly List<string> log;
            readonly string name;
            public bool Fail;

            public StepPromise(List<string> log, string name, bool fail = false)
            {
                this.log = log;
                this.name = name;
                Fail = fail;
            }

            public void Execute()
            {
                log.Add(name);
                if (Fail) OnBroke(); else OnDone();
            }
        }

        [Fact]
        public void ExecutorRunsPromisesInOrderAndStopsOnAFailure()
        {
            var log = new List<string>();
            var finished = 0;
            new Executor().Than(new StepPromise(log, "a")).Always(new StepPromise(log, "b")).Than(new StepPromise(log, "c"))
                .OnFinished(() => finished++).Execute();
            Assert.Equal(new[] { "a", "b", "c" }, log);
            Assert.Equal(1, finished);

            log.Clear();
            var corupted = 0;
            var blocking = new StepPromise(log, "always", true);
            var executor = new Executor().Than(new StepPromise(log, "a")).Always(blocking).Than(new StepPromise(log, "c"))
                .OnFinished(() => finished++).OnCorupted(() => corupted++);
            executor.Execute();
            Assert.True(executor.Corupted);
            Assert.Equal(1, corupted);
            // The second Execute picks up at the failed Always step instead of going back to "a".
            // That is why the log holds "a" once and "always" twice.
            blocking.Fail = false;
            executor.Execute();
            Assert.True(executor.Finished);
            Assert.Equal(new[] { "a", "always", "always", "c" }, log);

            log.Clear();
            // A failing Than step still lets the chain finish and run the Always step, and
            // OnCorupted is not raised a second time.
            executor = new Executor().Than(new StepPromise(log, "a", true)).Always(new StepPromise(log, "b"))
                .OnFinished(() => finished++).OnCorupted(() => corupted++);
            executor.Execute();
            Assert.True(executor.Finished);
            Assert.Equal(new[] { "a", "b" }, log);
            Assert.Equal(1, corupted);
        }

        [Fact]
        public void TweenMovesOverItsDurationAndCompletesOnce()
        {
            Engine.Reset();
            var service = new TweenService();
            var target = new GameObject("car");
            var completed = 0;
            var tween = EaseTween.Create().SetEase(Easing.linear)
                .Setup(target, new PositionAccessor(), 1, 1f).From(0f).To(10f).SetOnComplete(t => completed++);
            service.Add(tween);
            // 15 frames of 1/30 s make 0.5 s, so the linear ease from 0 to 10 must sit at 5.
            for (var i = 0; i < 15; i++) service.Update(1f / 30f);
            Assert.Equal(5f, target.transform.position.x, 3);
            Assert.Equal(0, completed);
            // After 35 frames the tween is past its end, so x stops at 10 and the completion
            // callback has fired exactly once.
            for (var i = 0; i < 20; i++) service.Update(1f / 30f);
            Assert.Equal(10f, target.transform.position.x, 3);
            Assert.Equal(1, completed);
        }

        [Fact]
        public void PoolReusesADisposedTweenCleared()
        {
            var first = EaseTween.Create();
            first.SetOnUpdate(dt => { });
            first.Dispose();
            // A second Dispose must not pool the tween twice; otherwise the second and third
            // Create would return the same instance.
            first.Dispose();
            var second = EaseTween.Create();
            var third = EaseTween.Create();
            Assert.Same(first, second);
            Assert.NotSame(second, third);
            // The tween that comes back from the pool no longer carries the OnUpdate set before
            // Dispose.
            Assert.Null(second.OnUpdate);
        }
    }
}
