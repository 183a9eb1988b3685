using System;

namespace LormeNix.Reporting.DesignerModel.Attributes
{
    /// <summary>
    /// Applies to properties only; a property without it carries no priority.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PriorityAttribute : Attribute
    {
        /// <summary>
        /// The value is stored as given; negative, zero and duplicate priorities are all accepted
        /// here.
        /// </summary>
        private int _priority;
        /// <summary>
        /// Build an attribute that indicates its priority
        /// </summary>
        /// <param name="priority">Priority</param>
        public PriorityAttribute(int priority)
        {
            _priority = priority;
        }

        /// <summary>
        /// Priority this property shall encounter in the propertygrid
        /// </summary>
        public int Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }
    }
}
