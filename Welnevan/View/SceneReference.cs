/*
 * Scene component holding inspector-assigned references to the resource map and the local data.
 */
using Welnevan.Model.Static;
using UnityEngine;

namespace Welnevan.View
{
    public class SceneReference : MonoBehaviour
    {
        public ResourceReference ResourceReference;
        public LocalData LocalData;
    }
}
