using LormeNix.Materials.Common;
using System.ComponentModel;

namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// Part Code Item interface
    /// </summary>
    interface IPartCodeItem
    {
        /// <summary>
        /// Gets Part Code Value
        /// </summary>
        PartCodeValueHandle PartCodeValue { get; }

        /// <summary>
        /// Gets Part Code Tooltip
        /// </summary>
        string Tooltip { get; }

        /// <summary>
        /// Handler for Part Code Value changed
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">property changed event args</param>
        void OnPartCodeValueChanged(object sender, PropertyChangedEventArgs e);
    }
}
