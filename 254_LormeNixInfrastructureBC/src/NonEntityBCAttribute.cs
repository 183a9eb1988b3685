using System; using LormeNix.Foundation.Core;

namespace LormeNix.Infrastructure.BC
{
    /// <summary>
    /// This attribute is needed for all nonEntity BC class.
    /// </summary>
    /// <remarks>
    /// This class needed for class name reflection.
    /// This class is derived from System.Attribute
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NonEntityBCAttribute : Attribute
    {
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public NonEntityBCAttribute()
            : base()
        { }
    }
}
