/*
 * Declares a destroyable payment element that exposes its GameObject and turns its buttons off and
 * on.
 */
using UnityEngine;

namespace Welnevan.View
{
    public interface IPaymentElement : Destroyable
    {
        GameObject Go { get; }
        void DisableButtons();
        void EnableButtons();
    }
}
