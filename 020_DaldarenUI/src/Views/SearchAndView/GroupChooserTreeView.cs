/*
 * Shows model data groups as a checkbox tree under one root node: a preset category node that is
 * always present, plus custom, component, member and other category nodes that appear only when
 * they have groups. PopulateTree builds the tree from a key-to-visibility map and records each
 * group's position within its category in _groupIndexes. GetNode later combines that index with
 * the category node's Name to find a group's node again. Checking or unchecking a node pushes that
 * state to its descendants and recomputes its ancestors, and CleanUpParents runs the same parent
 * logic bottom-up after a rebuild. Callers read the results through GetGroupVisibility or
 * GetCheckedGroups.
 */
using Daldaren.Shared.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;

namespace Daldaren.UI.Views.SearchAndView
{
    public class GroupChooserTreeView : MultiStateTreeView
    {
        /// <summary>
        /// Maps each group key to its index among the children of its category node. It is rebuilt
        /// on every PopulateTree call and matches only the tree that call built. Concrete groups
        /// never get an entry.
        /// </summary>
        private Dictionary<ModelDataGroupKey, int> _groupIndexes = new Dictionary<ModelDataGroupKey, int>();

        public GroupChooserTreeView()
        {
            AfterCheck += GroupTreeView_AfterCheck;
        }

        /// <summary>
        /// Gives every group the same initial check state. Dictionary.Add throws if two groups
        /// yield keys that compare equal.
        /// </summary>
        public void PopulateTree(IEnumerable<ModelDataGroup> groups, bool checkState)
        {
            Dictionary<ModelDataGroupKey, bool> tempGroupMap = new Dictionary<ModelDataGroupKey, bool>();
            foreach(ModelDataGroup group in groups)
            {
                tempGroupMap.Add(new ModelDataGroupKey(group), checkState);
            }
            PopulateTree(tempGroupMap);
        }

        public void PopulateTree(Dictionary<ModelDataGroupKey, bool> groupVisibilityMap)
        {
            List<MultiStateTreeNode> predefinedChildNodes = new List<MultiStateTreeNode>();
            List<MultiStateTreeNode> customChildNodes = new List<MultiStateTreeNode>();
            List<MultiStateTreeNode> componentChildNodes = new List<MultiStateTreeNode>();
            List<MultiStateTreeNode> memberChildNodes = new List<MultiStateTreeNode>();
            List<MultiStateTreeNode> otherChildNodes = new List<MultiStateTreeNode>();
            _groupIndexes.Clear();

            // Keys are processed in GroupName order, so the index stored for a key is also its
            // position under its category node. For example, member keys "A" and "C" get 0 and 1,
            // and the member node's Nodes[1] is "C".
            foreach (ModelDataGroupKey key in groupVisibilityMap.Keys.OrderBy(k => k.GroupName))
            {
                string displayName = key.GroupName;
                if (key.IsCustomGroup)
                {
                    _groupIndexes[key] = customChildNodes.Count;
                    customChildNodes.Add(SetUpNode(displayName, groupVisibilityMap[key], key));
                }
                else if (key.CoreGroupType != ModelDataGroup.Concrete)
                {
                    // Concrete groups match neither branch and get no node and no index. Every
                    // other core group is filed under the node for its category.
                    switch (key.CoreGroupType.GetCategory())
                    {
                        case ModelDataGroupCategory.None:
                            _groupIndexes[key] = predefinedChildNodes.Count;
                            predefinedChildNodes.Add(SetUpNode(displayName, groupVisibilityMap[key], key));
                            break;
                        case ModelDataGroupCategory.Component:
                            _groupIndexes[key] = componentChildNodes.Count;
                            componentChildNodes.Add(SetUpNode(displayName, groupVisibilityMap[key], key));
                            break;
                        case ModelDataGroupCategory.Member:
                            _groupIndexes[key] = memberChildNodes.Count;
                            memberChildNodes.Add(SetUpNode(displayName, groupVisibilityMap[key], key));
                            break;
                        case ModelDataGroupCategory.Other:
                            _groupIndexes[key] = otherChildNodes.Count;
                            otherChildNodes.Add(SetUpNode(displayName, groupVisibilityMap[key], key));
                            break;
                        default:
                            // Population stops here for any category other than the four handled.
                            // The earlier tree stays shown, because Nodes is only cleared further
                            // down, but _groupIndexes has already been cleared.
                            throw new Exception("ModelDataGroupCategory not handled in GroupChooserTreeView");
                    }
                }
            }
            // A second call replaces the tree, so every lookup reads the latest root at Nodes[0].
            MultiStateTreeNode parentNode = new MultiStateTreeNode(Strings.Text(Strings.ID.GroupChooser_RootNodeText));
            // The preset node is added even when it has no children. Its Name must equal
            // ModelDataGroupCategory.None.ToString(), because GetNode finds category nodes by Name
            // using GetCategory().ToString().
            MultiStateTreeNode presetNode = new MultiStateTreeNode(Strings.Text(Strings.ID.GroupChooser_CoreGroupNodeText), predefinedChildNodes.ToArray())
            {
                Name = ModelDataGroupCategory.None.ToString()
            };
            parentNode.Nodes.Add(presetNode);
            if (customChildNodes.Any())
            {
                // The custom node is named with the localized text rather than an enum name, and
                // GetNode looks it up with that same localized string.
                MultiStateTreeNode customNode = new MultiStateTreeNode(Strings.Text(Strings.ID.GroupChooser_CustomGroupNodeText), customChildNodes.ToArray())
                {
                    Name = Strings.Text(Strings.ID.GroupChooser_CustomGroupNodeText)
                };
                parentNode.Nodes.Add(customNode);
            }
            if (componentChildNodes.Any())
            {
                MultiStateTreeNode memberNode = new MultiStateTreeNode(Strings.Text(Strings.ID.GroupChooser_ComponentNodeText), componentChildNodes.ToArray())
                {
                    Name = ModelDataGroupCategory.Component.ToString()
                };
                parentNode.Nodes.Add(memberNode);
            }
            if (memberChildNodes.Any())
            {
                MultiStateTreeNode memberNode = new MultiStateTreeNode(Strings.Text(Strings.ID.GroupChooser_MemberNodeText), memberChildNodes.ToArray())
                {
                    Name = ModelDataGroupCategory.Member.ToString()
                };
                parentNode.Nodes.Add(memberNode);
            }
            if (otherChildNodes.Any())
            {
                MultiStateTreeNode memberNode = new MultiStateTreeNode(Strings.Text(Strings.ID.GroupChooser_OtherNodeText), otherChildNodes.ToArray())
                {
                    Name = ModelDataGroupCategory.Other.ToString()
                };
                parentNode.Nodes.Add(memberNode);
            }
            // The old tree is replaced only after the new one is fully built.
            Nodes.Clear();
            Nodes.Add(parentNode);
            // Category and root states are derived from the leaf states just set.
            CleanUpParents();
        }

