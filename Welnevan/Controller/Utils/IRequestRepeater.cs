/*
 * Starts with a request of type T, stops on demand, and raises OnComplete with a T.
 */
using System;

namespace Welnevan.Controller.Utils
{
    public interface IRequestRepeater<T>
    {
        event Action<T> OnComplete;

        void Start(T request);

        void Stop();
    }
}
