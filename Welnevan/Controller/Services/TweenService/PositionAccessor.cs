/*
 * Reads and writes the world position of a GameObject by channel code: 3 is x and y, 1 is x and 2
 * is y, and z is always kept. Tweens call SetValues with their interpolated buffer each frame.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.TweenService
{
    public class PositionAccessor : ITweenAccessor
    {
        /// <summary>
        /// Fills returnValues and returns how many slots were written; an unknown code writes
        /// nothing and returns 0.
        /// </summary>
        public int GetValues(GameObject target, int type, float[] returnValues)
        {
            switch (type)
            {
                case 3:
                    returnValues[0] = target.transform.position.x;
                    returnValues[1] = target.transform.position.y;
                    return 2;
                case 1:
                    returnValues[0] = target.transform.position.x;
                    return 1;
                case 2:
                    returnValues[0] = target.transform.position.y;
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// An unknown code leaves the transform unchanged; code 3 needs at least two values in
        /// newValues.
        /// </summary>
        public void SetValues(GameObject target, int type, float[] newValues)
        {
            switch (type)
            {
                case 3:
                    target.transform.position =
                        new Vector3(newValues[0], newValues[1], target.transform.position.z);
                    break;
                case 1:
                    target.transform.position =
                        new Vector3(newValues[0], target.transform.position.y, target.transform.position.z);
                    break;
                case 2:
                    target.transform.position =
                        new Vector3(target.transform.position.x, newValues[0], target.transform.position.z);
                    break;
            }
        }
    }
}
