using System;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Attribute to mark an enum as part of our option comparison (when allowing user to select a duplicate option)
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class OptionPropertyComparisonAttribute : Attribute
    {
        /// <summary>
        /// The attribute applies only to fields, such as enum members, and the flag decides whether
        /// that option is counted in the comparison.
        /// </summary>
        private bool _useForOptionPropertyComparison;

        /// <summary>
        /// Constructor
        /// </summary>
        public OptionPropertyComparisonAttribute(bool useForOptionPropertyComparison)
        {
            _useForOptionPropertyComparison = useForOptionPropertyComparison;
        }

        /// <summary>
        /// Is this OptionProperty to be used in our option comparison equals method?
        /// </summary>
        public bool UseForOptionPropertyComparison
        {
            get { return _useForOptionPropertyComparison; }
            set { _useForOptionPropertyComparison = value; }
        }
    } // end OptionPropertyComparison class
}
