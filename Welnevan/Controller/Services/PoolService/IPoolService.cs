/*
 * Object pool keyed by a resource string: get an object, which can be left inactive, return one,
 * and query whether one is pooled and how many.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.PoolService
{
	public interface IPoolService
	{
		GameObject GetObject(string resource, bool shouldActivate = true);
		void SetObject(GameObject gameObject);
		bool IsInPool(string resource);
		int PoolCount(string resource);
	}
}
