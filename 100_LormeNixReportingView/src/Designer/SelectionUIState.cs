/*
 * Records the current design selection as a list of document node paths for use as a UI state.
 * Create returns null for a null or empty list, or while the first item's report undo/redo has a
 * recording state; otherwise the constructor resolves each item's path and keeps only the
 * non-blank ones.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Helpers;

#endregion
namespace LormeNix.Reporting.View.Designer
{
    internal class SelectionUiState : IUiState
    {
        private IList<string> _selectedItems;

        public IEnumerable<string> SelectedItems
        {
            get
            {
                return _selectedItems;
            }
        }

        public static IUiState Create(IList<VisualDesignItem> designItems)
        {
            // Only the first item's report is checked for a recording state.
            if ((designItems == null) || (designItems.Count <= 0) ||
                    designItems[0].GetDesignReport().UndoRedo.HasRecordingState)
            {
                return null;
            }
            return new SelectionUiState(designItems);
        }

        private SelectionUiState(IList<VisualDesignItem> designItems)
        {
            List<string> items = new List<string>(designItems.Count);

            foreach (VisualDesignItem visualDesignItem in designItems)
            {
                string path = DocumentPathHelper.GetNodePath(visualDesignItem);
                // Items whose path is null, empty or whitespace are dropped. So the stored count
                // can be lower than designItems.Count.
                if (!string.IsNullOrWhiteSpace(path))
                {
                    items.Add(path);
                }
            }

            _selectedItems = items.ToArray();
        }

        public override string ToString()
        {
            // If three items are passed in but all their paths are blank, the result is "No items
            // selected" rather than "0 items selected".
            if ((_selectedItems == null) || (_selectedItems.Count < 1))
            {
                return "No items selected";
            }

            return string.Format("{0} items selected", _selectedItems.Count);
        }
    }
}
