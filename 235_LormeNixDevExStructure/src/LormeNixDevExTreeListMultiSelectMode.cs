using LormeNix.DevEx.Structure.EventArgs;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Lists values that identify the operational modes for tree list multiple selected treelist nodes.
    /// </summary>
    public enum LormeNixDevExTreeListMultiSelectMode
    {
        /// <summary>
        /// There are only two members, so the grid's CheckBoxRowSelect (2) has no match here if
        /// cast by number.
        /// </summary>
        RowSelect,
        CellSelect
    }
}
