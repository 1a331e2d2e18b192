/*
 * Base for the promises run by the executor. It holds the shared car services, and subclasses
 * implement Execute and raise OnDone or OnBroke.
 */
using System;
using Welnevan.Controller.Services;

namespace Welnevan.Controller.Utils.Executor {
    public abstract class Promise : IPromise {
        protected readonly ICarServices Services;

        public abstract event Action OnDone;
        public abstract event Action OnBroke;

        public abstract void Execute();

        public Promise(ICarServices services) {
            this.Services = services;
        }
    }
}
