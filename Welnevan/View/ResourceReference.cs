/*
 * Asset, creatable from the Unity Create menu, that maps string keys to prefab GameObjects edited
 * in the inspector.
 */
using UnityEngine;

namespace Welnevan.View
{
    [CreateAssetMenu(fileName = "ResourceReference", menuName = "Welnevan/ResourceReference", order = 1)]
    public class ResourceReference : ScriptableObject
    {
        [Header("PREFABS")]
        public StringToGameObjectDictionary PathToGameObject = new StringToGameObjectDictionary();
    }
}
