/*
 * Runs a set of move strategies in priority order. Strategies are attached without duplicates,
 * then Init sorts them by ascending Priority and initialises each. Check reports whether any
 * strategy wants to act, and Move, Reset and Destroy fan out to all of them.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Controller.Move;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller {
    public class SpecialMoveController: ISpecialMoveController, IMovable, Destroyable {
        readonly IBoardModel Model;
        readonly IBoardView View;
        
        public List<IMovableStrategy> MoveControllers { get; private set; }

        public bool Locked { get; set; }

        public SpecialMoveController(IBoardModel model, IBoardView view) {
            View = view;
            Model = model;
            MoveControllers = new List<IMovableStrategy>();
        }

        public bool Check() {
            // While Locked, no strategy is asked and the result is false.
            if (!Locked) {
                foreach (IMovableStrategy strategy in MoveControllers) {
                    // Stops at the first strategy that reports true, so lower Priority values are
                    // checked first.
                    if (strategy.Check()) {
                        return true;
                    }
                }
            }

            return false;
        }

        public void Init() {
            // List.Sort is not stable, so strategies with equal Priority may end up in any order.
            MoveControllers.Sort((strategy1, strategy2) => strategy1.Priority.CompareTo(strategy2.Priority));
            MoveControllers.ForEach(strategy => strategy.Init());
        }

        public void Move() {
            MoveControllers.ForEach(strategy => strategy.Move());
        }

        public void AttachMoveStrategy(IMovableStrategy strategy) {
            if (!MoveControllers.Contains(strategy)) {
                MoveControllers.Add(strategy);
            }
        }

        public void Reset() {
            MoveControllers.ForEach(strategy => strategy.Reset());
        }

        public void Destroy() {
            foreach (IMovableStrategy strategy in MoveControllers) {
                strategy.Destroy();
            }

            MoveControllers.Clear();
        }
    }
}
