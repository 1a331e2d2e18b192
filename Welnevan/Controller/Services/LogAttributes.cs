using System;

namespace Welnevan.Controller.Services
{
    /// <summary>
    /// Gives a class the tag that <see cref="Logger"/> puts before its messages.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class LogAttributes : Attribute
    {
        /// <summary>
        /// If the name is null or empty, Logger uses the class name instead.
        /// </summary>
        public LogAttributes(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
