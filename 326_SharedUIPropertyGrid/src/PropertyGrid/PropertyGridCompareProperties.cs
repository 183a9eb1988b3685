using System.Windows.Forms;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.GridStyles;

namespace Shared.UI.PropertyGrid.PropertyGrid
{
    /// <summary>
    /// The grid of a compare style (PropertyGridComparePropertiesStyle; part 020's main frame makes
    /// it for such a step): the complex list's tree of the style's properties, with the group they
    /// are compared against as a second tree beside it, each node showing its properties in the grid.
    /// </summary>
    public class PropertyGridCompareProperties : LormeNix.UI.Grids.PropertyGridDynamicList
    {
        public override void InitializeForPropertyGridStyleBase(PropertyGridStyleBase gridStyle)
        {
            base.InitializeForPropertyGridStyleBase(gridStyle);
            PropertyGridComparePropertiesStyle compareStyle = gridStyle as PropertyGridComparePropertiesStyle;
            if (compareStyle != null && compareStyle.ComparisonProperties != null)
            {
                Tree.BeginUpdate();
                Tree.Nodes.Add(MakeNode(compareStyle.ComparisonProperties));
                Tree.ExpandAll();
                Tree.EndUpdate();
            }
        }

        private static TreeNode MakeNode(DisplayPropertiesBase props)
        {
            TreeNode node = new TreeNode(props.ToString());
            node.Tag = props;
            if (!(props is IMergedPropertiesDisplay))
            {
                foreach (IDisplayProperties child in props)
                {
                    DisplayPropertiesBase dp = child as DisplayPropertiesBase;
                    if (dp != null)
                    {
                        node.Nodes.Add(MakeNode(dp));
                    }
                }
            }
            return node;
        }
    }
}
