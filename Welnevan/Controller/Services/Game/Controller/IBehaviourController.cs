/*
 * Declares a registry of IBehaviour instances with attach, detach, refresh and destroy, a list of
 * them, and lookup of one by type through a generic method constrained to IBehaviour.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Controller.Behaviours;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IBehaviourController
    {
        void AttachBehaviour(IBehaviour behaviour);
        void DetachBehaviour(IBehaviour behaviour);
        void Refresh();
        void Destroy();
        T GetBehaviour<T>() where T : IBehaviour;
        List<IBehaviour> Behaviours { get; }
    }
    
}
