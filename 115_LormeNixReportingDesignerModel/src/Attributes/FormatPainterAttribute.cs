using System;

namespace LormeNix.Reporting.DesignerModel.Attributes
{
    /// <summary>
    /// Defines the properties of a class for use in a custom collection editor.
    /// </summary>
    public class FormatPainterAttribute : Attribute, IExpandableAttribute
    {
        #region Member Variables

        private ExpansionMode _expansionMode;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor that sets the values of the Attribute to the assigned parameters.
        /// </summary>
        /// <param name="expansionMode">The mode in which to render this property</param>
        public FormatPainterAttribute(ExpansionMode expansionMode)
        {
            this._expansionMode = expansionMode;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The mode in which to render this property
        /// </summary>
        public ExpansionMode Mode
        {
            get
            {
                return this._expansionMode;
            }
            set
            {
                this._expansionMode = value;
            }
        }

        /// <summary>
        /// Determines the expandable property based on the mode.
        /// </summary>
        public bool IsExpandable
        {
            get
            {
                // Uses the same mode mapping as ComparableAttribute.
                return (this._expansionMode == ExpansionMode.ExpandedOnly || this._expansionMode == ExpansionMode.VisibleAndExpanded);
            }
        }

        /// <summary>
        /// Determines the visible property based on the mode.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return (this._expansionMode == ExpansionMode.VisibleOnly || this._expansionMode == ExpansionMode.VisibleAndExpanded);
            }
        }
        #endregion
    }
}
