using System;

namespace LormeNix.Infrastructure.Common
{
    /// <summary>
    /// Marks a parameter, field or return value that is never null (the manager controllers of
    /// part 263 annotate their entity cache overrides with it). It carries no behaviour.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.ReturnValue | AttributeTargets.Method)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
