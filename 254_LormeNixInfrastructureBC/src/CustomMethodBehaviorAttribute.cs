using System;

namespace LormeNix.Infrastructure.BC
{
    /// <summary>
    /// Marks the enumeration of a business controller's custom functions.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public sealed class CustomMethodBehaviorAttribute : Attribute
    {
    }
}
