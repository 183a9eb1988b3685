using System;

namespace LormeNix.Reporting.DesignerModel.Attributes
{
    /// <summary>
    /// Defines whether a property is read only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DesignReadOnlyAttribute : Attribute
    {
        #region Member Variables

        bool _isReadOnly;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor that sets the values of the Attribute to the assigned parameters.
        /// </summary>
        /// <param name="isReadOnly">Whether the property is read only</param>
        public DesignReadOnlyAttribute(Boolean isReadOnly)
        {
            this._isReadOnly = isReadOnly;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the IsReadOnly field.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return this._isReadOnly;
            }
            set
            {
                this._isReadOnly = value;
            }
        }

        #endregion
    }
}
