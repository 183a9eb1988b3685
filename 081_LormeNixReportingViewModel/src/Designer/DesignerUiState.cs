/*
 * Captures the current designer selection as document path strings and later resolves those paths
 * against the report to select the matching items again. Create is the only way to build a state,
 * and it returns null when the view model or report is missing or while the undo/redo system has a
 * recording state. RestoreState either assigns base items directly or selects visual items through
 * the selection manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Stores portable info about the designer to restore it after undo/redo
    /// </summary>
    internal class DesignerUiState : IUiState
    {
        #region Fields

        /// <summary>
        /// Stays null when nothing was selected; RestoreState then does nothing and ToString
        /// reports no selection.
        /// </summary>
        private IList<string> _selectedItems;  // Document paths of selected items

        #endregion

        #region Properties

        public IEnumerable<string> SelectedItems => _selectedItems;

        #endregion

        #region Construction

        /// <summary>
        /// Constructor - caller should perform any necessary flushing of delayed-change objects
        /// </summary>
        /// <param name="mainViewModel"></param>
        private DesignerUiState(DesignerMainViewModel mainViewModel)
        {
            // List of items selected
            if (mainViewModel.SelectedDesignItems != null && mainViewModel.SelectedDesignItems.Count > 0)
            {
                var list = new List<string>(mainViewModel.SelectedDesignItems.Count);
                foreach (var item in mainViewModel.SelectedDesignItems)
                {
                    // Items whose path is null or whitespace are skipped, so fewer paths than
                    // selected items may be stored; the result is kept as a fixed array.
                    var path = DocumentPathHelper.GetNodePath(item);
                    if (!String.IsNullOrWhiteSpace(path))
                    {
                        list.Add(path);
                    }
                }
                _selectedItems = list.ToArray();
            }
        }

        public static IUiState Create(DesignerMainViewModel viewModel)
        {
            if (viewModel != null)
            {
                var designReport = viewModel.DesignReport;
                if (designReport != null)
                {
                    if (!designReport.UndoRedo.HasRecordingState)
                    {
                        return new DesignerUiState(viewModel);
                    }
                }
            }
            return null;
        }

        #endregion

        #region Restore State 

        public static void RestoreState(IUiState state, DesignerMainViewModel viewModel)
        {
            var designReport = viewModel?.DesignReport;
            if (viewModel != null && state != null && state.SelectedItems != null && designReport != null)
            {
                var foundVisualItems = new List<VisualDesignItem>();
                var foundBaseItems = new List<BaseDesignItem>();
                // Paths that no longer resolve to a node are dropped.
                foreach (var str in state.SelectedItems)
                {
                    IDocumentPathNode foundNode;
                    if (DocumentPathHelper.TryGetNode(designReport, str, out foundNode))
                    {
                        // Need to clear the mixed selection if including document/layout items
                        BaseDesignItem baseDesignItem = foundNode as BaseDesignItem;
                        VisualDesignItem visualDesignItem = foundNode as VisualDesignItem;
                        if (visualDesignItem != null)
                        {
                            foundVisualItems.Add(visualDesignItem);
                        }
                        if (baseDesignItem != null)
                        {
                            foundBaseItems.Add(baseDesignItem);
                        }
                    }
                }

                // When more found nodes are BaseDesignItem than VisualDesignItem, the selection is
                // cleared and the base items are assigned directly; otherwise only the visual
                // items are passed to SelectItems, which also happens with an empty list when
                // nothing resolved.
                if (foundBaseItems.Count > foundVisualItems.Count)
                {
                    viewModel.SelectionManager.ClearSelection();
                    viewModel.SelectedDesignItems = foundBaseItems;
                }
                else
                {
                    viewModel.SelectionManager.SelectItems(foundVisualItems);
                }
            }
        }

        #endregion

        public override string ToString()
        {
            if (_selectedItems == null)
            {
                return "No items selected";
            }
            return $"{_selectedItems.Count} items selected";
        }
    }
}
