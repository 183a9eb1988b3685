using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace LormeNix.Foundation.Core
{
    /// <summary>
    /// Description of an enum member (or other element) read from a string resource: the key is
    /// looked up in the ResourceManager of the given resources class when the description is read,
    /// so it follows the current UI culture. A missing key gives the key itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class ResourceDescriptionAttribute : DescriptionAttribute
    {
        public ResourceDescriptionAttribute(string resourceKey, Type resourceType) : base(resourceKey)
        {
            ResourceKey = resourceKey;
            ResourceType = resourceType;
        }

        public string ResourceKey { get; }

        public Type ResourceType { get; }

        public override string Description
        {
            get
            {
                ResourceManager manager = ResourceType?.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(null) as ResourceManager;
                return manager?.GetString(ResourceKey) ?? ResourceKey;
            }
        }
    }
}
