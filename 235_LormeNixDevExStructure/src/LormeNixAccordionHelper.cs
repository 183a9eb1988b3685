/*
 * Gives static entry points for building and maintaining a LormeNixAccordionControl from an
 * AccordionCommandTree. Each method takes a plain Control and does nothing unless it is that
 * accordion type. PopulateAccordionControl rebuilds from scratch. UpdateAccordionControl matches
 * existing elements to tree nodes by display text, refreshes or hides them, and appends the new
 * ones. Visibility is rolled up as a bool: a group counts as visible only if some item beneath it
 * is visible. Alphabetical sorting is optional.
 */
using DevExpress.UserSkins;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraBars.Ribbon;
using LormeNix.DevEx.Structure.Accordion;
using LormeNix.Foundation.Utilities.Comparers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LormeNix.DevEx.Structure
{
    public static class LormeNixAccordionHelper
    {
        public static string StructureAccordiponSkin
        {
            get => "StructureAccordionSkin";
        }

        /// <summary>
        /// Returned as Control so the internal accordion type never leaves this assembly.
        /// </summary>
        public static Control CreateAccordionControl(AccordionControlOptions options)
        {
            var control = new LormeNixAccordionControl(options);
            return control;
        }

        /// <summary>
        /// The visibility result for each top-level group is ignored, so fresh top-level groups
        /// keep their default visibility.
        /// </summary>
        public static void PopulateAccordionControl(Control accordionControl, AccordionCommandTree tree)
        {
            var lormenixAccordion = accordionControl as LormeNixAccordionControl;
            if (lormenixAccordion != null)
            {
                lormenixAccordion.BeginUpdate();
                lormenixAccordion.Elements.Clear();
                foreach (AccordionCommandTreeGroup group in tree.Groups)
                {
                    AddAccordionGroup(lormenixAccordion, lormenixAccordion.Elements, group);
                }
                lormenixAccordion.EndUpdate();
            }
        }

        /// <summary>
        /// Hides only the top-level elements. A later UpdateAccordionControl sets Visible again for
        /// every matched group.
        /// </summary>
        public static void HideAllGroups(Control accordionControl)
        {
            var lormenixAccordion = accordionControl as LormeNixAccordionControl;
            if (lormenixAccordion != null)
            {
                lormenixAccordion.BeginUpdate();
                for (int i = 0; i < lormenixAccordion.Elements.Count; i++)
                {
                    lormenixAccordion.Elements[i].Visible = false;
                }
                lormenixAccordion.EndUpdate();
            }
        }

        /// <summary>
        /// Wraps all the changes in one BeginUpdate/EndUpdate pair so the control redraws once.
        /// </summary>
        public static void UpdateAccordionControl(Control accordionControl, AccordionCommandTree tree, bool KeepInAlphaNumericalOrder)
        {
            var lormenixAccordion = accordionControl as LormeNixAccordionControl;
            if (lormenixAccordion != null)
            {
                lormenixAccordion.BeginUpdate();
                // A copy, so that matched groups can be removed from it. Whatever remains
                // afterwards is new.
                var groupsInTree = new List<AccordionCommandTreeGroup>(tree.Groups);

                //First Update the existing structure
                for (int i = lormenixAccordion.Elements.Count - 1; i >= 0; i--)
                {
                    // Matches the element's Text against the group's Options.Name and takes the
                    // first hit. The loop runs backwards because RemoveAt shifts the later
                    // indices. With duplicate names, each element consumes one tree group of that
                    // name.
                    AccordionCommandTreeGroup commandTreeItemGroup = groupsInTree.Where(a => a.Options.Name == lormenixAccordion.Elements[i].Text).FirstOrDefault();
                    if (commandTreeItemGroup != null)
                    {
                        groupsInTree.Remove(commandTreeItemGroup);
                        // The group shows only if at least one item anywhere below it is visible.
                        lormenixAccordion.Elements[i].Visible = UpdateAccordionGroup(lormenixAccordion, lormenixAccordion.Elements[i], commandTreeItemGroup, KeepInAlphaNumericalOrder);
                    }
                    else
                    {
                        // A top-level element missing from the tree is removed, whereas missing
                        // nested elements are only hidden.
                        lormenixAccordion.Elements.RemoveAt(i);
                    }

                }

                //Second Add any new group
                var isDirtyForSort = lormenixAccordion.Elements.Count > 0 && groupsInTree.Count > 0;
                // New groups are appended at the end, and their visibility result is not applied.
                foreach (AccordionCommandTreeGroup group in groupsInTree)
                {
                    AddAccordionGroup(lormenixAccordion, lormenixAccordion.Elements, group);
                }

                // Sorts the top level only when surviving elements and new ones were mixed. An
                // update that adds nothing keeps the existing top-level order.
                if (isDirtyForSort && KeepInAlphaNumericalOrder)
                {
                    sortElementsAlphaNumerically(lormenixAccordion, lormenixAccordion.Elements);
                }

                lormenixAccordion.EndUpdate();
            }
        }

        /// <summary>
        /// The group element is added to the collection before its children are built. The return
        /// value says whether any descendant item is visible, and the group's own Visible is not
        /// set here.
        /// </summary>
        private static bool AddAccordionGroup(LormeNixAccordionControl lormenixAccordion,
                                   AccordionControlElementCollection collectionToAddTo,
                                   AccordionCommandTreeGroup group)
        {
            //Create the group element
            AccordionControlElement tempGroup = lormenixAccordion.CreateGroupElement(group.Options);

            //Add the group item to the collection
            collectionToAddTo.Add(tempGroup);

            bool visible = false;
            // Starts from false, so a group with no visible items reports false.
            visible = RecurseTree(lormenixAccordion, group, tempGroup, visible);
            return visible;
        }

        /// <summary>
        /// ORs each child's visibility into the value passed in, so passing true forces a true
        /// result.
        /// </summary>
        private static bool RecurseTree(LormeNixAccordionControl lormenixAccordion, AccordionCommandTreeGroup group, AccordionControlElement currentGroup, bool visible)
        {
            //Add the group's items if any exist.
            foreach (AccordionCommandTreeItemBase item in group.Items)
            {
                // Nodes that are neither a group nor an item are skipped.
                if (item is AccordionCommandTreeGroup)
                {
                    visible |= AddAccordionGroup(lormenixAccordion, currentGroup.Elements, item as AccordionCommandTreeGroup);
                }
                else if (item is AccordionCommandTreeItem)
                {
                    visible |= AddAccordionItem(lormenixAccordion, currentGroup.Elements, item as AccordionCommandTreeItem);
                }
            }

            return visible;
        }

        private static bool AddAccordionItem(LormeNixAccordionControl lormenixAccordion,
                                   AccordionControlElementCollection collectionToAddTo,
                                   AccordionCommandTreeItem childItem)
        {
            // The cast throws if an item's Options is not an AccordionItemOptions. The element
            // returned may be a hidden-header wrapper rather than the item itself.
            AccordionControlElement tempItem = lormenixAccordion.CreateItemElement((AccordionItemOptions)childItem.Options);

            //Add the element to the collection
            collectionToAddTo.Add(tempItem);

            // Sub-groups go under the returned element. Their visibility does not count toward
            // this item's result, because RecurseTree is given true and its result is ignored.
            if (childItem.subGroups.Count > 0)
            {
                foreach (AccordionCommandTreeGroup subGroup in childItem.subGroups)
                {
                    var element = lormenixAccordion.CreateGroupElement(subGroup.Options);
                    tempItem.Elements.Add(element);
                    RecurseTree(lormenixAccordion, subGroup, element, true);
                }
            }

            // Enabled and Visible come from the tree node and are set on the returned element,
            // which is the wrapper when double indent is on.
            tempItem.Enabled = childItem.Enabled;
            tempItem.Visible = childItem.Visible;

            return tempItem.Visible;
        }

        private static bool UpdateAccordionGroup(LormeNixAccordionControl lormenixAccordion, AccordionControlElement elementGroup, AccordionCommandTreeGroup treeGroup, bool KeepInAlphaNumericalOrder)
        {
            // A copy, so matched nodes can be removed from it. The leftover nodes are appended
            // afterwards as new children.
            var commandTreeItems = new List<AccordionCommandTreeItemBase>(treeGroup.Items);
            bool visible = false;

            //First Update the children
            foreach (AccordionControlElement element in elementGroup.Elements)
            {
                bool isStale = false;
                // A wrapper is recognized by its Tag string, its Group style and at least one
                // child. Its first child is the wrapped item and is matched by that child's Text.
                if (element.Tag != null && element.Tag.ToString() == lormenixAccordion.IndentTag && element.Style == ElementStyle.Group && element.Elements.Count > 0)
                {
                    var childItem = element.Elements.FirstOrDefault();
                    var childCommandTreeItem = commandTreeItems.OfType<AccordionCommandTreeItem>().Where(a => a.Options.Name == childItem.Text).FirstOrDefault();
                    if (childCommandTreeItem != null)
                    {
                        // The chained assignment keeps the wrapper and its inner item in the same
                        // state.
                        element.Enabled = childItem.Enabled = childCommandTreeItem.Enabled;
                        element.Visible = childItem.Visible = childCommandTreeItem.Visible;
                        // Refreshes the Tag so that a later click passes the current CommandTag.
                        childItem.Tag = ((AccordionItemOptions)childCommandTreeItem.Options).CommandTag;
                        visible |= childCommandTreeItem.Visible;
                        commandTreeItems.Remove(childCommandTreeItem);
                    }
                    else
                    {
                        isStale = true;
                    }
                }
                else if (element.Style == ElementStyle.Item)
                {
                    var commandTreeItemChild = commandTreeItems.OfType<AccordionCommandTreeItem>().Where(a => a.Options.Name == element.Text).FirstOrDefault();
                    if (commandTreeItemChild != null)
                    {
                        element.Enabled = commandTreeItemChild.Enabled;
                        element.Visible = commandTreeItemChild.Visible;
                        element.Tag = ((AccordionItemOptions)commandTreeItemChild.Options).CommandTag;
                        visible |= commandTreeItemChild.Visible;
                        commandTreeItems.Remove(commandTreeItemChild);
                    }
                    else
                    {
                        isStale = true;
                    }
                }
                else if (element.Style == ElementStyle.Group)
                {
                    // A matched nested group is forced enabled and visible before its children are
                    // updated. It therefore stays shown even when nothing inside it is visible.
                    AccordionCommandTreeGroup commandTreeItemChildGroup = commandTreeItems.OfType<AccordionCommandTreeGroup>().Where(a => a.Options.Name == element.Text).FirstOrDefault();
                    if (commandTreeItemChildGroup != null)
                    {
                        commandTreeItems.Remove(commandTreeItemChildGroup);
                        element.Enabled = true;
                        element.Visible = true;
                        visible |= UpdateAccordionGroup(lormenixAccordion, element, commandTreeItemChildGroup, KeepInAlphaNumericalOrder);
                    }
                    else
                    {
                        isStale = true;
                    }
                }

                // A stale child is kept but disabled and hidden. Matching ignores Visible, so the
                // element is reused if the name comes back.
                if (isStale)
                {
                    element.Enabled = false;
                    element.Visible = false;
                }
            }
            //Second Add any new groups and items
            foreach (AccordionCommandTreeItemBase item in commandTreeItems)
            {
                // New nodes are appended after the existing children and may be placed again by
                // the sort below.
                if (item is AccordionCommandTreeGroup)
                {
                    visible |= AddAccordionGroup(lormenixAccordion, elementGroup.Elements, item as AccordionCommandTreeGroup);
                }
                else if (item is AccordionCommandTreeItem)
                {
                    visible |= AddAccordionItem(lormenixAccordion, elementGroup.Elements, item as AccordionCommandTreeItem);
                }
            }
            // Unlike the top level, each nested level is sorted on every update when the option is
            // on and it has children.
            if (KeepInAlphaNumericalOrder && elementGroup.Elements.Any())
            {
                sortElementsAlphaNumerically(lormenixAccordion, elementGroup.Elements);
            }

            return visible;
        }

        /// <summary>
        /// Orders groups before items. Items are compared by their Text. Plain groups come before
        /// hidden-header wrappers. Groups of the same kind are compared case-insensitively with
        /// IntelligentStringComparer. For example, items "B" and "A", a group "Z" and a wrapper "C"
        /// end up as Z, C, A, B.
        /// </summary>
        private static void sortElementsAlphaNumerically(LormeNixAccordionControl lormenixAccordion, AccordionControlElementCollection elements)
        {

            List<AccordionControlElement> list = elements.ToList();
            list.Sort((AccordionControlElement a, AccordionControlElement b) =>
            {
                int result;
                if (a.Style != b.Style)
                {
                    // Group style always sorts first when the two styles differ.
                    result = ((a.Style != ElementStyle.Group) ? 1 : -1);
                    return result;
                }
                if (a.Style != ElementStyle.Group)
                {
                    return a.Text.CompareTo(b.Text);
                }
                if (a.Tag == null && b.Tag == null || a.Tag != null && b.Tag != null && a.Tag.ToString() == lormenixAccordion.IndentTag && b.Tag.ToString() == lormenixAccordion.IndentTag || a.Tag != null && b.Tag != null && a.Tag.ToString() != lormenixAccordion.IndentTag && b.Tag.ToString() != lormenixAccordion.IndentTag)
                {
                    return IntelligentStringComparer.Compare(a.Text, b.Text, StringComparison.CurrentCultureIgnoreCase);
                }
                result = ((a.Tag != null && a.Tag.ToString() == lormenixAccordion.IndentTag) ? 1 : -1);
                return result;
            });
            // The list is a sorted copy, so the collection is cleared and refilled from it to
            // apply the new order.
            AccordionControlElement[] collection = list.ToArray();
            elements.Clear();
            elements.AddRange(collection);
            return;
        }
    }
}
