/*
 * Caches the animation curve and duration for each AnimationType, read once from the
 * AnimationReference component on a prefab in Resources. Load fills both dictionaries together,
 * keyed by the enum's int value. GetCurve and GetTime call Load on first use, so calling Load
 * first is optional.
 */
using System.Collections.Generic;
using UnityEngine;
using View = Welnevan.View;
namespace Welnevan.Controller.Services.AnimationFactoryService
{
    public class AnimationFactoryService : IAnimationFactoryService
    {
        View.AnimationReference AnimationReferences;
        /// <summary>
        /// Null until Load runs; this null check is the lazy-load flag for both dictionaries.
        /// </summary>
        Dictionary<int, AnimationCurve> typeToCurve;
        Dictionary<int, float> typeToTime;
        public void Load()
        {
            // Makes repeat calls to Load do nothing once the caches exist.
            if (typeToCurve == null)
            {
                typeToCurve = new Dictionary<int, AnimationCurve>();
                typeToTime = new Dictionary<int, float>();

                AnimationReferences = Resources.Load<GameObject>("Prefabs/AnimationReference").GetComponent<View.AnimationReference>();
                // Covers every defined enum value. Dictionary.Add throws if two enum members share
                // the same int value.
                foreach (View.AnimationReference.AnimationType type in System.Enum.GetValues(typeof(View.AnimationReference.AnimationType)))
                {
                    typeToCurve.Add((int)type, AnimationReferences.GetCurve(type));
                    typeToTime.Add((int)type, AnimationReferences.GetTime(type));
                }
            }
        }

        public AnimationCurve GetCurve(View.AnimationReference.AnimationType type)
        {
            if (typeToCurve == null)
                Load();
            // A value that is not a defined enum member, such as a cast int, is missing from the
            // cache and the indexer throws KeyNotFoundException.
            return typeToCurve[(int)type];
        }

        public float GetTime(View.AnimationReference.AnimationType type)
        {
            // Checks typeToCurve rather than typeToTime; this works because Load creates both
            // dictionaries together.
            if (typeToCurve == null)
                Load();
            return typeToTime[(int)type];
        }
    }
}
