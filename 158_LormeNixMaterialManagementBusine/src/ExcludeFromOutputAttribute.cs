using System;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// Use the ExcludeFromOutputAttribute to tell the system that a specific property should be excluded from the output when output is generated based on object serialization.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ExcludeFromOutputAttribute : Attribute
    {
        /// <summary>
        /// Marks the property to be excluded from the output.
        /// </summary>
        public ExcludeFromOutputAttribute()
        {
        }
    }
}
