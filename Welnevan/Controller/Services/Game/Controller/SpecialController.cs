/*
 * Holds the behaviours attached to a board. Attaching adds a behaviour and initializes it with the
 * board model and view. Detaching removes it and calls its Destroy, and Refresh calls Update on
 * each one.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Controller.Behaviours;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

namespace Welnevan.Controller.Services.Game.Controller
{
	public class SpecialController : ISpecialController
	{
		private readonly IBoardModel Model;
		private readonly IBoardView View;
		private readonly List<IBehaviour> behaviours = new List<IBehaviour>();

		public SpecialController(IBoardModel model, IBoardView view)
		{
			View = view;
			Model = model;
		}

		public List<IBehaviour> Behaviours { get { return behaviours; } }

		public void AttachBehaviour(IBehaviour behaviour)
		{
			behaviours.Add(behaviour);
			behaviour.Init(Model, View);
		}

		public void DetachBehaviour(IBehaviour behaviour)
		{
			behaviours.Remove(behaviour);
			behaviour.Destroy();
		}

		public void Refresh()
		{
			// Runs from the end so that a behaviour that detaches itself during Update, as the
			// tutorial behaviours do, does not cause the next one to be skipped.
			for (int i = behaviours.Count - 1; i >= 0; i--)
			{
                behaviours[i].Update();
			}
		}

		public void Destroy()
		{
			for (int i = 0; i < behaviours.Count; i++)
			{
				behaviours[i].Destroy();
			}
			behaviours.Clear();
		}

		public T GetBehaviour<T>() where T : IBehaviour
		{
			for (int i = 0; i < behaviours.Count; i++)
			{
				if (behaviours[i] is T) return (T)behaviours[i];
			}
			// Only the first match is returned; when no attached behaviour is a T, this returns
			// null for reference types.
			return (default(T));
		}
	}
}
