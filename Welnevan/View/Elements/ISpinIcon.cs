/*
 * Declares a named view element whose Unity GameObject is assigned from outside.
 */
using UnityEngine;

namespace Welnevan.View.Elements
{
    public interface ISpinIcon : ICarViewElement
    {
        void SetGameObject(GameObject gameObject);
    }
}
