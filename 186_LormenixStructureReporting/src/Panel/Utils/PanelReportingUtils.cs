/*
 * Defines three enums: a wall type choice that includes All, a panel sort order, and subcomponent
 * sorting with two unsorted modes split by grouping.
 */
using DesignInterface;
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
    public enum WallType
    {
        All,
        Panelized,
        FieldFramed
    }
    public enum PanelSortOrder
    {
        Bundle,
        ReverseBundle,
        AlphaNumeric,
    }
    public enum SubcomponentSorting
    {
        Standard,
        Reversed,
        NotSorted_Grouped,
        NotSorted_Ungrouped
    }
}
