using System;

namespace Welnevan.Model.Static
{
    /// <summary>
    /// Names the enum whose names a string field of static data holds (Target.type: TARGETS,
    /// Reward.type: RewardType, Request.alias: REQUEST_TYPE), so a factory of mock data can fill it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class MockFactoryType : Attribute
    {
        /// <summary>
        /// Stores the type as given, with no check here that it is an enum. At most one per member.
        /// </summary>
        public MockFactoryType(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }
    }
}
