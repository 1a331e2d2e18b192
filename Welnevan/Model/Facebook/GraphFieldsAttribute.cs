/*
 * Attaches a list of field names to a class. GetValue<T> reads that list back from type T.
 */
using System;

namespace Welnevan.Model.Facebook
{
    public class GraphFieldsAttribute : Attribute
    {
        public string[] Value { get; private set; }

        public GraphFieldsAttribute (params string[] value)
        {
            Value = value;
        }

        public static string[] GetValue<T>()
        {
            // If T has no GraphFieldsAttribute, the lookup returns null and reading Value throws
            // NullReferenceException.
            return ((GraphFieldsAttribute)GetCustomAttribute(typeof(T), typeof(GraphFieldsAttribute))).Value;
        }
    }
}
