/*
 * Reads and writes local scale x and y together under channel code 1 and keeps z; other codes are
 * ignored, and GetValues returns 0 for them. Callers must pass arrays with at least two slots,
 * which the tween buffers provide.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.TweenService
{
    public class ScaleAccessor : ITweenAccessor
    {
        public int GetValues(GameObject target, int type, float[] returnValues)
        {
            if (type == 1)
            {
                returnValues[0] = target.transform.localScale.x;
                returnValues[1] = target.transform.localScale.y;
                return 2;
            }

            return 0;
        }

        public void SetValues(GameObject target, int type, float[] newValues)
        {
            if (type == 1)
            {
                target.transform.localScale = new Vector3(newValues[0], newValues[1], target.transform.localScale.z);
            }
        }
    }
}
