using System;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    /// <summary>
    /// Indicates that the property is shown only while the given boolean property of the component is true.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class BrowsableIfAttribute : RequirementAttribute
    {
        /// <summary>
        /// The condition is read as a ReadOnlyIf condition is: a public bool property of the
        /// component, undetermined (null) until Component is set or where there is no such property.
        /// </summary>
        private readonly ReadOnlyIfAttribute _condition;

        public BrowsableIfAttribute(string conditionalProperty)
        {
            _condition = new ReadOnlyIfAttribute(conditionalProperty);
        }

        /// <summary>
        /// Gets whether the property is shown, or null when it cannot be determined.
        /// </summary>
        public bool? IsBrowsable => _condition.IsReadOnly;

        internal object Component
        {
            get { return _condition.Component; }
            set { _condition.Component = value; }
        }
    }
}
