/*
 * Sends a request of type T with a typed success callback and an optional error callback that
 * takes an int code. It also exposes an OnAnyRequest hook that receives a request.
 */
using System;

namespace Welnevan.Controller.Services.HttpService
{
    public delegate void OnAnyRequest(IHttpRequest request);

    public interface IHttpService
    {
        OnAnyRequest OnAnyRequest { get; set; }

        void Send<T>(T request, Action<T> onSuccess, Action<int> OnError = null) where T : IHttpRequest;
    }
}
