/*
 * Dev-panel report of object pool usage. On its first press it uses reflection to find every
 * concrete AbstractPool subclass in the assembly that holds Pool<>. It then reads the public
 * static inUse and inStack counters of Pool<T> for each of those types and builds one line per
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Welnevan.Controller.Utils.Pool;
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class LogPoolsButton : IDevButton
    {
        private readonly ICarServices Services;
        /// <summary>
        /// Filled on the first press and reused afterwards, so the assembly is scanned only once.
        /// </summary>
        private readonly List<Instance> Instances = new List<Instance>();

        public LogPoolsButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            if (Instances.Count == 0)
            {
                CollectPools();
            }

            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < Instances.Count; i++)
            {
                builder.AppendLine();
                builder.Append(Instances[i].StaticType);
                // Total is inStack plus inUse. For example, 3 in use and 7 stacked gives
                // ":total:10:inUse:3:inStack:7".
                builder.Append(":total:").Append(Instances[i].InStack + Instances[i].InUse)
                    .Append(":inUse:").Append(Instances[i].InUse)
                    .Append(":inStack:").Append(Instances[i].InStack);
            }
        }

        private void CollectPools()
        {
            // Only the assembly containing Pool<> is scanned.
            Type poolType = typeof(Pool<>);
            Type searchAbstract = typeof(AbstractPool);
            List<Type> types = poolType.Assembly.GetTypes().Where(t => t.IsSubclassOf(searchAbstract) && !t.IsAbstract)
                .ToList();
            for (int i = 0; i < types.Count; i++)
            {
                Instances.Add(new Instance(types[i], poolType));
            }
        }

        public string Title()
        {
            return "LogPools";
        }
    }

    /// <summary>
    /// Reflection handle for one pool type. The counters are read each time a property is accessed,
    /// so they show current values rather than snapshots.
    /// </summary>
    class Instance
    {
        public Type StaticType { get; private set; }

        private readonly FieldInfo inUseField;
        private readonly FieldInfo inStackField;
        
        /// <summary>
        /// GetValue(null) reads a static field, and the cast requires the field to be an int.
        /// </summary>
        public int InUse => (int) inUseField.GetValue(null);
        public int InStack => (int) inStackField.GetValue(null);

        public Instance(Type staticType, Type abstractType)
        {
            StaticType = staticType;
            // Builds the closed generic type Pool<staticType>, because each closed generic type
            // has its own static fields.
            Type genericType = abstractType.MakeGenericType(staticType);
            inUseField = genericType.GetField("inUse", BindingFlags.Static | BindingFlags.Public);
            // GetField returns null when no public static field of that name exists, and the
            // properties then fail when they are read.
            inStackField = genericType.GetField("inStack", BindingFlags.Static | BindingFlags.Public);
        }
    }
}
