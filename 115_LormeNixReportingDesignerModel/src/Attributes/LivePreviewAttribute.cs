using System;

namespace LormeNix.Reporting.DesignerModel.Attributes
{
    /// <summary>
    /// Defines the properties of a class for use in a custom collection editor.
    /// </summary>
    public class LivePreviewAttribute : Attribute
    {
        #region Member Variables

        private LivePreviewPropertyMode _propertyMode;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor that sets the values of the Attribute to the assigned parameters.
        /// </summary>
        /// <param name="propertyMode">The mode in which to render this property</param>
        public LivePreviewAttribute(LivePreviewPropertyMode propertyMode)
        {
            this._propertyMode = propertyMode;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The mode in which to render this property
        /// </summary>
        public LivePreviewPropertyMode PropertyMode
        {
            get
            {
                return this._propertyMode;
            }
            set
            {
                this._propertyMode = value;
            }
        }

        /// <summary>
        /// Returns whether this property is supported in live preview.
        /// </summary>
        public bool IsSupported
        {
            get
            {
                // Every mode except NotSupported counts as supported, including Refresh and
                // DataRebuild.
                return (this._propertyMode != LivePreviewPropertyMode.NotSupported);
            }
        }

        /// <summary>
        /// Returns whether this property needs a refresh.
        /// </summary>
        public bool NeedsRefresh
        {
            get
            {
                // Refresh and DataRebuild are separate modes, so at most one of these two flags is
                // true.
                return (this._propertyMode == LivePreviewPropertyMode.Refresh);
            }
        }

        /// <summary>
        /// Returns whether this property needs a data rebuild.
        /// </summary>
        public bool NeedsDataRebuild
        {
            get
            {
                return (this._propertyMode == LivePreviewPropertyMode.DataRebuild);
            }
        }

        #endregion
    }
}
