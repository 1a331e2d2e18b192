/*
 * Reads and writes the z rotation in world space for channel code 1; other codes read nothing,
 * return 0 and write nothing. Setting replaces the whole rotation with one about the z axis,
 * dropping any x or y rotation.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.TweenService
{
    public class RotationAccessor : ITweenAccessor
    {
        public int GetValues(GameObject target, int type, float[] returnValues)
        {
            if (type == 1)
            {
                returnValues[0] = target.transform.rotation.eulerAngles.z;
                return 1;
            }

            return 0;
        }

        public void SetValues(GameObject target, int type, float[] newValues)
        {
            if (type == 1)
            {
                target.transform.rotation = Quaternion.AngleAxis(newValues[0], Vector3.forward);
            }
        }
    }
}
