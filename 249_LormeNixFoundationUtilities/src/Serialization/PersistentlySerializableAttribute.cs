using System;

namespace LormeNix.Foundation.Utilities.Serialization
{
    /// <summary>
    /// Indicates that a .NET type (specifically <see cref="System.Type" />, but not instances of a <see cref="System.Type"/>) is to be included for binary
    /// or xml serialization.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Delegate,
        AllowMultiple = false, Inherited = false)]
    public sealed class PersistentlySerializableAttribute : System.Attribute
    {
        /// <summary>
        /// The namespace under which the type is written, where its owner names one.
        /// </summary>
        public string Namespace { get; set; }
    }
}
