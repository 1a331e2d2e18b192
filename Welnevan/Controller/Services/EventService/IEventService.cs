/*
 * A typed event bus for CarEvent subclasses: listeners are added and removed per event type T, and
 * Dispatch sends an event. The remaining methods name specific game events directly, such as field
 * moves, car destruction, input, popups, boosts and social changes.
 */
using System;

using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

using Welnevan.Model;

using UnityEngine;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.EventService
{
	public interface IEventService
	{
		/// <summary>
		/// The CarEvent constraint keeps other types out of the listener and dispatch calls.
		/// </summary>
		void AddListener<T> (Action<T> listener) where T : CarEvent;
		void RemoveListener<T> (Action<T> listener) where T : CarEvent;
		void Dispatch<T> (T e) where T : CarEvent;
		void FieldMoved (IFieldView fieldView);
		void CarDestroy (System.Collections.Generic.List<IFieldModel> list);
		void CarMatchFinish ();
		void AutoRun (IFieldModel fieldModel);
		/// <summary>
		/// Player input carries an input type and a Point.
		/// </summary>
		void PlayerInput (PlayerInputType type, Point position);
		void PopupChanged (PopupType type);
		void BoostChoice (BoostType type);
		void SocialConnectionChange (bool connected);
		void GameFinish ();
		void PlayerMissclick ();
		void RankRefreshed (int level);
		void BoostClicked (BoostType type);
	}
}