        private MultiStateTreeNode SetUpNode(string groupDisplayName, bool visible, ModelDataGroupKey groupKey)
        {
            // Each leaf keeps its key in Tag, which GetCheckedGroups reads back.
            return new MultiStateTreeNode(groupDisplayName)
            {
                Status = visible ? MultiStateTreeNode.CheckStatus.Checked : MultiStateTreeNode.CheckStatus.Unchecked,
                Tag = groupKey
            };
        }

        public bool GetGroupVisibility(ModelDataGroupKey groupKey)
        {
            // Concrete groups have no node, so they are reported hidden before GetNode runs;
            // otherwise the _groupIndexes lookup would fail.
            if (groupKey.CoreGroupType == ModelDataGroup.Concrete)
            {
                return false;
            }
            return GetNode(groupKey).Status == MultiStateTreeNode.CheckStatus.Checked;
        }

        private MultiStateTreeNode GetNode(ModelDataGroupKey groupKey)
        {
            string parentName = string.Empty;
            if (groupKey.IsCustomGroup)
            {
                parentName = Strings.Text(Strings.ID.GroupChooser_CustomGroupNodeText);
            }
            else
            {
                parentName = groupKey.CoreGroupType.GetCategory().ToString();
            }
            // The path is root, then the category node by Name, then the child at the stored
            // index. A key not added by the last PopulateTree makes the dictionary lookup throw
            // KeyNotFoundException.
            return (MultiStateTreeNode)Nodes[0].Nodes[parentName].Nodes[_groupIndexes[groupKey]];
        }

        public void SetNodeStatus(ModelDataGroupKey groupKey, MultiStateTreeNode.CheckStatus status)
        {
            GetNode(groupKey).Status = status;
        }

        public void UnCheckAllNodes()
        {
            ((MultiStateTreeNode)Nodes[0]).Status = MultiStateTreeNode.CheckStatus.Unchecked;

            // The root is set explicitly because AllChildrenStatusUpdate changes only descendants.
            AllChildrenStatusUpdate((MultiStateTreeNode)Nodes[0], MultiStateTreeNode.CheckStatus.Unchecked);
        }

        /// <summary>
        /// Indeterminate counts as checked but clears allChecked. For example, [Checked,
        /// Indeterminate] returns true with allChecked false, while an empty list returns false
        /// with allChecked still true.
        /// </summary>
        private bool HasAnyChecked(List<MultiStateTreeNode> nodes, out bool allChecked)
        {
            bool foundChecked = false;
            allChecked = true;
            foreach (MultiStateTreeNode child in nodes)
            {
                if (child.Status == MultiStateTreeNode.CheckStatus.Checked)
                {
                    foundChecked = true;
                }
                else if (child.Status == MultiStateTreeNode.CheckStatus.Indeterminate)
                {
                    foundChecked = true;
                    allChecked = false;
                }
                else
                {
                    allChecked = false;
                }
            }
            return foundChecked;
        }

