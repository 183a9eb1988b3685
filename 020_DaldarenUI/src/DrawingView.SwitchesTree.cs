using System;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

// The view's part of the visibility switch tree (ISwitchesListener): brings the main frame's tree
// in line with the view's switches and entities (written from the view's calls and the helpers it
// had for this, AddRemoveMaskedVisibilityNodes and AddRemoveEntityVisibilityNodes, which nothing
// else calls).
namespace Daldaren.UI
{
    public abstract partial class DrawingView : Daldaren.Interfaces.ISwitchesListener
    {
        /// <summary>
        /// Adds and removes the tree's switch nodes and entity nodes to match the view's switch
        /// data and the entities of its drawing; forceRepopulate rebuilds the tree's root list.
        /// A view without switch data yet takes its job's switches and scheme names for its view
        /// type, and its visibility checker their mask (all switches, less those off), as a layout
        /// sheet's detail does. The tree and the scheme drop-down are the active view's (the tree keeps
        /// its nodes by the active view's type, the drop-down is filled as a save as scheme fills it),
        /// so only the active view brings them in line.
        /// </summary>
        internal virtual void UpdateSwitchesTree(bool forceRepopulate)
        {
            if (switchData == null && ViewRouter != null)
            {
                switchData = GenerateJobSwitchTreeData(ViewType);
                switchData.SchemeList.AddRange(ViewRouter.GetVisibilitySwitchSchemeNames(ViewType));
                switchData.OverallMask = GenerateVisibilityMask(switchData.ToRuntimeDrawingData(ViewType));
                UpdateVisibilityMask(switchData.OverallMask);
            }
            if (MainFrm == null || MainFrm.SwitchTree == null || VisibilitySwitchData == null || ViewRouter == null || MainFrm.ActiveView != this)
                return;

            MainFrm.VisibilitySwitches.InitializeVisibilitySwitchDropdown(VisibilitySwitchData.SchemeList, VisibilitySwitchData.SelectedIndex);
            VisibilitySwitches.SwitchTree tree = MainFrm.SwitchTree;
            tree.BeginUpdate();
            try
            {
                AddRemoveMaskedVisibilityNodes(VisibilitySwitchData.MaskedNodes, tree.TopLevelMaskNodes, ViewType);
                if (drawingbuffer != null && tree.EntityVisibilityNodes != null)
                    AddRemoveEntityVisibilityNodes(drawingbuffer.Primitives, tree.EntityVisibilityNodes, GetEntityVisibility, ViewType);
                if (forceRepopulate || UpdateSwitchTreeImmediately)
                    tree.PopulateNodes();
            }
            finally
            {
                tree.EndUpdate();
            }
            areSwitchesStale = false;
        }

        /// <summary>
        /// True unless the user hid the entity in this view.
        /// </summary>
        private bool GetEntityVisibility(Guid id)
        {
            return ViewVisibilityChecker == null || ViewVisibilityChecker.EntityVisibilitySwitches == null
                || ViewVisibilityChecker.EntityVisibilitySwitches.IsVisible(id);
        }
    }
}
