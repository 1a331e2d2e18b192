/*
 * Declares a named view element that callers can show and hide.
 */
using UnityEngine;

namespace Welnevan.View.Elements
{
    public interface ICarViewElement
    {
        string Name { get; }
        void Show();
        void Hide();
    }
}
