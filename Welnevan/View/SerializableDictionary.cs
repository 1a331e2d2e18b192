using System;
using System.Collections.Generic;

namespace Welnevan.View
{
    /// <summary>
    /// A dictionary that Unity's inspector would fill from a prefab or asset (UiReference,
    /// ResourceReference). Here it is a plain Dictionary, filled by code or left empty.
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
