using System;

namespace LormeNix.Reporting.DesignerModel.Attributes
{
    /// <summary>
    /// Provides the ability to specify a Display name without relying on DisplayNames that affect the UI.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DisplayNameKeyAttribute : Attribute
    {
        #region Member Variables

        private string _nameKey;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor that sets the values of the Attribute to the assigned parameters.
        /// </summary>
        /// <param name="nameKey">The resource key to be used for the display name.</param>
        public DisplayNameKeyAttribute(string nameKey)
        {
            this._nameKey = nameKey;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the resource key to be used for the display name.
        /// </summary>
        public string NameKey
        {
            get
            {
                return this._nameKey;
            }
            set
            {
                this._nameKey = value;
            }
        }

        #endregion
    }
}
