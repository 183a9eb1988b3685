using System;

namespace Daldaren.Serialization
{
    /// <summary>
    /// Simply marks a type as immutable.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class GuaranteedImmutableAttribute : Attribute
    {
    }
}
