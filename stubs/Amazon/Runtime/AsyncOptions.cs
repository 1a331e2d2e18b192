// Stand-in for the AWS Mobile SDK for Unity (Amazon.Runtime): the options of a call; the stand-in answers at once on the caller's thread.
namespace Amazon.Runtime
{
    public class AsyncOptions
    {
        public AsyncOptions()
        {
            ExecuteCallbackOnMainThread = true;
        }

        public bool ExecuteCallbackOnMainThread { get; set; }
    }
}
