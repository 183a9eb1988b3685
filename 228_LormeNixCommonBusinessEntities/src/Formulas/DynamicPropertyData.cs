using System.Collections.Generic;

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// The base DynamicPropertyData class.
    /// </summary>
    public class DynamicPropertyData
    {
        #region Private Fields

        /// <summary>
        /// Never null after construction; the constructor rejects a null descriptor.
        /// </summary>
        private DynamicPropertyDescriptor _propertyDescriptor;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of this class class.
        /// </summary>
        /// <param name="propertyDescriptor">The dynamic property descriptor that corresponds to this property data.</param>
        public DynamicPropertyData(DynamicPropertyDescriptor propertyDescriptor)
        {
            if (propertyDescriptor == null)
                throw new System.ArgumentNullException("propertyDescriptor");
            _propertyDescriptor = propertyDescriptor;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the dynamic property descriptor that corresponds to this property data.
        /// </summary>
        public DynamicPropertyDescriptor PropertyDescriptor
        {
            get { return _propertyDescriptor; }
        }

        /// <summary>
        /// Gets an enumerator of the display names for this property data.  One or more display
        /// names can be provided by inherited classes to support showing "first class" property
        /// names in the formula editor, in addition to the "fully qualified formula name" that is
        /// supplied by the PropertyDescriptor class.
        /// <para/>
        /// Each "display name" instance provides a name that will be shown in the formula editor.
        /// The name may be an arbitrary custom name, or the fully qualified name from the
        /// DynamicPropertyDescriptor. Blank names will be ignored when adding items to the formula editor.
        /// </summary>
        public virtual IEnumerable<DynamicPropertyDisplayName> DisplayNames
        {
            // Derived classes may yield several names or none; the manager stores whatever
            // sequence is returned, keyed by the descriptor id.
            get
            {
                // By default, just return the fully qualified name.
                yield return new DynamicPropertyDisplayName(PropertyDescriptor.Name);
            }
        }

        #endregion
    }
}
