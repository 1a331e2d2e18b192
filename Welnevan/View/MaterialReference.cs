/*
 * Component exposing two materials, Clip and SpritesDefault, as fields assignable in the Unity
 * inspector.
 */
using UnityEngine;

namespace Welnevan.View
{
    public class MaterialReference : MonoBehaviour
    {
        public Material Clip;
        public Material SpritesDefault;
    }
}
