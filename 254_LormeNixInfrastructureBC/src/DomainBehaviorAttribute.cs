using System;

namespace LormeNix.Infrastructure.BC
{
    /// <summary>
    /// Names the business entity whose domain behaviour a business controller holds.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DomainBehaviorAttribute : Attribute
    {
        /// <summary>
        /// Full name of the business entity type.
        /// </summary>
        public string BusinessEntityName { get; set; }
    }
}
