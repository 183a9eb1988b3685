/*
 * Shows the active drawing view's visibility switches as a tri-state tree, alongside a scheme
 * dropdown and a strip of favorite buttons. Checking a node in SwitchTree copies the new state
 * into the view's SwitchTreeData and rebuilds a bit mask from the top-level nodes of the current
 * view type; when that mask changes, SwitchTree raises SwitchesUpdated, and the outer control then
 * moves the dropdown to its last, custom entry. SwitchSchemeHelper records, per ViewType, scheme
 * names and whether scheme lists or scheme values were edited in a display-properties container.
 * It then pushes those results into each affected view's switch data and into the dropdown.
 * Initialize must run before the other members are used, because it creates the tree, the combo
 * box and the favorites strip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using LormeNix.DisplayProperties;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.UI;
using Daldaren.LocalizedStrings;
using CheckStatus = Daldaren.Shared.UI.MultiStateTreeNode.CheckStatus;

namespace Daldaren.UI {
    /// <summary>
    /// The designer code builds only the two host panels. visibilityTree, schemeComboBox and
    /// toolStripFavorites stay null until Initialize(MainFrame) creates them and parents them into
    /// those panels.
    /// </summary>
    public class VisibilitySwitches : UserControl {

        //====================================================================
        // Public structures and methods
        //====================================================================


        /// <summary>
        /// <para>Class / interface: Public class</para>
        /// <para>Description: Wrapper class to incorporate features for a tree view
        ///          with switches. A tri-state tree view of check boxes.</para>
        /// <para>Classification: Daldaren::UI</para>
        /// </summary>
        public class SwitchTree : MultiStateTreeView {
            #region Fields
            /// <summary>
            /// Windows message id for the background-erase request. WndProc drops it and forwards
            /// every other message.
            /// </summary>
            private const int WM_ERASEBKGND     = 0x14;
            /// <summary>
            /// Set only by Initialize. TopLevelMaskNodes checks it for null, but
            /// SwitchClickedHandler dereferences it directly, so Initialize must run before any
            /// node can be checked.
            /// </summary>
            private MainFrame mainFrame = null;

            #region SwitchesUpdated Event
            /// <summary>
            /// A plain delegate field rather than an event, so assigning SwitchesUpdated replaces
            /// any earlier handler instead of adding to it. Only SwitchClickedHandler invokes it.
            /// </summary>
            private VisibilitySwitchesUpdatedEvent switchesUpdated = null;
            /// <summary>
            /// <para>Description: Called whenever switch visibility is modified
            ///          in this treeview.</para>
            /// <para>Classification: Daldaren::UI</para>
            /// </summary>
            /// <param name="rootEntity">EntityCollection of nodes
            ///                          representing top level tree nodes</param>
            /// <param name="rootObject">TriStateSwitchTreeNode object that is
            ///                          at the root level of an entity</param>
            /// <param name="node">The node that was clicked</param>
            public delegate void VisibilitySwitchesUpdatedEvent(EntityVisibilityNodeCollection rootEntity,
                                TriStateSwitchTreeNode rootObject,
                                TriStateSwitchTreeNode node);

            /// <summary>
            /// <para>Description: Called whenever switch visibility is modified
            ///          in this treeview.</para>
            /// <para>Classification: Daldaren::UI</para>
            /// </summary>
            public VisibilitySwitchesUpdatedEvent SwitchesUpdated {
                get { return switchesUpdated;  }
                set { switchesUpdated = value; }
            }
            #endregion
            #endregion
            #region Properties

            #region EntityVisibilityNodes Property
            /// <summary>
            /// Created once and never replaced, so a reference obtained through
            /// EntityVisibilityNodes stays valid. ClearSwitchNodes empties it through Clear rather
            /// than swapping in a new collection.
            /// </summary>
            private EntityVisibilityNodeCollection entityVisibilityNodes =
                                                   new EntityVisibilityNodeCollection(  );
            /// <summary>
            /// <para>Description: Collection of treenodes representing top level nodes
            ///          for each entity.</para>
            /// <para>Classification: Daldaren::UI</para>
            /// </summary>
            public EntityVisibilityNodeCollection EntityVisibilityNodes {
                get { return entityVisibilityNodes; }
            }

            #endregion

            /// <summary>
            /// <para>Description: Deletes entity nodes</para>
            /// <para>Classification: Daldaren::UI</para>
            /// </summary>
            internal void ClearEntityNodes() {
                // Only the per-view-type tables of mask nodes are dropped here. The entity nodes
                // in entityVisibilityNodes are cleared separately, as ClearSwitchNodes does just
                // before calling this.
                maskNodesPerViewType.Clear();
            }

            #region TopLevelNodes Property
            /// <summary>
            /// Two-level table: the outer keys are ViewType values, and each value is an inner
            /// Hashtable whose keys are SwitchCategory values, as iterated by
            /// GenerateVisibilityMask and PopulateNodes. Each inner table holds that category's
            /// top-level TriStateSwitchTreeNode.
            /// </summary>
            private Hashtable maskNodesPerViewType = new Hashtable();
            /// <summary>
            /// <para>Description: Collection of treenodes representing top level mask nodes.</para>
            /// <para>Classification: Daldaren::UI</para>
            /// </summary>
            public Hashtable TopLevelMaskNodes {
                get {
                    // The view type of the active view picks which inner table is returned, so
                    // switching views exposes a different set of top-level nodes without
                    // rebuilding anything.
                    if (mainFrame != null && mainFrame.ActiveView != null) {
                        ViewType vt;
                        // On a layout sheet the key is the active viewport's type, so each
                        // viewport keeps its own table, apart from the sheet itself.
                        if (mainFrame.ActiveView is LayoutSheetView) {
                            vt = (mainFrame.ActiveView as LayoutSheetView).ActiveViewPortType;
                        }
                        else {
                            vt = mainFrame.ActiveView.ViewType;
                        }
                        Hashtable topLevelNodes = maskNodesPerViewType[vt] as Hashtable;
                        // Inner tables are created lazily and stored before being returned. A
                        // caller that adds nodes to the result is therefore filling the stored
                        // table for that view type.
                        if (topLevelNodes == null) {
                            maskNodesPerViewType[vt] = topLevelNodes = new Hashtable();
                        }
                        return topLevelNodes;
                    }
                    // With no frame or no active view, a fresh table is returned that is not
                    // stored. Enumerating it yields nothing, and anything written into it is lost.
                    return new Hashtable();
                }
            }
            #endregion
            #endregion
            #region Constructors
            /// <summary>
            /// <para>Description: Constructor.</para>
            /// <para>Classification: Daldaren::UI</para>
            /// <para>Logic: Set member variables and initial settings.</para>
            /// </summary>
            public SwitchTree()  {
                this.Dock               = DockStyle.Fill;
                HotTracking             = true;
                // An image index of -1 means nodes show no image unless one is set on them
                // individually.
                ImageIndex              = -1;
                this.Text                = "Visibility Switches";
                SelectedImageIndex      = -1;
                TabIndex                = 0;
                ShowNodeToolTips        = true;

                Win32Helper.EnableTreeViewThemeStyle(this);
            }
            #endregion
            #region Overridden Functions
            /// <summary>
            /// Description: Overridden from Control.  Optimized for avoiding
            /// the flashing effect that occurs when the treeview is "refreshed".
            /// </summary>
            /// <param name="m">Message sent from window to Windows Procedure</param>
            protected override void WndProc(ref Message m) {
                // Swallowing the erase request leaves the old pixels in place until the tree
                // paints over them, which avoids a blank frame between erase and paint.
                if( m.Msg != WM_ERASEBKGND )
                    base.WndProc( ref m );
            }
            /// <summary>
            /// <para>Description: Overriden from TreeView Class.  Runs when the
            /// node is checked.  Runs client code from SwitchClickedHandler.</para>
            /// <para>Classification: Daldaren::UI</para>
            /// </summary>
            /// <param name="e">Event parameters for the event notifying that
            ///          a TriStateSwitchTreeNode object has been checked.</param>
            protected override void OnAfterCheck(TreeViewEventArgs e) {
                // If the checked node is not a TriStateSwitchTreeNode, the cast yields null and
                // SwitchClickedHandler changes nothing.
                TriStateSwitchTreeNode node = e.Node as TriStateSwitchTreeNode;
                // The handler runs before base.OnAfterCheck, so AfterCheck subscribers such as
                // VisibilityTree_AfterCheck see the already-updated mask and view data.
                SwitchClickedHandler(node);
                base.OnAfterCheck(e);
            }

            #endregion
            #region Protected Functions
            /// <summary>
            /// <para>Description: When a node is clicked, this
            /// will update the visibility mask, and raise an
            /// event for all entities whose switches are on the
            /// same level as the clicked one.</para>
            /// <para>Classification: Daldaren::UI</para>
            /// </summary>
            /// <param name="node">Node to use when creating an event</param>
            protected void SwitchClickedHandler(TriStateSwitchTreeNode node) {
                // Stays false unless the node is an entity node or the overall mask actually
                // changes. A click that leaves the mask unchanged therefore raises no event.
                bool raiseEvent = false;
                // When the active view is not a DrawingView, dv is null and the whole update is
                // skipped.
                DrawingView dv = mainFrame.ActiveView as DrawingView;
                TriStateSwitchTreeNode rootGroupingNode = null;

                // update the overallmask and raise the event
                if (node != null && dv != null) {
                    // Entity nodes, meaning an entity category node or one of its direct children,
                    // skip the mask work entirely. They always raise the event, with
                    // rootGroupingNode left null.
                    if (entityVisibilityNodes.Contains(node)) {
                        raiseEvent = true;
                    }
                    else {
                        SwitchTreeData switches = dv.VisibilitySwitchData;
                        // Children must get their new status before GenerateVisibilityMask reads
                        // the tree. Reversing these two calls would build the mask from stale
                        // child states.
                        UpdateSwitchNodes(dv, node);
                        Mask oldMask = switches.OverallMask;
                        switches.OverallMask = GenerateVisibilityMask();
                        // Mask is compared by value here. The old mask is read before the new one
                        // is assigned, so the comparison shows whether this click changed
                        // visibility at all.
                        if (oldMask != switches.OverallMask) {
                            raiseEvent = true;
                            // Looks up the clicked node's category in the table of the current
                            // view type. The result is null when that category has no top-level
                            // node there.
                            rootGroupingNode = TopLevelMaskNodes[node.Category] as TriStateSwitchTreeNode;
                        }
                    }
                }
                if (raiseEvent && this.switchesUpdated != null)
                    this.switchesUpdated( entityVisibilityNodes, rootGroupingNode, node );
            }
            /// <summary>
            /// Copies the node into the view's switch data. A checked or cleared node sets each
            /// node under it to its state, as an entity category sets its entities
            /// (DrawingView.SwitchesUpdated), and copies them too; a partly checked one leaves them.
            /// </summary>
            private static void UpdateSwitchNodes(DrawingView dv, TriStateSwitchTreeNode node) {
                // Recurses once per level of the subtree. Each child gets its new status before it
                // is copied to the view, so the view receives the updated state.
                dv.UpdateSwitchNode(node);
                if (node.Status != CheckStatus.Indeterminate) {
                    foreach (TriStateSwitchTreeNode childNode in node.Nodes) {
                        childNode.Status = node.Status;
                        UpdateSwitchNodes(dv, childNode);
                    }
                }
            }
            #endregion
            #region Public Methods
            /// <summary>
            /// <para>Description: Creates mask representing all the switches
            ///          in this tree, starting from the top levels and
            ///          checking visibility along the way.</para>
            /// <para>Classification: Daldaren::UI</para>
            /// </summary>
            /// <returns>Mask representing current state of visible switches</returns>
            public Mask GenerateVisibilityMask() {
                // Starts from all bits set, so only Unchecked nodes, or Unchecked descendants of
                // Indeterminate nodes, can remove visibility. A Checked top-level node leaves the
                // mask as it is.
                Mask mask = unchecked((Mask)(~(0)));
                foreach (SwitchCategory cat in this.TopLevelMaskNodes.Keys) {
                    TriStateSwitchTreeNode rootLevel = this.TopLevelMaskNodes[cat] as TriStateSwitchTreeNode;
                    if (rootLevel != null) {
                        if (rootLevel.Status == CheckStatus.Unchecked) {
                            // Tag holds the node's Mask, as CreateTreeNode stores it. For example,
                            // with Tag 0b0110 and SlaveMask 0b1000 and the mask starting all ones,
                            // the low four bits end as 0001.
                            Mask tmp = Mask.OnesComplement((Mask)rootLevel.Tag);
                            mask &= tmp;
                            tmp = Mask.OnesComplement(rootLevel.SlaveMask);
                            mask &= tmp;
                        }
                        else if (rootLevel.Status == CheckStatus.Indeterminate) {
                            // A partly checked category contributes nothing itself; only its
                            // unchecked descendants clear bits.
                            TreeNodeCollection levelNodes = rootLevel.Nodes;
                            mask = FilterMaskBasedOnSwitches(levelNodes, mask);
                        }
                    }
                }
                return mask;
            }

            /// <summary>
            /// Applies the same rule level by level: Unchecked nodes clear their Tag and SlaveMask
            /// bits, Indeterminate nodes recurse, and Checked nodes are left alone. Bits are only
            /// ever cleared, never set, and a null collection returns the input mask unchanged.
            /// </summary>
            private Mask FilterMaskBasedOnSwitches(TreeNodeCollection nodes, Mask type) {
                Mask mask = type;
                Mask deny = (Mask)0;
                if (nodes != null) {
                    for (int i = 0; i < nodes.Count; i++) {
                        TriStateSwitchTreeNode maskNode;
                        maskNode = nodes[i] as TriStateSwitchTreeNode;
                        // Children that are not TriStateSwitchTreeNode instances are skipped
                        // rather than treated as unchecked.
                        if (maskNode != null) {
                            if (maskNode.Status == CheckStatus.Indeterminate) {
                                mask = FilterMaskBasedOnSwitches(maskNode.Nodes, mask);
                            }
                            else if (maskNode.Status == CheckStatus.Unchecked) {
                                deny = Mask.OnesComplement((Mask)maskNode.Tag);
                                mask = deny & mask;
                                deny = Mask.OnesComplement(maskNode.SlaveMask);
                                mask &= deny;
                            }
                        }
                    }
                }
                return mask;
            }
            /// <summary>
            /// <para>Description: Creates mask representing all the switches
            ///          in this tree, starting from the top levels and
            ///          checking visibility along the way.</para>
            /// <para>Classification: Daldaren::UI</para>
            /// </summary>
            /// <param name="maskType">Valid values of VisibilityMaskType.
            ///                        specifies requested type of mask</param>
            /// <returns>Mask representing current state of visible switches</returns>
            public Mask GenerateVisibilityMask(VisibilityMaskType maskType) {
                // Visible mode starts from all ones and clears bits, matching the parameterless
                // overload. Actual mode starts from zero and sets only the bits of checked leaf
                // switches.
                Mask mask = Mask.Zero;
                if (maskType == VisibilityMaskType.Visible) {
                    mask = Mask.MinusOne;
                }
                foreach (SwitchCategory cat in this.TopLevelMaskNodes.Keys) {
                    TriStateSwitchTreeNode rootLevel = this.TopLevelMaskNodes[cat] as TriStateSwitchTreeNode;
                    if (rootLevel != null) {
                        FilterMaskBasedOnSwitches(maskType, rootLevel, ref mask);
                    }
                }
                return mask;
            }
            /// <summary>
            /// <para>Description: Recursive helper method for
            ///          GenerateVisibilityMask( type ).</para>
            /// <para>Classification: Daldaren::UI</para>
            /// </summary>
            /// <param name="maskType">The type of mask to create</param>
            /// <param name="node">Node to check and possibly modify mask with</param>
            /// <param name="mask">Bitmask representing visibility of all switches</param>
            private void FilterMaskBasedOnSwitches( VisibilityMaskType maskType,
                                                    TriStateSwitchTreeNode node,
                                                    ref Mask mask ) {
                // Example of the two modes: an Indeterminate node has two leaves, A (Tag 0b01,
                // Checked) and B (Tag 0b10, Unchecked). Actual yields 0b01. Visible yields all
                // ones with 0b10 and B's SlaveMask bits cleared.
                bool recurseIntoSubNodes = false;
                bool hasSubNodes = node.Nodes.Count > 0;
                switch (maskType) {
                case VisibilityMaskType.Visible:
                    // A Checked node falls through this switch without recursing, so its whole
                    // subtree counts as visible.
                    switch (node.Status) {
                    case CheckStatus.Unchecked:
                        if (maskType == VisibilityMaskType.Visible) {
                            mask &= Mask.OnesComplement((Mask)node.Tag);
                            mask &= Mask.OnesComplement(node.SlaveMask);
                        }
                        break;
                    case CheckStatus.Indeterminate:
                        recurseIntoSubNodes = true;
                        break;
                    }
                    break;
                case VisibilityMaskType.Actual:
                    // Only childless Checked nodes add bits, and SlaveMask is ignored in this
                    // mode. A parent's own Tag never contributes, even when the parent is checked.
                    if (!hasSubNodes &&
                                 node.Status == CheckStatus.Checked) {
                        mask |= (Mask)node.Tag;
                    }
                    // Actual mode always descends, because a checked leaf can sit under a node of
                    // any status.
                    recurseIntoSubNodes = true;
                    break;
                }
                if (recurseIntoSubNodes & hasSubNodes) {
                    // Every child must be a TriStateSwitchTreeNode, since the foreach casts each
                    // one.
                    foreach (TriStateSwitchTreeNode childNode in node.Nodes) {
                        FilterMaskBasedOnSwitches(maskType, childNode, ref mask);
                    }
                }
            }
            /// <summary>
            /// <para>Description: Populates nodes with the new top level and
            /// entity nodes.</para>
            /// <para>Classification: Daldaren::UI</para>
            /// </summary>
            internal void PopulateNodes() {
                // Rebuilds the root level from scratch: entity category nodes that have children
                // come first, then the top-level mask nodes of the current view type. Both are
                // placed by InsertSortedNode, so the final order comes from CompareTo rather than
                // from the order they are added.
                Nodes.Clear();
                SetEntityNodes();
                foreach (SwitchCategory cat in this.TopLevelMaskNodes.Keys) {
                    TriStateSwitchTreeNode node = this.TopLevelMaskNodes[cat] as TriStateSwitchTreeNode;
                    if (node != null) {
                        InsertSortedNode(node);
                    }
                }
            }
            /// <summary>
            /// <para>Description: Adds TreeNodes from ToplevelNodes to
            /// the Root if it has any nodes underneath it.</para>
            /// <para>Classification: Daldaren::UI</para>
            /// </summary>
            private void SetEntityNodes() {
                foreach (TriStateSwitchTreeNode rootNode in EntityVisibilityNodes) {
                    // Entity categories with no entity nodes under them are not shown.
                    if (rootNode.Nodes.Count > 0) {
                        InsertSortedNode(rootNode);
                    }
                    else if (Nodes.Contains(rootNode)) {
                        Nodes.Remove(rootNode);
                    }
                }
            }
            /// <summary>
            /// <para>Description: Inserts the node in the correct sorted
            /// order within the root node.</para>
            /// <para>Classification: Daldaren::UI</para>
            /// </summary>
            /// <param name="node">Node to add to the root node.</param>
            private void InsertSortedNode(TriStateSwitchTreeNode node) {
                // Scans linearly and inserts the node before the first existing node it compares
                // less than. For example, with roots [A, C] and B comparing above A and below C, B
                // lands at index 1, giving [A, B, C].
                if (!Nodes.Contains(node)) {
                    bool found = false;
                    for (int i = 0; i < Nodes.Count; i++) {
                        int compare = node.CompareTo(this.Nodes[i]);
                        if (compare < 0) {
                            found = true;
                            Nodes.Insert(i, node);
                            break;
                        }
                        else if (compare == 0) {
                            found = true; // they are equal, no need to add
                        }
                    }
                    // When no existing node compares greater, including when the root is empty,
                    // the node is appended at the end.
                    if (!found) {
                        Nodes.Add(node);
                    }
                }
            }
            /// <summary>
            /// <para>Description: Initializes the tree panel.</para>
            /// <para>Classification: Daldaren::UI</para>
            /// </summary>
            /// <param name="frm">Main Frame</param>
            public void Initialize( MainFrame frm ) {
                // Only stores the frame. The node tables are filled elsewhere, through
                // EntityVisibilityNodes and TopLevelMaskNodes.
                mainFrame = frm;
            }
            #endregion
      #region EntityVisibilityNodeCollection
            /// <summary>
            /// <para>Description: Wrapper class for maintaining collections of
            ///          Entity TriStateSwitchTreeNodes</para>
            /// <para>Classification: Daldaren::UI</para>
            /// </summary>
            public class EntityVisibilityNodeCollection : IEnumerable<TriStateSwitchTreeNode> {

                /// <summary>
                /// Holds one node per SwitchCategory. Add and the indexer setter both replace any
                /// node already stored under that category.
                /// </summary>
                private Dictionary<SwitchCategory, TriStateSwitchTreeNode> innerList =
                                                             new Dictionary<SwitchCategory, TriStateSwitchTreeNode>();

                /// <summary>
                /// <para>Description: Retrieves the list of categories being used
                /// in this collection.</para>
                /// <para>Classification: Daldaren::UI</para>
                /// </summary>
                public SwitchCategory[] Categories {
                    get {
                        // Returns a copy of the keys in dictionary order, so the loops in
                        // Contains, GetParentNode and Find walk a snapshot rather than the live
                        // key collection.
                        SwitchCategory[] cats = new SwitchCategory[ innerList.Keys.Count ];
                        innerList.Keys.CopyTo( cats, 0 );
                        return cats;
                    }
                }
                /// <summary>
                /// <para>Description: Retrieves node based on category</para>
                /// <para>Classification: Daldaren::UI</para>
                /// </summary>
                public TriStateSwitchTreeNode this[ SwitchCategory cat ] {
                    // The getter throws KeyNotFoundException for a category that was never added;
                    // ContainsCategory tests for that first.
                    get { return innerList[cat]; }
                    set { innerList[cat] = value; }
                }

                /// <summary>
                /// <para>Description: Seeks to find if the node exists.</para>
                /// <para>Classification: Daldaren::UI</para>
                /// </summary>
                /// <param name="node">Node to look for</param>
                /// <returns>True if it does</returns>
                public bool Contains( TriStateSwitchTreeNode node ) {
                    bool exists = false;
                    foreach (SwitchCategory cat in this.Categories) {
                        // Looks only at each category node and its direct children. A node two or
                        // more levels down is reported as not contained.
                        if (this.innerList[cat].Nodes.Contains(node) ||
                            this.innerList[cat] == node ) {
                            exists = true;
                            break;
                        }
                    }
                    return exists;
                }
                /// <summary>
                /// <para>Description: Checks whether collection contains
                ///          the given SwitchCategory.</para>
                /// </summary>
                /// <param name="cat">Category to check for</param>
                /// <returns>True if it is in this collection</returns>
                public bool ContainsCategory( SwitchCategory cat ) {
                    return this.innerList.ContainsKey( cat );
                }
                /// <summary>
                /// <para>Description: Add entity node by category</para>
                /// <para>Classification: Daldaren::UI</para>
                /// </summary>
                /// <param name="cat">Category for which node is relative</param>
                /// <param name="node">Node to add to this collection</param>
                public void Add( SwitchCategory cat, TriStateSwitchTreeNode node ) {
                    // Behaves the same as the indexer setter: a second node for the same category
                    // replaces the first.
                    if (!ContainsCategory( cat ))
                        innerList.Add( cat, node );
                    else {
                        innerList[cat] = node;
                    }
                }
                /// <summary>
                /// <para>Description: Finds top level node of given node in a parent node.</para>
                /// </summary>
                /// <param name="node">Root node we're looking for</param>
                /// <returns>null if not found or TriStateTreeNode if found</returns>
                public TriStateSwitchTreeNode GetParentNode( TriStateSwitchTreeNode node ) {
                    // Returns the category node when given that node itself or one of its direct
                    // children. A deeper descendant returns null.
                    foreach (SwitchCategory cat in this.Categories) {
                        if (innerList[cat] == node) {
                            return innerList[cat];
                        }
                        else {
                            foreach (TriStateSwitchTreeNode child in innerList[cat].Nodes) {
                                if (child == node) {
                                    return innerList[cat];
                                }
                            }
                        }
                    }
                    return null; // not found
                }
                /// <summary>
                /// <para>Description: Finds entity node associated with given Guid</para>
                /// <para>Classification: Daldaren::UI</para>
                /// </summary>
                /// <param name="entityID">ID associated with given node</param>
                /// <returns>Returns node or null if not found</returns>
                public TriStateSwitchTreeNode Find( Guid entityID ) {
                    foreach (SwitchCategory cat in this.Categories) {
                        foreach (TriStateSwitchTreeNode node in this.innerList[cat].Nodes) {
                            // Each direct child of an entity category node must carry its entity
                            // Guid in Tag, because the Tag is unboxed to Guid for the comparison.
                            if ((Guid)node.Tag == entityID)
                                return node;
                        }
                    }
                    return null;
                }
                /// <summary>
                /// <para>Description: Removes all entries from this collection</para>
                /// <para>Classification: Daldaren::UI</para>
                /// </summary>
                public void Clear() {
                    this.innerList.Clear();
                }
                /// <summary>
                /// <para>Description: Overriden to return typed enumerator</para>
                /// <para>Classification: Daldaren::UI</para>
                /// </summary>
                /// <returns>Returns a collection enumerator</returns>
                public IEnumerator<TriStateSwitchTreeNode> GetEnumerator() {
                    // Yields the category nodes in dictionary order. Display order is set later,
                    // by InsertSortedNode.
                    return this.innerList.Values.GetEnumerator();
                }
                System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
                  return GetEnumerator();
                }
            }
            #endregion
            /// <summary>
            /// Selects how GenerateVisibilityMask(VisibilityMaskType) combines node states: Visible
            /// removes the bits of unchecked switches from all ones, and Actual collects the bits
            /// of checked leaves.
            /// </summary>
            public enum VisibilityMaskType
            {
                Visible,
                Actual
            };
        } // end inner class SwitchTree.
        /// <summary>
        /// Wrapper class to support dynamic resizing of combobox content.
        /// </summary>
        public class SizedComboBox : ComboBox {
            /// <summary>
            /// <para>Description: Constructor</para>
            /// <para>Classification: Daldaren::UI</para>
            /// <para>Logic: Initializes settings.</para>
            /// </summary>
            public SizedComboBox() : base() {
                // DropDownList makes the box selection-only, so its text is always one of the
                // items.
                DropDownStyle = ComboBoxStyle.DropDownList;
            }
            /// <summary>
            /// <para>Description: Overriden from Control. Sets dropdown width then
            /// calls the base onDropDown.</para>
            /// <para>Classification: Daldaren::UI</para>
            /// </summary>
            /// <param name="e">Params for the DropDown event</param>
            protected override void OnDropDown(System.EventArgs e) {
                // The width is recomputed each time the list opens, so scheme names added since
                // the last opening still fit.
                DropDownWidth = (int)GetDropdownWidth();
                base.OnDropDown(e);
            }
            /// <summary>
            /// <para>Description: Returns dropdown width based on longest item
            /// name and width of the comboBox</para>
            /// <para>Classification: Daldaren::UI</para>
            /// </summary>
            /// <returns>Returns longest width</returns>
            private float GetDropdownWidth() {
                // Starting from the control's own width keeps the list at least as wide as the
                // box. For example, with a width of 120 and items measuring 90 and 150.6, the
                // result is 150.6, which OnDropDown truncates to 150.
                float headWidth = this.Width;
                Graphics objDrawing = this.CreateGraphics();
                foreach (object strItem in this.Items) {
                    SizeF tmpSize = objDrawing.MeasureString(strItem.ToString(), this.Font);
                    headWidth = Math.Max(headWidth, tmpSize.Width);
                }
                objDrawing.Dispose();
                return headWidth;
            }
        }
        /// <summary>
        /// InitializeVisibilitySwitchSchemeHandlers builds per-ViewType tables and subscribes to
        /// events of the scheme containers. ProcessVisibilitySwitchSchemeChanges reads those
        /// tables, updates the views, and then sets all four tables to null, so every editing
        /// session needs a fresh Initialize call first.
        /// </summary>
        internal class SwitchSchemeHelper {

            private MainFrame mainFrame;
            /// <summary>
            /// Per ViewType key: the list of scheme names that apply to that view type. Viewport
            /// schemes are keyed as the view type combined with LayoutSheetView.
            /// </summary>
            private Hashtable schemeNamesTable;
            /// <summary>
            /// Per ViewType key: the name of the scheme currently selected in a matching view, when
            /// one was found.
            /// </summary>
            private Hashtable selSchemeNameTable;
            /// <summary>
            /// Per ViewType key: true once a scheme was added, removed or renamed.
            /// </summary>
            private Hashtable schemeListChangedTable;
            /// <summary>
            /// Per ViewType key: true once a switch value inside a scheme was edited.
            /// </summary>
            private Hashtable switchSchemeValueChangedTable = new Hashtable();

            public SwitchSchemeHelper(MainFrame mainFrame) {
                this.mainFrame = mainFrame;
            }

            public void InitializeVisibilitySwitchSchemeHandlers(DisplayPropertiesBase container) {
                switchSchemeValueChangedTable = new Hashtable();
                schemeNamesTable = new Hashtable();
                selSchemeNameTable = new Hashtable();
                schemeListChangedTable = new Hashtable();
                // With no active view, the tables stay empty, so a following Process call finds
                // nothing to change.
                if (mainFrame.ActiveView == null)
                    return;

                // When nothing is selected in the dropdown, no handlers are attached; Process
                // makes the same check and also does nothing.
                if (mainFrame.VisibilitySwitches.SchemeComboBox.SelectedIndex != -1) {
                    foreach (PropertyGridListContainer gridContainer in (DisplayPropertiesCollection)container) {
                        // The switch-scheme group is found by comparing its display name with the
                        // localized label.
                        if (gridContainer.DisplayPropertyName.Equals(Strings.Text(Strings.ID.ID_SwitchSchemes))) {
                            foreach (PropertyGridListContainer schemeContainer in (DisplayPropertiesCollection)gridContainer) {
                                // In each scheme's composite property collection, index 1 holds
                                // the DisplaySwitchViewPropertiesBase. The first scheme of a
                                // container decides the ViewType key for the whole container.
                                DisplaySwitchViewPropertiesBase firstProps = ((schemeContainer[0] as CompositeDisplayProperties).CompositeProperties as DisplayPropertiesCollection)[1] as DisplaySwitchViewPropertiesBase;
                                if (firstProps != null) {
                                    ViewType vt = firstProps.View;
                                    // For example, a plan viewport setting keys as LayoutSheetView
                                    // | PlanView, which matches one of the cases in
                                    // GetNameChangeDelegate.
                                    if (firstProps.IsViewPortSetting)
                                        vt |= ViewType.LayoutSheetView;
                                    schemeListChangedTable[vt] = false;
                                    switchSchemeValueChangedTable[vt] = false;
                                    bool affectsView = false;
                                    bool isFirstScheme = false;
                                    bool foundSchemeThatAffectsView = false;
                                    foreach (CompositeDisplayProperties schemeProps in (DisplayPropertiesCollection)schemeContainer) {
                                        firstProps = ((schemeProps.CompositeProperties as DisplayPropertiesCollection)[1] as DisplaySwitchViewPropertiesBase);
                                        // Reset for each scheme, so after the loop it reflects
                                        // only the last scheme in the container.
                                        foundSchemeThatAffectsView = false;
                                        // Stops at the first DrawingView the scheme applies to.
                                        // affectsView keeps the result for the last DrawingView
                                        // examined.
                                        for (int i = 0; i < mainFrame.ChildViews.Count; i++) {
                                            BaseView view = mainFrame.ChildViews[i] as BaseView;
                                            if (view is DrawingView) {
                                                affectsView = SwitchSchemeAffectsView(view as DrawingView, firstProps);
                                                if (affectsView) {
                                                    string selSchemeName = selSchemeNameTable[vt] as string;
                                                    if (selSchemeName == null) {
                                                        DrawingView dv = view as DrawingView;
                                                        // SelectedIndex is 1-based against SchemeList,
                                                        // because item 0 of the dropdown is the all-layers
                                                        // entry. For example, index 2 with the list [A, B,
                                                        // C] records B. Only the first matching view per key
                                                        // records a name.
                                                        if (dv.VisibilitySwitchData != null && dv.VisibilitySwitchData.SelectedIndex > 0 && dv.VisibilitySwitchData.SelectedIndex <= dv.VisibilitySwitchData.SchemeList.Count) {
                                                            //ViewPort switches on selector sheet have selected scheme incorrectly recorded as blank
                                                            selSchemeName = dv.VisibilitySwitchData.SchemeList[dv.VisibilitySwitchData.SelectedIndex - 1];
                                                            selSchemeNameTable[vt] = selSchemeName;
                                                        }
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                        if (affectsView) {
                                            foundSchemeThatAffectsView = true;
                                            List<string> schemeNames = schemeNamesTable[vt] as List<string>;
                                            // isFirstScheme is set only when this container
                                            // creates the list. A later container that maps to the
                                            // same key finds the list already present and adds no
                                            // names to it.
                                            if (schemeNames == null) {
                                                isFirstScheme = true;
                                                schemeNames = new List<string>();
                                                schemeNamesTable[vt] = schemeNames;
                                            }
                                            if (isFirstScheme)
                                                schemeNames.Add(schemeProps.DisplayPropertyName);
                                            // The handler is bound to this key. For unlisted view
                                            // types GetNameChangeDelegate returns null, and adding
                                            // null leaves the event unchanged.
                                            schemeProps.NameChanged += GetNameChangeDelegate(vt);
                                        }
                                    }
                                    if (foundSchemeThatAffectsView) {
                                        ((DisplayPropertiesBase)schemeContainer).DisplayPropertiesChangedInternal += new DisplayPropertiesBase.DisplayPropertiesChangedDelegate(DisplayPropertiesChangedInternalHandler);
                                        schemeContainer.ItemAdded += new ItemAddedDelegate(SchemeAddedHandler);
                                        schemeContainer.ItemDeleted += new ItemDeletedDelegate(SchemeRemovedHandler);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            internal void ProcessVisibilitySwitchSchemeChanges(DisplayPropertiesBase container) {
                if (mainFrame.ActiveView != null) {
                    int selectedIndex = mainFrame.VisibilitySwitches.SchemeComboBox.SelectedIndex;
                    if (selectedIndex != -1) {
                        // Collects the union of keys whose list or values changed, without
                        // duplicates, so each view type is processed once.
                        ArrayList changed = new ArrayList();

                        foreach (DictionaryEntry entry in schemeListChangedTable) {
                            if ((bool)entry.Value)
                                changed.Add(entry.Key);
                        }
                        foreach (DictionaryEntry entry in switchSchemeValueChangedTable) {
                            if ((bool)entry.Value && !changed.Contains(entry.Key)) {
                                changed.Add(entry.Key);
                            }
                        }
                        foreach (ViewType vt in changed) {
                            foreach (BaseView view in mainFrame.ChildViews) {
                                ViewType viewViewType = view.ViewType;
                                bool currentView = false;
                                if (view is DrawingView) {
                                    DrawingView dv = view as DrawingView;
                                    SwitchTreeData switchTreeData = null;
                                    // A direct key match uses the view's own switch data. The view
                                    // counts as current only when it is the active view, and on a
                                    // layout sheet only when the sheet itself, not a viewport, is
                                    // active.
                                    if (viewViewType == vt) {
                                        switchTreeData = dv.VisibilitySwitchData;
                                        currentView = dv == mainFrame.ActiveView;
                                        if (currentView && dv is LayoutSheetView) {
                                            currentView = (dv as LayoutSheetView).ActiveViewPortType == ViewType.LayoutSheetView;
                                        }
                                    } else if (IsViewPort(vt) && dv is LayoutSheetView) {
                                        // if a viewport was not found, then check whether, vt needs to be a viewport
                                        foreach (LayoutSheetView.EmbeddedViewDrawingDetail viewDetail in (dv as LayoutSheetView).EmbeddedViewPrimitives) {
                                            // Matches the first embedded viewport whose view-type
                                            // bits all lie within the key. For example, a PlanView
                                            // viewport matches LayoutSheetView | PlanView, because
                                            // PlanView & key == PlanView.
                                            if ((viewDetail.viewType & vt) == viewDetail.viewType) {
                                                switchTreeData = viewDetail.VisibilitySwitchData;
                                                currentView = dv == mainFrame.ActiveView && (dv as LayoutSheetView).ActiveViewPortType == viewDetail.viewType;
                                                break;
                                            }
                                        }
                                    }
                                    if (switchTreeData != null) {
                                        // The view's scheme list is replaced wholesale with the
                                        // names gathered for this key.
                                        switchTreeData.SchemeList.Clear();
                                        switchTreeData.SchemeList.AddRange(schemeNamesTable[vt] as List<string>);
                                        // Dropdown index layout: 0 is all layers, 1 to Count are
                                        // schemes, and Count + 1 is the custom entry. An edited
                                        // value or a vanished selected name maps to Count + 1; a
                                        // surviving name maps to its position + 1. For example,
                                        // with [A, B, C] and B selected, the index is 2.
                                        if ((bool)switchSchemeValueChangedTable[vt]) {
                                            selectedIndex = (schemeNamesTable[vt] as List<string>).Count + 1;
                                        } else if (selSchemeNameTable[vt] != null) {
                                            int changeMaskIndex = (schemeNamesTable[vt] as List<string>).IndexOf(selSchemeNameTable[vt] as string);
                                            if (changeMaskIndex != -1) {
                                                selectedIndex = changeMaskIndex + 1;
                                            } else {
                                                selectedIndex = (schemeNamesTable[vt] as List<string>).Count + 1;
                                            }
                                        } else if (selectedIndex != 0) {
                                            selectedIndex = (schemeNamesTable[vt] as List<string>).Count + 1;
                                        }
                                        switchTreeData.SelectedIndex = selectedIndex;
                                        // Only the active view or viewport refreshes the dropdown;
                                        // the other views just store the new list and index.
                                        if (currentView) {
                                            mainFrame.VisibilitySwitches.InitializeVisibilitySwitchDropdown(schemeNamesTable[vt] as List<string>, selectedIndex);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Clearing the tables ends the session; the next session starts with
                // InitializeVisibilitySwitchSchemeHandlers.
                switchSchemeValueChangedTable = null;
                schemeNamesTable = null;
                selSchemeNameTable = null;
                schemeListChangedTable = null;
            }

            private bool IsViewPort(ViewType viewType) {
                // True when the LayoutSheetView bit is set together with at least one other bit.
                // LayoutSheetView | Elevation gives true, while LayoutSheetView alone or PlanView
                // alone gives false.
                return (viewType & ViewType.LayoutSheetView) == ViewType.LayoutSheetView && viewType != ViewType.LayoutSheetView ;
            }
            private bool SwitchSchemeAffectsView(DrawingView view, DisplaySwitchViewPropertiesBase dispSwitchProps) {
                bool result = false;
                if (view != null && dispSwitchProps != null) {
                    // A layout sheet accepts schemes for the sheet itself as well as any viewport
                    // scheme. Other views accept only a non-viewport scheme of exactly their own
                    // ViewType.
                    if (view is LayoutSheetView) {
                        if (dispSwitchProps.View == ViewType.LayoutSheetView || dispSwitchProps.IsViewPortSetting) {
                            result = true;
                        }
                    } else if (!dispSwitchProps.IsViewPortSetting && dispSwitchProps.View == view.ViewType) {
                        result = true;
                    }
                }
                return result;
            }

            private void DisplaySwitchScheme_NameChanged(ViewType viewType, string newName, string oldName) {
                // A rename removes the old name and appends the new one, so the renamed scheme
                // moves to the end of the list. A selected scheme keeps its selection under the
                // new name.
                schemeListChangedTable[viewType] = true;
                if (oldName.Equals(selSchemeNameTable[viewType] as string)) {
                    selSchemeNameTable[viewType] = newName;
                }
                if (schemeNamesTable[viewType] != null) {
                    (schemeNamesTable[viewType] as List<string>).Remove(oldName);
                    (schemeNamesTable[viewType] as List<string>).Add(newName);
                }
            }
            private void DisplayPropertiesChangedInternalHandler(DisplayPropertiesBase container, object component, PropertyDescriptor descr) {
                // Every property change except the on/off switch, identified by its localized
                // display name, counts as a change to the scheme's values.
                bool isVisMaskMember = descr.DisplayName != Strings.Text(Strings.ID.ID_SwitchesOnOrOff);
                if (isVisMaskMember) {
                    // The key is derived the same way as in the initialize loop, so flags set here
                    // line up with the entries that Process reads.
                    DisplaySwitchViewPropertiesBase firstProps = ((component as CompositeDisplayProperties).CompositeProperties as DisplayPropertiesCollection)[1] as DisplaySwitchViewPropertiesBase;
                    ViewType vt = firstProps.View;
                    if (firstProps.IsViewPortSetting)
                        vt |= ViewType.LayoutSheetView;

                    switchSchemeValueChangedTable[vt] = true;
                }
            }

            private void SchemeAddedHandler(IDisplayProperties schemeProps) {
                DisplaySwitchViewPropertiesBase firstProps = ((schemeProps as CompositeDisplayProperties).CompositeProperties as DisplayPropertiesCollection)[1] as DisplaySwitchViewPropertiesBase;
                ViewType vt = firstProps.View;
                if (firstProps.IsViewPortSetting)
                    vt |= ViewType.LayoutSheetView;

                schemeListChangedTable[vt] = true;
                // Only tree-style properties can be renamed, so the rename handler is attached
                // only to those.
                if (schemeProps is IDisplayPropertiesTree)
                    (schemeProps as IDisplayPropertiesTree).NameChanged += GetNameChangeDelegate(vt);

                // The key must already have a name list from initialization. The name is appended
                // only if it is not already listed.
                if (!(schemeNamesTable[vt] as List<string>).Contains(schemeProps.DisplayPropertyName)) {
                    (schemeNamesTable[vt] as List<string>).Add(schemeProps.DisplayPropertyName);
                }
            }

            private void SchemeRemovedHandler(IDisplayProperties schemeProps) {
                DisplaySwitchViewPropertiesBase firstProps = ((schemeProps as CompositeDisplayProperties).CompositeProperties as DisplayPropertiesCollection)[1] as DisplaySwitchViewPropertiesBase;
                ViewType vt = firstProps.View;
                if (firstProps.IsViewPortSetting)
                    vt |= ViewType.LayoutSheetView;

                schemeListChangedTable[vt] = true;
                // Marks the list as changed even when the name was not listed, so Process still
                // rewrites the views' scheme lists.
                if ((schemeNamesTable[vt] as List<string>).Contains(schemeProps.DisplayPropertyName)) {
                    (schemeNamesTable[vt] as List<string>).Remove(schemeProps.DisplayPropertyName);
                }
            }

            private NameChangedDelegate GetNameChangeDelegate(ViewType viewType) {
                // NameChangedDelegate carries only the two names, so each key gets its own wrapper
                // method that supplies its ViewType. BOM, Script and any unlisted combination
                // return null, which leaves renames for those keys untracked.
                NameChangedDelegate result = null;
                switch (viewType) {
                    case ViewType.PlanView:
                        result = new NameChangedDelegate(DisplaySwitchScheme_NameChanged_PlanView);
                        break;
                    case ViewType.Elevation:
                        result = new NameChangedDelegate(DisplaySwitchScheme_NameChanged_Elevation);
                        break;
                    case ViewType.ProjectionView:
                        result = new NameChangedDelegate(DisplaySwitchScheme_NameChanged_Projection);
                        break;
                    case ViewType.DrawingDisplay:
                        result = new NameChangedDelegate(DisplaySwitchScheme_NameChanged_VectorBased);
                        break;
                    case ViewType.LayoutSheetView:
                        result = new NameChangedDelegate(DisplaySwitchScheme_NameChanged_LayoutSheet);
                        break;
                    case ViewType.LayoutSheetView | ViewType.PlanView:
                        result = new NameChangedDelegate(DisplaySwitchScheme_NameChanged_ViewPortPlan);
                        break;
                    case ViewType.LayoutSheetView | ViewType.Elevation:
                        result = new NameChangedDelegate(DisplaySwitchScheme_NameChanged_ViewPortElevation);
                        break;
                    case ViewType.LayoutSheetView | ViewType.ProjectionView:
                        result = new NameChangedDelegate(DisplaySwitchScheme_NameChanged_ViewPortProjection);
                        break;
                    case ViewType.BOM:
                    case ViewType.Script:
                    default:
                        break;
                }
                return result;
            }

            /// <summary>
            /// Each wrapper below forwards to DisplaySwitchScheme_NameChanged with the fixed key
            /// named in its case of GetNameChangeDelegate.
            /// </summary>
            private void DisplaySwitchScheme_NameChanged_PlanView(string newName, string oldName) {
                DisplaySwitchScheme_NameChanged(ViewType.PlanView, newName, oldName);
            }
            private void DisplaySwitchScheme_NameChanged_Elevation(string newName, string oldName) {
                DisplaySwitchScheme_NameChanged(ViewType.Elevation, newName, oldName);
            }
            private void DisplaySwitchScheme_NameChanged_LayoutSheet(string newName, string oldName) {
                DisplaySwitchScheme_NameChanged(ViewType.LayoutSheetView, newName, oldName);
            }
            private void DisplaySwitchScheme_NameChanged_Projection(string newName, string oldName) {
                DisplaySwitchScheme_NameChanged(ViewType.ProjectionView, newName, oldName);
            }
            private void DisplaySwitchScheme_NameChanged_VectorBased(string newName, string oldName) {
                DisplaySwitchScheme_NameChanged(ViewType.DrawingDisplay, newName, oldName);
            }
            private void DisplaySwitchScheme_NameChanged_ViewPortPlan(string newName, string oldName) {
                DisplaySwitchScheme_NameChanged(ViewType.LayoutSheetView | ViewType.PlanView, newName, oldName);
            }
            private void DisplaySwitchScheme_NameChanged_ViewPortElevation(string newName, string oldName) {
                DisplaySwitchScheme_NameChanged(ViewType.LayoutSheetView | ViewType.Elevation, newName, oldName);
            }
            private void DisplaySwitchScheme_NameChanged_ViewPortProjection(string newName, string oldName) {
                DisplaySwitchScheme_NameChanged(ViewType.LayoutSheetView | ViewType.ProjectionView, newName, oldName);
            }
        }
        public bool HasVisibilitySwitchFavorites {
            get {
                // Null means no favorites were ever stored. An empty array counts as having
                // favorites.
                return ApplicationFrame.UISettings.VisibilitySwitchFavorites != null;
            }
        }

        public IEnumerable<VisibilityFavorite> SwitchFavorites {
            get {
                if (HasVisibilitySwitchFavorites) {
                    return ApplicationFrame.UISettings.VisibilitySwitchFavorites;
                } else {
                    // Never returns null, so callers can enumerate the result without checking.
                    return Enumerable.Empty<VisibilityFavorite>();
                }
            }
        }
        /// <summary>
        /// <para>Method Type: Public </para>
        /// <para>Description: Adds the given favorite to the stored visibility switch favorites.</para>
        /// <para>Classification: Daldaren::UI</para>
        /// </summary>
        public void AddVisibilitySwitchFavorite(VisibilityFavorite newFavorite) {
            // A new array is built and assigned back, so UISettings receives the whole list
            // through its setter rather than through an in-place change.
            List<VisibilityFavorite> tmp = new List<VisibilityFavorite>();
            if (HasVisibilitySwitchFavorites)
                tmp.AddRange(ApplicationFrame.UISettings.VisibilitySwitchFavorites);
            tmp.Add(newFavorite);

            ApplicationFrame.UISettings.VisibilitySwitchFavorites = tmp.ToArray();
        }

        public void ClearVisibilitySwitchFavorites(ViewType removeViewType) {
            List<VisibilityFavorite> tmp = new List<VisibilityFavorite>();
            if (HasVisibilitySwitchFavorites)
                tmp.AddRange(ApplicationFrame.UISettings.VisibilitySwitchFavorites);
            // Removes favorites whose ViewType equals the argument exactly, unlike the bitwise
            // overlap tests used elsewhere. The loop runs backwards so that RemoveAt does not
            // shift entries still to be checked.
            for (int i = tmp.Count - 1; i >= 0; i--)
                if (tmp[i].ViewType == removeViewType)
                    tmp.RemoveAt(i);

            // Always assigns an array, even an empty one, so HasVisibilitySwitchFavorites is true
            // afterwards.
            ApplicationFrame.UISettings.VisibilitySwitchFavorites = tmp.ToArray();
        }

        private void ResetFavoriteButtons(ViewType viewType) {
            foreach (VisibilityFavorite vf in SwitchFavorites) {
                // Only the IsActive flags change here. The buttons show the change once
                // UpdateFavoriteButtons rebuilds the strip.
                if ((vf.FavoriteSwitches.ViewType & viewType) != 0)
                    vf.IsActive = false;
            }
        }
        public void UpdateFavoriteButtons(ViewType viewType) {
            // Layout is suspended while all buttons are discarded and recreated, then resumed once
            // at the end.
            toolStripFavorites.SuspendLayout();

            toolStripFavorites.Items.Clear();
            int buttonCount = 0;
            foreach (VisibilityFavorite vf in SwitchFavorites) {
                // A favorite is shown when its view type shares any bit with the requested one, so
                // a combined view type matches each of its parts.
                if ((vf.FavoriteSwitches.ViewType & viewType) != 0) {
                    buttonCount++;
                    // Buttons are labelled 1, 2, 3 in enumeration order, and the favorite's name
                    // goes in the tooltip.
                    System.Windows.Forms.ToolStripButton tsb = new System.Windows.Forms.ToolStripButton(buttonCount.ToString());
                    tsb.ToolTipText = vf.Name;
                    // The Tag carries the favorite to VisibilityFavoriteButton_Click.
                    tsb.Tag = vf;
                    tsb.Checked = vf.IsActive;
                    tsb.Click += VisibilityFavoriteButton_Click;
                    toolStripFavorites.Items.Add(tsb);
                }
            }
            // With no matching favorites, the strip is hidden.
            toolStripFavorites.Visible = buttonCount > 0;
            toolStripFavorites.ResumeLayout();
        }
        private void UdpateFavoriteRuntimeMasks(VisibilityFavorite visibilityFavorite) {
            // The masks are computed only while MaskAffected is zero, and stored only when the
            // aggregation affects some switch. A favorite that matches no switches is therefore
            // recomputed on every click.
            if (visibilityFavorite.MaskAffected.IsZero) {
                var rootSwitches = GlobalDrawingDataUtils.GetSwitchRuntimeDrawingData(visibilityFavorite.ViewType );
                Mask maskAffected = Mask.Zero;
                Mask maskOn = Mask.Zero;
                Mask maskOff = Mask.Zero;
                VisibilityUtilities.AggregateSwitchInfoMasks(visibilityFavorite.FavoriteSwitches, rootSwitches, ref maskAffected, ref maskOn, ref maskOff);
                if (!maskAffected.IsZero) {
                    visibilityFavorite.MaskAffected = maskAffected;
                    visibilityFavorite.MaskStateOn = maskOn;
                    visibilityFavorite.MaskStateOff = maskOff;
                }
            }

        }
        private void VisibilityFavoriteButton_Click(object sender, EventArgs e) {
            ToolStripButton tsb = (ToolStripButton)sender;
            // The checked state is toggled here by hand, and the new state is copied into the
            // favorite.
            bool newState = !tsb.Checked;
            tsb.Checked = newState;

            VisibilityFavorite visibilityFavorite = (VisibilityFavorite)tsb.Tag;
            visibilityFavorite.IsActive = newState;
            // The Visible mask is the starting point that gets modified. The Actual mask is kept
            // as the restore point.
            Mask visibilityMask = visibilityTree.GenerateVisibilityMask();
            Mask actualMask = visibilityTree.GenerateVisibilityMask(VisibilitySwitches.SwitchTree.VisibilityMaskType.Actual);
            Mask tempMask = visibilityMask;
            Mask maskState = Mask.Zero;
            Mask maskStateNot = Mask.Zero;

            // The runtime masks must exist before ApplyMaskFavorite or RestoreMaskFavorite read
            // them.
            UdpateFavoriteRuntimeMasks(visibilityFavorite);

            if (newState) {
                // The switch state from before activation is saved, so turning the favorite off
                // later can restore it.
                visibilityFavorite.MaskRestore = actualMask;
                visibilityFavorite.ApplyMaskFavorite(ref tempMask);
                maskState = visibilityFavorite.MaskStateOn;
                maskStateNot = visibilityFavorite.MaskStateOff;
            } else {
                visibilityFavorite.RestoreMaskFavorite(ref tempMask);
                // Turning the favorite off swaps the roles of the on and off masks.
                maskState = visibilityFavorite.MaskStateOff;
                maskStateNot = visibilityFavorite.MaskStateOn;
            }

            // The view is updated only when applying or restoring the favorite actually changed
            // the mask.
            if (visibilityMask != tempMask)
                ((DrawingView)(object)mainFrame.ActiveView).UpdateCustomSwitchTreeDataFromMask(tempMask, maskState, maskStateNot);
        }



        /// <summary>
        /// <para>Description: Maintains collection of switches for display
        ///          in this tab.</para>
        /// <para>Classification: Daldaren::UI</para>
        /// </summary>
        public SwitchTree VisibilityTree {
            get { return visibilityTree; }
        }

      /// <summary>
      /// <para>Description: Element relating the visibility switches to the current view scheme</para>
      /// <para>Classification: Daldaren::UI</para>
      /// </summary>
      public ComboBox SchemeComboBox {
        get { return schemeComboBox; }
      }
      /// <summary>
      /// <para>Description: Returns switchnode based on the fullpath of the given node.</para>
      /// <para>Classification: Daldaren::UI</para>
      /// </summary>
      /// <param name="currSwitchNode">Valid TriStateSwitchTreeNode.</param>
      /// <returns>SwitchInfo attached to given node.</returns>
      public Daldaren.Shared.SwitchInfo GetSwitchInfoFromNode(TriStateSwitchTreeNode currSwitchNode) {
          Daldaren.Shared.SwitchInfo switchInfo = null;
          if (this.mainFrame.ActiveView != null) {
              // The active view must be a DrawingView for this cast.
              DrawingView dv = (DrawingView)(object)mainFrame.ActiveView;
              // A switch collection is rebuilt from the view's switch data on every call.
              Daldaren.Shared.SwitchInfoCollection switchInfoCollection = SwitchInfoCollection.FromRuntimeDrawingData(dv.VisibilitySwitchData.ToRuntimeDrawingData(dv.ViewType));
              string uniqueSwitchIdentifier = currSwitchNode.FullPath;
              // FullPath joins node texts with the tree's path separator, which defaults to a
              // backslash, matching the separator passed here. For example, a node Walls under
              // Structure is looked up as Structure\Walls.
              switchInfo = switchInfoCollection.GetLeafGraph(uniqueSwitchIdentifier, "\\");
          }
        // Returns null when there is no active view, or when GetLeafGraph returns null.
        return switchInfo;

      }


      /// <summary>
        /// <para>Description: Sorts the switch tree view.</para>
        /// <para>Classification: Daldaren::UI</para>
        /// </summary>
        internal void UpdateTreeSortOrder(VisibilitySwitchUserState userSwitchOrderState) {
            // The category order is changed before PopulateNodes rebuilds the root level, so the
            // rebuild uses the new order.
            SetDefaultSwitchOrder(userSwitchOrderState);
            visibilityTree.PopulateNodes();
        }

        /// <summary>
        /// <para>Description: Populates the tree view with updated switch info.</para>
        /// <para>Classification: Daldaren::UI</para>
        /// </summary>
        public void RefreshSwitchNodes() {
            visibilityTree.PopulateNodes();
            // ClearSwitchNodes hides the tree, so a refresh shows it again.
            if (!visibilityTree.Visible) {
                visibilityTree.Show();
            }
            // Requires an active view, which is dereferenced here without a check.
            UpdateFavoriteButtons(mainFrame.ActiveView.ViewType);
        }

        /// <summary>
        /// <para>Description: Clears the nodes in this tree.</para>
        /// <para>Classification: Daldaren::UI</para>
        /// </summary>
        public void ClearSwitchNodes() {
            schemeComboBox.Items.Clear(  );
            // The dropdown stays disabled until InitializeVisibilitySwitchDropdown receives a
            // non-empty scheme list.
            schemeComboBox.Enabled = false;
            UpdateFavoriteButtons(ViewType.None);
            visibilityTree.Nodes.Clear(  );
            // The selected node is cleared and released after the roots are removed, so no stale
            // selection remains.
            if (visibilityTree.SelectedNode != null) {
                ((TriStateSwitchTreeNode)visibilityTree.SelectedNode).Clear();
                visibilityTree.SelectedNode = null;
            }
            // Entity nodes and per-view-type mask nodes are both cleared, so the next population
            // starts empty.
            if (visibilityTree.EntityVisibilityNodes != null)
                visibilityTree.EntityVisibilityNodes.Clear();
            visibilityTree.ClearEntityNodes();
            // The tree stays hidden until RefreshSwitchNodes shows it again.
            visibilityTree.Hide();
        }
        /// <summary>
        /// Created once, on first use, from the font of the application's switch tree, and shared
        /// by every modifier-switch node. A later change to that tree's font is not picked up.
        /// </summary>
        private static Font _fontModifierSwitch;
        private static Font FontModifierSwitch
        {
            get
            {
                if (_fontModifierSwitch == null) {
                    _fontModifierSwitch = new Font(ApplicationFrame.Instance.SwitchTree.Font, FontStyle.Italic);
                }
                return _fontModifierSwitch;
            }
        }
        internal static TriStateSwitchTreeNode CreateTreeNode(RuntimeDrawingData data) {
            TriStateSwitchTreeNode node = new TriStateSwitchTreeNode(data.Name);
            node.Tag = data.Mask;
            // Checked is true only for status 1. Status is cast from the same integer, so
            // CheckedStatus values must line up with the CheckStatus members.
            node.Checked = (data.CheckedStatus == 1);
            node.Status = (CheckStatus)data.CheckedStatus;
            node.Category = data.Category;
            node.SubCategory = data.SubCategory;
            node.SlaveMask = data.SlaveMask;
            node.NoSwitchMask = data.NoSwitchMask;
            node.PseudoLeafNode = data.PseudoLeafNode;
            node.ToolTipText = data.HelpText;
            // Italic is used only when every bit of the node's mask lies inside ModifierSwitches.
            // For example, with ModifierSwitches 0b1100, a mask of 0b0100 is italic and 0b0110 is
            // not.
            if ((Types.ModifierSwitches & data.Mask) == data.Mask) {
                node.NodeFont = FontModifierSwitch;
            }
            return node;
        }
        /// <summary>
        /// <para>Description: Spawns a new TriStateSwitchNode and recursively
        ///          does this for all of the switch information within.</para>
        /// <para>classification: Daldaren::UI</para>
        /// </summary>
        /// <param name="data">Data to use for generation of nodes</param>
        /// <returns>Node with all of its sub nodes</returns>
        internal static TriStateSwitchTreeNode GenerateTreeNodeRecursive(RuntimeDrawingData data) {
            // Builds depth-first. Each child subtree is complete before AddSorted places it under
            // its parent.
            TriStateSwitchTreeNode node = CreateTreeNode(data);
            if (node != null & data.SubTypes != null) {
                foreach (RuntimeDrawingData info in data.SubTypes) {
                    TriStateSwitchTreeNode subNode = GenerateTreeNodeRecursive(info);
                    node.AddSorted(subNode);
                }
            }
            return node;
        }
        /// <summary>
        /// <para>Description: Initializes the dropdown for switch schemes</para>
        /// <para>Classification: Daldaren::UI</para>
        /// </summary>
        /// <param name="schemes">List of all schemes</param>
        /// <param name="index">Selected Index</param>
        internal void InitializeVisibilitySwitchDropdown( List<string> schemes,
                                                          int index ) {   
            // The flag guards against re-entry and also makes SchemeDropdown_SelectedIndexChanged
            // ignore the SelectedIndex assignment below.
            if (!initializingComboBox) {
                initializingComboBox = true;
                // A null or empty list leaves the dropdown untouched, including its enabled state.
                if (schemes != null && schemes.Count > 0) {
                    // The index is clamped to the last item. For example, three schemes give five
                    // items (all layers, three schemes, miscellaneous), and any index above 4
                    // becomes 4.
                    index = Math.Min(index, (schemes.Count + 1));
                    schemeComboBox.BeginUpdate();
                    schemeComboBox.Items.Clear();
                    // Item 0 is the all-layers entry and the last item is the miscellaneous, or
                    // custom, entry. This is why scheme indexes elsewhere are offset by one.
                    schemeComboBox.Items.Add(Strings.Text(Strings.ID.ID_SetupAllLayers));
                    schemeComboBox.Items.AddRange(schemes.ToArray(  ));
                    schemeComboBox.Items.Add(Strings.Text(Strings.ID.ID_MiscellaneousSchemes));
                    schemeComboBox.SelectedIndex = index;
                    schemeComboBox.EndUpdate();
                    schemeComboBox.Enabled = true;
                }
                initializingComboBox = false;
            }
        }

        #region Fields
        /// <summary>
        /// <para>Description: Main application frame.</para>
        /// <para>Classification: Daldaren::UI</para>
        /// </summary>
        MainFrame mainFrame;
        const char SectionDelim = '|';

        /// <summary>
        /// <para>Description: Tree view of the switches shown in this tab.</para>
        /// <para>Classification: Daldaren::UI</para>
        /// </summary>
        private SwitchTree visibilityTree  ;
        /// <summary>
        /// <para>Description: Combobox reference for access to different schemes.</para>
        /// <para>Classification: Daldaren::UI</para>
        /// </summary>
        private SizedComboBox schemeComboBox;

        private System.Windows.Forms.ToolStrip toolStripFavorites;
        /// <summary>
        /// Set only while InitializeVisibilitySwitchDropdown fills the dropdown, so selection
        /// changes made there do not act on the view.
        /// </summary>
        private bool initializingComboBox = false;
        #endregion

        #region Constructors
        /// <summary>
        /// <para>Description: Constructor</para>
        /// <para>Classification: Daldaren::UI</para>
        /// <para>Logic: Initializes variables and sets initial state.</para>
        /// </summary>
        public VisibilitySwitches() {
            // Only the designer panels exist after construction; Initialize must be called next.
            InitializeComponent();
        }
        /// <summary>
        /// <para>Description: Initializes this container and all components within it</para>
        /// <para>Classification: Daldaren::UI</para>
        /// </summary>
        /// <param name="frm">MainFrame object.</param>
        public void Initialize(MainFrame frm) {
            this.SuspendLayout(  );
            this.mainFrame         = frm;
            this.visibilityTree    = new SwitchTree();
            schemeComboBox = new SizedComboBox();

            this.visibilityTree.Dock  = DockStyle.Fill;
            // Assigning Parent places the tree inside the panel that fills the space below the
            // tool area.
            this.visibilityTree.Parent = panelSwitchTree;

            this.schemeComboBox.Dock = DockStyle.Fill;
            this.schemeComboBox.FormattingEnabled = true;
            this.schemeComboBox.Parent = panelToolArea;

            this.toolStripFavorites = new System.Windows.Forms.ToolStrip();
            this.toolStripFavorites.Dock = DockStyle.Left;
            // 
            // toolStripFavorites
            // 
            this.toolStripFavorites.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStripFavorites.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripFavorites.Parent = panelToolArea;

            // In the viewer application the tool area is hidden, which hides both the scheme
            // dropdown and the favorites strip.
            this.panelToolArea.Visible = !SecurityChecker.IsViewerApplication;
            this.visibilityTree.Initialize(frm);
            this.Text = this.visibilityTree.Text;
            // The control adds itself to the frame's controls.
            frm.Controls.Add(this);
            this.visibilityTree.MouseDown +=       VisibilitySwitches_MouseDown;
            visibilityTree.AfterCheck += VisibilityTree_AfterCheck;
            this.ResumeLayout(  );
            // At startup, the first saved state for PlanView supplies the category order.
            if (ApplicationFrame.UISettings.VisibilityControlStates != null) {
                foreach (VisibilitySwitchUserState visControlState in ApplicationFrame.UISettings.VisibilityControlStates) {
                    if (visControlState.ViewType == ViewType.PlanView) {
                        VisibilitySwitches.SetDefaultSwitchOrder(visControlState);
                        break;
                    }
                }
            }
        }

        private static void SetDefaultSwitchOrder(VisibilitySwitchUserState userSwitchOrderState) {
            Enum.GetValues( typeof( SwitchCategory ) );
            // Becomes true as soon as any category has a non-zero user sort order.
            bool switchSequence = false;
            int num = TriStateSwitchTreeNode.SwitchCategorySortOrder.Length;
            int[] sortOrderArray = new int[num];
            for (int i = 0; i < num; i++) {
                int currSortOrder = 0;
                // Categories without saved state sort as 0.
                VisibilitySwitchNodeState nodeState = userSwitchOrderState.Find(TriStateSwitchTreeNode.SwitchCategorySortOrder[i]);
                if (nodeState != null)
                    currSortOrder = nodeState.SortOrder;
                switchSequence |= currSortOrder != 0;
                sortOrderArray[i] = currSortOrder;
            }
            if (switchSequence) {
                // Sorts the shared static category array by the user's numbers, so later sorting
                // of nodes sees the new order. For example, categories [A, B, C] with orders [2,
                // 0, 1] become [B, C, A]. When every order is 0 the array is left unchanged.
                Array.Sort(sortOrderArray, TriStateSwitchTreeNode.SwitchCategorySortOrder);
            }
        }

        #endregion
        void VisibilitySwitches_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            if( e.Button == MouseButtons.Right && mainFrame.ActiveView != null ) {
                // A right click selects the node under the cursor before the menu opens, so menu
                // commands act on that node.
                TreeNode clickedNode = visibilityTree.GetNodeAt( e.Location );
                if (clickedNode != null) {
                    visibilityTree.SelectedNode = clickedNode;
                }
                // Unless system trace is on, nodes whose own text or whose parent's text contains
                // the localized Managers label get no menu.
                if (!SecurityChecker.IsSystemTrace) {
                    string managerText = Strings.Text(Strings.ID.ID_Managers);
                    if (clickedNode != null) {
                        if (clickedNode.Text.Contains(managerText) || (clickedNode.Parent != null && clickedNode.Parent.Text.Contains(managerText)))
                            return;
                    }
                }
                // The menu holds a single Switches entry, and its submenu items come from the
                // visibility manager.
                CommandArray ca = new CommandArray();
                // combined switch command + new visibility context menu commands
                Command cmd = new Command(new CommandDefinition(-1,
                                                           LocalCommands.NoCommand.ToString(),
                                                           new Guid("FF50E491-56C6-4B04-92A7-AFAA02F66CCC"),
                                                           Strings.ID.ID_Switches,
                                                           ""),
                                                           ViewType.ALL_2D_3D_BOTH,
                                                           MenuCategories.VisibilitySwitches,
                                                           BarCategories.All,
                                                           0,
                                                           0);
                ca.Add(cmd);

                foreach (Command subCommand in mainFrame.VisibilityManager.GetVisibilitySwitchSubCommands()) {
                    // Every sub-command is given the visibility-switches menu category before
                    // being attached.
                    subCommand.MenuCategory = MenuCategories.VisibilitySwitches;
                    cmd.ContextCommands.Add(subCommand);
                }
                // The cursor position is converted to the active view's client coordinates,
                // because the popup is created for that view rather than for the tree.
                Point location = mainFrame.ActiveView.PointToClient(Cursor.Position);
                mainFrame.CommandUI.CreatePopupMenuFromCommands(location, mainFrame.ActiveView, ca);
            }
        }

        private void VisibilityTree_AfterCheck(object sender, TreeViewEventArgs e) {
            // Any check in the tree marks the selection as custom. SwitchTree has already updated
            // the mask by the time this runs.
            SetDropdownToCustom();
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            // Subscribing here means schemeComboBox must already exist when Load fires, so
            // Initialize has to run before the control loads.
            this.schemeComboBox.SelectedIndexChanged += new EventHandler(SchemeDropdown_SelectedIndexChanged);
        }
        /// <summary>
        /// <para>Description: Event handler for when the schemes dropdown has changed</para>
        /// <para>Classification: Daldaren::UI</para>
        /// </summary>
        /// <param name="sender">Control where the event was called from.</param>
        /// <param name="e">Arguments for the event.</param>
        private void SchemeDropdown_SelectedIndexChanged(object sender, EventArgs e) {
            // Changes made while InitializeVisibilitySwitchDropdown is filling the dropdown are
            // ignored.
            if (initializingComboBox == false) {
                if (mainFrame.ActiveView != null && mainFrame.ActiveView is DrawingView) {
                    Cursor oldCursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    DrawingView drawingView = mainFrame.ActiveView as DrawingView;
                    // The index is stored in the view's switch data before any other action, so
                    // even the custom entry is remembered for the view.
                    drawingView.VisibilitySwitchData.SelectedIndex = schemeComboBox.SelectedIndex;
                    Daldaren.Interfaces.IViewRouter viewRouter = drawingView.ViewRouter;
                    // Choosing the last, custom entry only records the index; all other entries
                    // rebuild the switch state.
                    if (schemeComboBox.SelectedIndex != (schemeComboBox.Items.Count - 1)) {
                        // Picking a scheme or all layers turns off every favorite that overlaps
                        // this view type.
                        ResetFavoriteButtons(mainFrame.ActiveView.ViewType);
                        if (schemeComboBox.SelectedIndex != 0) {
                            string switchScheme = schemeComboBox.SelectedItem.ToString();
                            if (switchScheme.Length > 0) {
                                ViewType vt = drawingView.ViewType;
                                // On a layout sheet the scheme key includes the active viewport
                                // type, matching the keys used by SwitchSchemeHelper.
                                if (vt == ViewType.LayoutSheetView) {
                                    vt |= (drawingView as LayoutSheetView).ActiveViewPortType;
                                }
                                // The job tree flag is turned off for the duration of the scheme
                                // update and then set back to its earlier value.
                                bool oldState = mainFrame.JobTree.UseActiveMdiChildViewType;
                                mainFrame.JobTree.UseActiveMdiChildViewType = false;
                                viewRouter.UpdateSwitchesToMatchScheme(vt, switchScheme);
                                mainFrame.JobTree.UseActiveMdiChildViewType = oldState;
                            }
                        } else {
                            // Index 0 means all layers: custom visibility is removed and the
                            // switch tree is rebuilt, viewport switch data is refreshed when a
                            // viewport is active, and then the nodes and the drawing are redrawn.
                            drawingView.UpdateSwitchTreeImmediately = true;
                            viewRouter.RemoveCustomLevelVisibility();
                            drawingView.UpdateSwitchesTree(false);
                            if (viewRouter.ViewType == ViewType.LayoutSheetView) {
                                if ((mainFrame.ActiveView as LayoutSheetView).ActiveViewPortType != ViewType.LayoutSheetView) {
                                    (drawingView as LayoutSheetView).UpdateViewPortSwitchInfo();
                                }
                            }
                            RefreshSwitchNodes();
                            drawingView.DoRefresh();
                        }
                    }
                    Cursor.Current = oldCursor;
                }
                else {
                    // Without a drawing view there are no schemes to offer, so the list is
                    // emptied.
                    this.schemeComboBox.Items.Clear();
                }
            }
        }
        /// <summary>
        /// Changes the scheme combobox index to custom.
        /// </summary>
        public void SetDropdownToCustom() {
            // Setting SelectedIndex raises SelectedIndexChanged. For the last entry that handler
            // only stores the index, so this call leaves the switches themselves unchanged.
            if (schemeComboBox.Enabled && !(schemeComboBox.SelectedItem.ToString().Equals(Strings.Text(Strings.ID.ID_MiscellaneousSchemes)))) {
                schemeComboBox.SelectedIndex = schemeComboBox.Items.Count - 1;
            }
        }
        /// <summary>
        /// <para>Description: Cleans up resources used.</para>
        /// <para>Classification: Daldaren::UI</para>
        /// </summary>
        /// <param name="disposing">True if managed objects should be disyposed.</param>
        protected override void Dispose(bool disposing) {
            // Only the designer container is disposed here. The font shared by modifier-switch
            // nodes is static and outlives this control.
            if (disposing && (components != null)) {
                components.Dispose( );
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// <para>Description: Container object for the switch tree.</para>
        /// <para>Classification: Daldaren::UI</para>
        /// </summary>
        private System.Windows.Forms.Panel panelSwitchTree;
        /// <summary>
        /// <para>Description: Container object for tool buttons at top of panel.</para>
        /// <para>Classification: Daldaren::UI</para>
        /// </summary>
        private System.Windows.Forms.Panel panelToolArea;
        /// <summary>
        /// <para>Description: Required designer variable.</para>
        /// <para>Classification: Daldaren::UI</para>
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// <para>Description: Required method for Designer support - do not modify
        ///          the contents of this method with the code editor.</para>
        /// <para>Classification: Daldaren::UI</para>
        /// <para>Logic: Initializes the designer objects.</para>
        /// </summary>
        private void InitializeComponent() {
            this.panelSwitchTree = new System.Windows.Forms.Panel();
            this.panelToolArea = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panelSwitchTree
            // 
            this.panelSwitchTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSwitchTree.Location = new System.Drawing.Point(0, 24);
            this.panelSwitchTree.Name = "panelSwitchTree";
            this.panelSwitchTree.Size = new System.Drawing.Size(240, 216);
            this.panelSwitchTree.TabIndex = 0;
            // 
            // panelToolArea
            // 
            this.panelToolArea.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelToolArea.Location = new System.Drawing.Point(0, 0);
            this.panelToolArea.Name = "panelToolArea";
            this.panelToolArea.Size = new System.Drawing.Size(240, 24);
            this.panelToolArea.TabIndex = 1;
            // 
            // VisibilitySwitches
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelSwitchTree);
            this.Controls.Add(this.panelToolArea);
            this.Name = "VisibilitySwitches";
            this.Size = new System.Drawing.Size(240, 240);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
