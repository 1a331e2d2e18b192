// Stand-in for the AWS Mobile SDK for Unity (Amazon.Runtime): the answer of a service call and its callback.
using System;

namespace Amazon.Runtime
{
    public delegate void AmazonServiceCallback<TRequest, TResponse>(AmazonServiceResult<TRequest, TResponse> responseObject);

    public class AmazonServiceResult<TRequest, TResponse>
    {
        public AmazonServiceResult(TRequest request, TResponse response, Exception exception)
        {
            Request = request;
            Response = response;
            Exception = exception;
        }

        public TRequest Request { get; private set; }

        public TResponse Response { get; private set; }

        public Exception Exception { get; private set; }
    }
}
