using System;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Specifies if a class or property is an advanced one
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class AdvancedPropertyAttribute : Attribute
    {
        /// <summary>
        /// This is false unless set, so a bare attribute marks nothing as advanced.
        /// </summary>
        private bool isAdvancedAttribute;

        /// <summary>
        /// Is this an advanced property
        /// </summary>
        public bool IsAdvancedAttribute
        {
            get { return isAdvancedAttribute; }
            set { isAdvancedAttribute = value; }
        }

        /// <summary>
        /// Create an attribute that is not advanced
        /// </summary>
        public AdvancedPropertyAttribute()
        {
        }

        /// <summary>
        /// Create an attribute that specifies whether the property is advanced
        /// </summary>
        public AdvancedPropertyAttribute(bool isAdvanced)
        {
            // Passing true marks the class or property as advanced.
            isAdvancedAttribute = isAdvanced;
        }
    }
}
