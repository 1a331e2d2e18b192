/*
 * Exposes an IEnumerator to run and a settable callback that receives a GameObject.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Welnevan.Model.Services
{
    public interface IAsyncTask
    {
        Action<GameObject> OnComplete { get; set; }
        IEnumerator Enumerator { get; }
    }
}
