// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass (the engine is not here): there is no Java; calls are logged and answer default values.
using System;

namespace UnityEngine
{
    /// <summary>
    /// No Java runs here, unlike Unity: calls only print to the console and return default values,
    /// and GetStatic returns a default without reading any field.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Log(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Log(methodName, args);
            return default(ReturnType);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Log(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Log(methodName, args);
            return default(ReturnType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return default(FieldType);
        }

        public void Dispose()
        {
        }

        private void Log(string methodName, object[] args)
        {
            Console.Out.WriteLine("[Android] " + className + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
