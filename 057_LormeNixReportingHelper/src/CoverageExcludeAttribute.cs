using System;

namespace LormeNix.Reporting.Helper
{
    /// <summary>
    /// Attribute to mark methods that should be excluded from coverage results.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CoverageExcludeAttribute : Attribute
    {
    }
}
