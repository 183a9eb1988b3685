using System;

namespace LormeNix.Reporting.DesignerModel.Attributes
{
    /// <summary>
    /// Overrides the order of categories for a <see cref="BaseDesignItem"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CategoryPriorityOverrideAttribute : Attribute
    {
        #region Member Variables
        
        private string _category;
        private int _priority;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor that sets the values of the Attribute to the assigned parameters.
        /// </summary>
        /// <param name="category">The category to override</param>
        /// <param name="priority">The value to override ordering the category with</param>
        public CategoryPriorityOverrideAttribute(string category, int priority)
        {
            this._category = category;
            this._priority = priority;
        }
        #endregion

        #region Properties

        /// <summary>
        /// The categories to override.
        /// </summary>
        public string Category
        {
            get
            {
                return this._category;
            }
            set
            {
                this._category = value;
            }
        }

        /// <summary>
        /// The priority to override the categories ordering with.
        /// </summary>
        public int Priority
        {
            get
            {
                return this._priority;
            }
            set
            {
                this._priority = value;
            }
        }

        #endregion
    }
}
