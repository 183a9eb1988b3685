using System;
using System.ComponentModel;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Holds a reference to a property descriptor and information needed to do sorts.
	/// </summary>
	public class PropertySortContainer : IComparable
	{
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the PropertySortContainer class.
        /// </summary>
        protected PropertySortContainer()
            :this(null, 0, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PropertySortContainer class.
        /// </summary>
        /// <param name="descriptor">The PropertyDescriptor</param>
        public PropertySortContainer(PropertyDescriptor descriptor)
            : this(descriptor, 0, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PropertySortContainer class.
        /// </summary>
        /// <param name="descriptor">The PropertyDescriptor</param>
        /// <param name="major">The major sort order</param>
        /// <param name="minor">The minor sort order</param>
        public PropertySortContainer(PropertyDescriptor descriptor, int major, int minor)
        {
            this.descriptor = descriptor;
            this.major = major;
            this.minor = minor;
            if (this.descriptor != null && this.descriptor.DisplayName != null && this.descriptor.DisplayName.Length > 0)
            {
                // The name is copied into a new string; a missing or empty name leaves the default
                // "".
                displayName = new String(this.descriptor.DisplayName.ToCharArray());
            }
        }

        #endregion

        #region Sortable members

        /// <summary>
        /// Implements the IComparable interface
        /// </summary>
        /// <param name="obj">The object to compare against</param>
        /// <returns>&lt; 0 if this container is less than, == 0 if equal, &gt; 0 if greater than</returns>
        public int CompareTo(object obj)
        {
            // CompareTo orders by major, then minor, then display name; a null or foreign argument
            // throws ArgumentException.
            int result = 1;
            PropertySortContainer container = obj as PropertySortContainer;
            //obj is not null
            if (container != null)
            {
                //compare the major
                result = this.major.CompareTo(container.major);
                if (result == 0)
                {
                    //compare the minor
                    result = this.minor.CompareTo(container.minor);
                }
                if (result == 0)
                {
                    //compare the name
                    result = this.displayName.CompareTo(container.displayName);
                }
            }
            else
            {
                //this is not a valid obj to compare against
                throw new ArgumentException();
            }
            return result;
        }

        #endregion

        #region Properties
        /// <summary>
        /// The major sort alternative
        /// </summary>
		protected int major;

        /// <summary>
        /// The minor sort alternative
        /// </summary>
		protected int minor;

        /// <summary>
        /// The property descriptor for this instance
        /// </summary>
		protected PropertyDescriptor descriptor;

        /// <summary>
        /// Gets the property descriptor
        /// </summary>
        public PropertyDescriptor Descriptor
        {
            get { return descriptor; }
        }

        /// <summary>
        /// The name of the property descriptor for this instance
        /// </summary>
		protected string displayName = "";
        #endregion
    }
}
