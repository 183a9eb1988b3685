using System;

namespace LormeNix.Reporting.DesignerModel.Attributes
{
    /// <summary>
    /// Defines how a property is shown and merged when comparing reports.
    /// </summary>
    public class ComparableAttribute : Attribute, IExpandableAttribute
    {
        #region Member Variables

        private ExpansionMode _expansionMode;
        private bool _isMergeable;
 
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor that sets the expansion mode; the property is mergeable.
        /// </summary>
        /// <param name="expansionMode">The mode in which to render this property</param>
        public ComparableAttribute()
            : this(ExpansionMode.VisibleOnly)
        {
        }

        public ComparableAttribute(ExpansionMode expansionMode)
        {
            this._expansionMode = expansionMode;
            this._isMergeable = true;
        }

        /// <summary>
        /// Constructor that sets the values of the Attribute to the assigned parameters.
        /// </summary>
        /// <param name="expansionMode">The mode in which to render this property</param>
        /// <param name="isMergeable">Whether this property is mergeable when performing a rules merge</param>
        public ComparableAttribute(ExpansionMode expansionMode, bool isMergeable)
        {
            this._expansionMode = expansionMode;
            this._isMergeable = isMergeable;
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
                // ExpandedOnly and VisibleAndExpanded both make the property expandable.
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
                // VisibleOnly and VisibleAndExpanded both make the property visible; ExpandedOnly
                // alone is not visible.
                return (this._expansionMode == ExpansionMode.VisibleOnly || this._expansionMode == ExpansionMode.VisibleAndExpanded);
            }
        }

        /// <summary>
        /// Whether this property will merge when performing a rules merge
        /// </summary>
        public bool IsMergeable
        {
            get 
            { 
                return this._isMergeable; 
            }
        }

        #endregion
    }
}
