using System;
using System.ComponentModel;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.DisplayProperties
{
    #region LocCategoryAttribute

    /// <summary>
    /// A version of the CategoryAttribute that localizes the category string
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class LocCategoryAttribute : CategorySortHintAttribute  //localized category is a CategoryAttribue that defaults the sort attribute
    {
        #region Constructors
        /// <summary>
        /// A version of the CategoryAttribute that localizes the category string
        /// </summary>
        public LocCategoryAttribute(object stringID)
            : base(stringID, (UInt16.MaxValue))
        {
        }
        #endregion
    }

    #endregion

    /// <summary>
    /// Dynamically specifies the Category
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DynamicCategoryAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DynamicCategoryAttribute class, by
        /// providing the name of the property that provides the dynamic "Category"
        /// information.
        /// </summary>
        /// <param name="dependencyName">The name of the property that provides the dynamic "Category" information.</param>
        public DynamicCategoryAttribute(string dependencyName)
        {
            // Names the property that supplies the category text.
            this.dependencyName = dependencyName;
        }
        #endregion

        #region Properties

        private string dependencyName;

        /// <summary>
        /// Gets the name of the property that provides the dynamic Category information
        /// </summary>
        public string DependencyName
        {
            get { return dependencyName; }
        }
        #endregion

        /// <summary>
        /// Determines whether two DynamicCategoryAttribute instances are equal.
        /// </summary>
        /// <param name="obj">The System.Object to test the value equality of.</param>
        /// <returns>True if the value of the specified instance is equal to the current System.Object.</returns>
        public override bool Equals(object obj)
        {
            //equal references
            if (this == obj )
            {
                return true;
            }

            //check if the obj is of the same type we are. (and not null since this is the last condition)
            DynamicCategoryAttribute attr = obj as DynamicCategoryAttribute;

            //do the values match
            return (attr != null) && (attr.dependencyName.Equals(dependencyName));
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            // A null dependency name throws here.
            return 41813 + dependencyName.GetHashCode() * 7187;
        }
    }
}
