using System;
using System.Reflection;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    /// <summary>
    /// Indicates that the property is read-only whenever the given boolean property of the component is true.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ReadOnlyIfAttribute : RequirementAttribute
    {
        /// <summary>
        /// Name of the boolean property that decides the read-only state.
        /// </summary>
        private readonly string _readonlyConditionProperty;

        private object _component;

        /// <summary>
        /// The named property must be a public bool property of the component.
        /// </summary>
        public ReadOnlyIfAttribute(string conditionalProperty)
        {
            _readonlyConditionProperty = conditionalProperty;
        }

        /// <summary>
        /// Gets the read-only state, or null when it cannot be determined.
        /// </summary>
        public bool? IsReadOnly
        {
            get
            {
                // Undetermined (null) until Component is set by OnUpdate, or when there is no such
                // bool property.
                if (_component != null)
                {
                    PropertyInfo conditionProperty = _component.GetType().GetProperty(_readonlyConditionProperty, typeof(bool));
                    if (conditionProperty != null)
                    {
                        return (bool)conditionProperty.GetValue(_component, null);
                    }
                }
                return null;
            }
        }

        internal object Component
        {
            get { return _component; }
            set { _component = value; }
        }
    }
}
