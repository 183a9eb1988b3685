using System.Collections.Generic;
using System.Windows.Forms;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.GridStyles;
using LormeNix.UI.Grids;

namespace Shared.UI.PropertyGrid.PropertyGrid
{
    /// <summary>
    /// The property grid pane of a PropertyGridComparePropertiesStyle (part 020's property grid
    /// form): the tree of the style's properties as PropertyGridDynamicList shows it, and for the
    /// node chosen the grid shows its properties together with those at the same place in the
    /// style's comparison properties, so that a value the two do not share shows blank. Where the
    /// comparison has no properties of the same kind there, the node's own are shown alone.
    /// </summary>
    public class PropertyGridCompareProperties : PropertyGridDynamicList
    {
        private PropertyGridComparePropertiesStyle _compareStyle;

        public override void InitializeForPropertyGridStyleBase(PropertyGridStyleBase gridStyle)
        {
            _compareStyle = gridStyle as PropertyGridComparePropertiesStyle;
            base.InitializeForPropertyGridStyleBase(gridStyle);
        }

        public override void SetSelectedGridObject(object selected)
        {
            DisplayPropertiesBase counterpart = FindCounterpart();
            if (selected != null && counterpart != null && counterpart.GetType() == selected.GetType())
            {
                this.grid.SelectedObjects = new object[] { selected, counterpart };
            }
            else
            {
                base.SetSelectedGridObject(selected);
            }
        }

        // The comparison's properties at the chosen node's place: the same child indexes down from
        // the root (the tree's top nodes are the root's children when the style hides the root).
        private DisplayPropertiesBase FindCounterpart()
        {
            DisplayPropertiesBase comparison = _compareStyle != null ? _compareStyle.ComparisonProperties : null;
            TreeNode node = this.Tree.SelectedNode;
            if (comparison == null || node == null)
                return null;

            Stack<int> path = new Stack<int>();
            for (TreeNode current = node; current != null; current = current.Parent)
            {
                path.Push(current.Index);
            }

            DisplayPropertiesBase found;
            int topIndex = path.Pop();
            if (_compareStyle.DynamicStyle_HideRootNode)
            {
                found = ChildAt(comparison, topIndex);
            }
            else
            {
                found = topIndex == 0 ? comparison : null;
            }

            while (found != null && path.Count > 0)
            {
                found = ChildAt(found, path.Pop());
            }
            return found;
        }

        private static DisplayPropertiesBase ChildAt(DisplayPropertiesBase parent, int index)
        {
            if (parent is IMergedPropertiesDisplay)
                return null;
            int position = 0;
            foreach (IDisplayProperties child in parent)
            {
                DisplayPropertiesBase dp = child as DisplayPropertiesBase;
                if (dp == null)
                    continue;
                if (position == index)
                    return dp;
                position++;
            }
            return null;
        }
    }
}
