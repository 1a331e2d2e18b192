/*
 * Struct holding the start time and start position of a touch.
 */
using UnityEngine;

namespace Welnevan.Model.Services
{
    public struct TouchData
    {
        public float    startTime;
        public Vector2  startPosition;
    }
}
