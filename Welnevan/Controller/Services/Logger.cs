using System;

namespace Welnevan.Controller.Services
{
    /// <summary>
    /// Logs a message on behalf of an object: "[Tag] message", the tag being the name in the
    /// object's [LogAttributes] or else its class name, written through Welnevan.Logger.Debug
    /// (and so through UnityEngine.Debug.Log).
    /// It stands in Welnevan.Controller.Services, not in the namespace Welnevan.Logger: from code in
    /// Welnevan.*, the name Logger would otherwise mean that namespace.
    /// </summary>
    public static class Logger
    {
        public static void Log(object sender, string message)
        {
            global::Welnevan.Logger.Debug.Log("[" + Tag(sender) + "] " + message);
        }

        private static string Tag(object sender)
        {
            if (sender == null)
            {
                return "null";
            }
            // A Type may be passed in place of an instance, for example from static code, and its
            // own name and attribute are used.
            Type type = sender as Type ?? sender.GetType();
            // With inherit set, a subclass takes its base class's tag unless it declares its own.
            var attribute = (LogAttributes) Attribute.GetCustomAttribute(type, typeof(LogAttributes), true);
            return attribute != null && !string.IsNullOrEmpty(attribute.Name) ? attribute.Name : type.Name;
        }
    }
}