        /// <summary>
        /// Copies the collection into a list so the list overload does the work.
        /// </summary>
        private bool HasAnyChecked(TreeNodeCollection nodes, out bool allChecked)
        {
            List<MultiStateTreeNode> childNodes = new List<MultiStateTreeNode>();
            foreach (TreeNode child in nodes)
            {
                childNodes.Add(child as MultiStateTreeNode);
            }

            return HasAnyChecked(childNodes, out allChecked);
        }

        public void CleanUpParents()
        {
            CleanUpParents(Nodes[0] as MultiStateTreeNode);
        }

        /// <summary>
        /// Works post-order, so children are settled before their parent is assessed. A parent
        /// whose children are all unchecked keeps its current status, since only Checked or
        /// Indeterminate is assigned here.
        /// </summary>
        private void CleanUpParents(MultiStateTreeNode parentNode)
        {
            bool allChecked = false;
            if (parentNode.Nodes != null && parentNode.Nodes.Count > 0)
            {
                foreach (MultiStateTreeNode node in parentNode.Nodes)
                {
                    CleanUpParents(node);
                }

                if (HasAnyChecked(parentNode.Nodes, out allChecked))
                {
                    parentNode.Status = allChecked ? MultiStateTreeNode.CheckStatus.Checked : MultiStateTreeNode.CheckStatus.Indeterminate;
                }
            }
        }

        private void GroupTreeView_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            MultiStateTreeNode node = (MultiStateTreeNode)e.Node;
            // When the clicked node is Indeterminate, its children are left as they are and only
            // the ancestors are recomputed.
            if (node.Status == MultiStateTreeNode.CheckStatus.Checked)
            {
                if (node.Nodes != null)
                {
                    AllChildrenStatusUpdate(node, MultiStateTreeNode.CheckStatus.Checked);
                }
            }
            else if (node.Status == MultiStateTreeNode.CheckStatus.Unchecked)
            {
                AllChildrenStatusUpdate(node, MultiStateTreeNode.CheckStatus.Unchecked);
            }
            if (node.Parent != null)
            {
                // Every ancestor takes its children's state, PartiallyChecked when they differ.
                TriStateCheckAllParents(node);
            }
        }

        public IEnumerable<ModelDataGroup> GetCheckedGroups()
        {
            return GetCheckedGroups(Nodes[0] as MultiStateTreeNode);
        }

        /// <summary>
        /// This is a lazy iterator, so the tree is read only when the result is enumerated and
        /// reflects changes made before then. Only leaves contribute; any node with children is
        /// recursed into whatever its own status.
        /// </summary>
        private IEnumerable<ModelDataGroup> GetCheckedGroups(MultiStateTreeNode parentNode)
        {
            foreach (MultiStateTreeNode parentChildNode in parentNode.Nodes)
            {
                if (parentChildNode.Nodes != null && parentChildNode.Nodes.Count > 0)
                {
                    foreach (ModelDataGroup childGroup in GetCheckedGroups(parentChildNode))
                    {
                        yield return childGroup;
                    }
                }
                else if (parentChildNode.Status == MultiStateTreeNode.CheckStatus.Checked)
                {
                    // A checked leaf yields only the first entry of its key's GroupTypes.
                    yield return (parentChildNode.Tag as ModelDataGroupKey).GroupTypes[0];
                }
            }
        }

        private void CheckAllChildren(MultiStateTreeNode parentNode)
        {
            foreach (MultiStateTreeNode childNode in parentNode.Nodes)
            {
                childNode.Status = MultiStateTreeNode.CheckStatus.Checked;
                CheckAllChildren(childNode);
            }
        }

        /// <summary>
        /// Sets every descendant depth-first, but never parentNode itself.
        /// </summary>
        private void AllChildrenStatusUpdate(MultiStateTreeNode parentNode, MultiStateTreeNode.CheckStatus status)
        {
            foreach (MultiStateTreeNode childNode in parentNode.Nodes)
            {
                childNode.Status = status;
                AllChildrenStatusUpdate(childNode, status);
            }
        }

        /// <summary>
        /// Climbs one level per call until it reaches a node with no parent. Each parent becomes
        /// Unchecked when no child is checked, Checked when all are, and Indeterminate otherwise;
        /// for example, [Checked, Unchecked] gives Indeterminate.
        /// </summary>
        private void TriStateCheckAllParents(MultiStateTreeNode childNode)
        {
            if (null == childNode.Parent)
            {
                return;
            }
            ((MultiStateTreeNode)childNode.Parent).Status = !HasAnyChecked(childNode.Parent.Nodes, out bool allChecked) ? MultiStateTreeNode.CheckStatus.Unchecked : allChecked ? MultiStateTreeNode.CheckStatus.Checked : MultiStateTreeNode.CheckStatus.Indeterminate;
            TriStateCheckAllParents(childNode.Parent as MultiStateTreeNode);
        }
    }
}
