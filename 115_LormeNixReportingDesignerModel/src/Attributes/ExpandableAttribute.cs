using System;

namespace LormeNix.Reporting.DesignerModel.Attributes
{
    /// <summary>
    /// Marks a property's visibility and expansion in the property grid; both flags derive from one
    /// ExpansionMode, so changing Mode changes both.
    /// </summary>
    public class ExpandableAttribute : Attribute, IExpandableAttribute
    {
        private ExpansionMode _expandMode;
        /// <summary>
        /// Build attribute with an expansion mode indicator
        /// </summary>
        /// <param name="expandMode">Expansion mode indicator</param>
        public ExpandableAttribute(ExpansionMode expandMode)
        {
            _expandMode = expandMode;
        }

        /// <summary>
        /// Current expansion mode
        /// </summary>
        public ExpansionMode Mode
        {
            get { return _expandMode; }
            set { _expandMode = value; }
        }

        /// <summary>
        /// Can this property be expanded
        /// </summary>
        public bool IsExpandable
        {
            get
            {
                // ExpandedOnly counts as expandable but not visible, so IsExpandable true never
                // implies IsVisible; NotVisible makes both false.
                return _expandMode == ExpansionMode.ExpandedOnly || _expandMode == ExpansionMode.VisibleAndExpanded;
            }
        }

        /// <summary>
        /// Is the property visible
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _expandMode == ExpansionMode.VisibleOnly || _expandMode == ExpansionMode.VisibleAndExpanded;
            }
        }
    }
}
