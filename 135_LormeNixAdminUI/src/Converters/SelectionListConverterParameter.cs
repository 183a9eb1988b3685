using System;

namespace LormeNix.Admin.UI.Converters
{
    /// <summary>
    /// Enum indicating the parameter values that are passed down to the converters.
    /// </summary>
    public enum SelectionListConverterParameter
    {
        /// <summary>
        /// Values are passed as the converter parameter to pick which list a converter works on.
        /// </summary>
        SelectionList,
        NonSelectionList
    }
}
