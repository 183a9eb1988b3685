namespace LormeNix.Materials.View
{
    using System;
    using LormeNix.Materials.Common;

    /// <summary>
    /// Defines the SelectMMSTabItemEventArgs type.
    /// </summary>
    public class SelectMMSTabItemEventArgs : EventArgs
    {

        #region Fields


        // Backing fields
        private MMSTabItemEnum? _tabToSelect;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the Tab Item to select.
        /// </summary>
        public MMSTabItemEnum? TabItemToSelect
        {
            // Null means no tab is named.
            get
            {
                return _tabToSelect;
            }

            set
            {
                _tabToSelect = value;
            }
        }
        #endregion
    }
}
