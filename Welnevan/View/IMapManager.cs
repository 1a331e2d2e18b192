/*
 * Destroyable owner of the map array and its info provider, refreshed by index, with a settable
 * OnMapLoaded callback property rather than an event.
 */
using System;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.View
{
	public interface IMapManager : Destroyable
	{
		IMapInfoProvider Provider { get; }

		IMap[] Maps { get; }

		void Refresh(int index);

		Action<IMap> OnMapLoaded { get; set; }
	}
}
