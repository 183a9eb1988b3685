// Stand-in for ActiproSoftware.Grids.Wpf's tree list view cell, the cell of a property grid row in
// which the reporting controls' editors (part 022) stand, and its Controls namespace.
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Grids
{
    /// <summary>A cell of a tree list view row, holding its editor.</summary>
    public class TreeListViewItemCell : ContentControl
    {
    }
}

namespace ActiproSoftware.Windows.Controls.Grids.Controls
{
    /// <summary>The reporting controls' editors (part 022) import this namespace and call none of its types; this holder only makes the namespace exist.</summary>
    public static class NamespaceDoc
    {
    }
}
