// Stand-in for Unity's UnityEngine.Debug, LogType and UnityException (the engine is not here): logs go to Console.Out and to Application.logMessageReceived (an exception's stack trace in Unity's form).
using System;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }

        public UnityException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, message, null);
        }

        /// <summary>
        /// The context object is ignored here; in the Unity editor it marks which object the
        /// console entry selects.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Write(LogType.Log, message, null);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args), null);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, null);
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, message, null);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(format, args), null);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, null);
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, message, null);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args), null);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, UnityStackTrace(exception.StackTrace));
            if (exception.InnerException != null)
            {
                LogException(exception.InnerException);
            }
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assertion failed", null);
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Write(LogType.Assert, message, null);
            }
        }

        public static bool isDebugBuild
        {
            // Always true in this stub; Unity returns false in a player built without the
            // development option.
            get { return true; }
        }

        // As Unity writes a stack trace: "Namespace.Class.Method (args) (at file:line)", a frame a line.
        private static string UnityStackTrace(string stackTrace)
        {
            return stackTrace == null ? null : Regex.Replace(stackTrace, @"^\s*at ([^(]+)(\([^)]*\))(?: in (.*):line (\d+))?",
                m => m.Groups[1].Value + " " + m.Groups[2].Value + (m.Groups[3].Success ? " (at " + m.Groups[3].Value + ":" + m.Groups[4].Value + ")" : ""),
                RegexOptions.Multiline);
        }

        private static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.Out.WriteLine(prefix + text);
            if (stackTrace != null && type == LogType.Exception)
            {
                Console.Out.WriteLine(stackTrace);
            }
            Application.Log(text, stackTrace ?? "", type);
        }
    }
}
