/*
 * Pairs an IEnumerator with a callback that takes a GameObject; the enumerator is fixed by the
 * constructor, while OnComplete can be replaced afterwards.
 */
using System;
using System.Collections;
using UnityEngine;
using Welnevan.Model.Services;

namespace Welnevan.Model.Services
{
	public class AsyncTask : IAsyncTask
	{
		#region Properties
		public IEnumerator Enumerator { get; private set; }
		public Action<GameObject> OnComplete { get; set; }
		#endregion

		#region Ctor
		public AsyncTask(Action<GameObject> onComplete, IEnumerator enumerator)
		{
			OnComplete = onComplete;
			Enumerator = enumerator;
		}
		#endregion
	}
}
