using System;

namespace Welnevan.Model
{
    /// <summary>
    /// Marks a member that JSON.Stringify leaves out (it is still read by JSON.Parse).
    /// Also honoured on interface properties: an implementing property is left out too.
    /// In Welnevan.Model because every model that marks members sees that namespace.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class StringifyIgnore : Attribute
    {
    }
}
