using System;
using Daldaren.Shared;
using Daldaren.Shared.UI;
using Daldaren.ServiceInterfaces;

// The view's refresh of the level nodes of the switch tree when only the entities' visibility
// changed (the switches are stale but the tree needs no rebuild): written from the view's call.
namespace Daldaren.UI
{
    public abstract partial class DrawingView
    {
        /// <summary>
        /// Gives the tree's level nodes the visibility the view has for their levels, and the
        /// level category node the state the view keeps for it; nothing when the tree shows no
        /// levels.
        /// </summary>
        protected void UpdateLevelSwitchNodes()
        {
            if (MainFrm == null || MainFrm.SwitchTree == null)
                return;

            VisibilitySwitches.SwitchTree.EntityVisibilityNodeCollection entityNodes = MainFrm.SwitchTree.EntityVisibilityNodes;
            if (entityNodes == null || !entityNodes.ContainsCategory(SwitchCategory.Level))
                return;

            TriStateSwitchTreeNode levelCategoryNode = entityNodes[SwitchCategory.Level];
            foreach (TriStateSwitchTreeNode levelNode in levelCategoryNode.Nodes)
            {
                if (levelNode.Tag is Guid)
                {
                    levelNode.Status = GetEntityVisibility((Guid)levelNode.Tag)
                        ? MultiStateTreeNode.CheckStatus.Checked
                        : MultiStateTreeNode.CheckStatus.Unchecked;
                }
            }

            levelCategoryNode.Status = GetEntityNodeStatus(SwitchCategory.Level);
        }
    }
}
