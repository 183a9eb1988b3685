using System;

namespace LormeNix.Reporting.DesignerModel.Attributes
{
    /// <summary>
    /// Provides the ability to set the priority of a group of properties so they appear next to each other.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal class CategoryPriorityAttribute : Attribute
    {
        #region Members

        private int _priority;

        /// <summary>
        /// Constructor for <see cref="CategoryPriorityAttribute"/>
        /// </summary>
        /// <param name="priority">The priority of the group of properties.</param>
        public CategoryPriorityAttribute(int priority) 
        { 
            this._priority = priority; 
        }

        /// <summary>
        /// Sets the priority of a group of properties.
        /// </summary>
        public int Priority
        {
            get { return this._priority; }
            set { this._priority = value; }
        }

        #endregion
    }
}
