using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Welnevan.Model;

namespace Welnevan.Controller.Utils.Json
{
    /// <summary>
    /// Which members of a model class <see cref="Welnevan.JSON"/> reads and writes:
    /// - every public instance field (readonly ones too: their collections are filled in place);
    /// - every public instance property with a public getter and setter, unless a public field of
    ///   the same name in another case stands beside it (BoardData.conversion / Conversion,
    ///   Car.color / Color): the field alone is written, so no key appears twice;
    /// - a member marked [StringifyIgnore], on itself or on the interface property it implements
    ///   (IParent.Children, IRewardPack.PackRewards), is not written but is still read.
    /// Writable members are replaced on reading (a field initializer's list is not appended to).
    /// </summary>
    public class StringifyContractResolver : DefaultContractResolver
    {
        private const BindingFlags DeclaredPublic = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;

        private readonly HashSet<MemberInfo> ignored = new HashSet<MemberInfo>();

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            var members = new List<MemberInfo>();
            // Names are compared ordinally here, but fieldNames ignores case, so Color is dropped
            // beside color.
            var names = new HashSet<string>(StringComparer.Ordinal);
            var fieldNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var properties = new List<PropertyInfo>();

            // The walk goes from the type up through its bases. A derived member comes first, and
            // a base member with the same name is skipped.
            for (Type type = objectType; type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(DeclaredPublic))
                {
                    if (names.Add(field.Name))
                    {
                        members.Add(field);
                        fieldNames.Add(field.Name);
                    }
                }
                foreach (PropertyInfo property in type.GetProperties(DeclaredPublic))
                {
                    // Indexers are skipped, and so are properties whose getter or setter isn't
                    // public.
                    if (property.GetIndexParameters().Length == 0
                        && property.GetGetMethod() != null
                        && property.GetSetMethod() != null)
                    {
                        properties.Add(property);
                    }
                }
            }

            // Properties are added only after every level's fields, so a field declared in a base
            // class still suppresses a derived property.
            foreach (PropertyInfo property in properties)
            {
                if (!fieldNames.Contains(property.Name) && names.Add(property.Name))
                {
                    members.Add(property);
                }
            }

            // ignored is shared with CreateProperty, so each access takes the lock. It is never
            // cleared and grows with every type resolved.
            lock (ignored)
            {
                foreach (MemberInfo member in members)
                {
                    if (IsStringifyIgnored(objectType, member))
                    {
                        ignored.Add(member);
                    }
                }
            }
            return members;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            bool ignore;
            lock (ignored)
            {
                ignore = ignored.Contains(member);
            }
            if (ignore)
            {
                // Only writing is skipped, and reading still sets the member.
                property.ShouldSerialize = instance => false;
            }
            if (property.Writable)
            {
                // Reading assigns a new collection instead of adding to the one from the
                // initializer. Readonly fields are not writable, so they are filled in place.
                property.ObjectCreationHandling = ObjectCreationHandling.Replace;
            }
            return property;
        }

        private static bool IsStringifyIgnored(Type objectType, MemberInfo member)
        {
            if (member.IsDefined(typeof(StringifyIgnore), true))
            {
                return true;
            }

            var property = member as PropertyInfo;
            // On an interface type only attributes on the member itself count.
            if (property == null || objectType.IsInterface)
            {
                return false;
            }

            MethodInfo getter = property.GetGetMethod();
            // The interface map finds the interface getter implemented by this getter. That
            // getter's interface property is then checked for the attribute.
            foreach (Type interfaceType in objectType.GetInterfaces())
            {
                InterfaceMapping map = objectType.GetInterfaceMap(interfaceType);
                for (int i = 0; i < map.TargetMethods.Length; i++)
                {
                    if (!SameMethod(map.TargetMethods[i], getter))
                    {
                        continue;
                    }
                    foreach (PropertyInfo interfaceProperty in interfaceType.GetProperties())
                    {
                        if (SameMethod(interfaceProperty.GetGetMethod(), map.InterfaceMethods[i])
                            && interfaceProperty.IsDefined(typeof(StringifyIgnore), true))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// MethodInfo objects reached through different reflected types do not compare equal.
        /// Identity is therefore taken from declaring type, module and metadata token.
        /// </summary>
        private static bool SameMethod(MethodInfo a, MethodInfo b)
        {
            return a != null && b != null
                && a.DeclaringType == b.DeclaringType
                && a.Module == b.Module
                && a.MetadataToken == b.MetadataToken;
        }
    }
}
