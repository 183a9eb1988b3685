using System;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    /// <summary>
    /// Indicates the preferred sort order for this property within the component (does not take category into consideration).
    /// Specifically, it indicates the requirement for how properties are sorted within the Category parameter (hence the name)
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SortOrderAttribute : RequirementAttribute
    {
        #region Fields
        /// <summary>
        /// Sort order for this attribute
        /// </summary>
        private int _sortOrder;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SortOrderAttribute class.
        /// </summary>
        /// <param name="sortOrder">Sort order for this attribute</param>
        public SortOrderAttribute(int sortOrder)
        {
            _sortOrder = sortOrder;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the Sort order for this attribute.
        /// </summary>
        public int SortOrder
        {
            get { return _sortOrder; }
        }

        /// <summary>
        /// Default sortOrder is Int32.Max
        /// </summary>
        public static int Default
        {
            // The largest int, so properties without the attribute sort after all ordered ones,
            // then by name.
            get { return int.MaxValue; }
        }

        #endregion
    }
}
