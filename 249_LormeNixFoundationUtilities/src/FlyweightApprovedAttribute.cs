using System;

namespace LormeNix.Foundation.Utilities
{
    /// <summary>
    /// Provides a way of marking a <see cref="System.Type"/> and allowing code to perform validation on it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class FlyweightApprovedAttribute : Attribute
    {
    }
}
