using System;

namespace LormeNix.Infrastructure.Resources
{
    /// <summary>
    /// Names the resource (a business entity's full name) that a class stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ResourceAttribute : Attribute
    {
        public ResourceAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The resource's name.
        /// </summary>
        public string Name { get; }
    }
}
