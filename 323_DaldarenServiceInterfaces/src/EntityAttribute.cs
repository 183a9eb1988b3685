using System;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Marks an entity manager with the kind it manages: the kind's name, its entity class, its
    /// order among the kinds and its version (part 210's ConcreteManager).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class EntityAttribute : Attribute
    {
        public EntityAttribute(string name, Type entityType, int order, int version)
        {
            Name = name;
            EntityType = entityType;
            Order = order;
            Version = version;
        }

        public string Name { get; }
        public Type EntityType { get; }
        public int Order { get; }
        public int Version { get; }
    }
}
