/*
 * Calls static methods by name with any number of arguments, with or without a typed return value.
 */
namespace Welnevan.Controller.Services.LocalNotification.Factory
{
    public interface IAndroidJavaClassWrapper
    {
        void CallStatic(string methodName, params object[] args);
        
        ReturnType CallStatic<ReturnType>(string methodName, params object[] args);
    }
}
