using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessLogic.DataCollation;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using System.Windows.Input;
using ActiproSoftware.Windows.Media;

namespace LormeNix.Reporting.View.Viewer
{
    /// <SUMMARY>
    /// Interaction logic for FlowNodeDiagram.xaml
    /// </SUMMARY>
    public partial class FlowNodeDiagram
    {
        #region Dependency property registration

        public static readonly DependencyProperty SelectedFlowNodeProperty = DependencyProperty.Register(
            "SelectedFlowNode", typeof(CollationFlowNode),
            typeof(FlowNodeDiagram));

        public static readonly DependencyProperty CollationFlowProperty =
            DependencyProperty.Register(
                "CollationFlow",
                typeof(CollationFlow),
                typeof(FlowNodeDiagram));

        public static readonly DependencyProperty IsMouseOverLeafProperty =
            DependencyProperty.RegisterAttached("IsMouseOverLeaf", typeof(bool), typeof(FlowNodeDiagram));

        #endregion

        public delegate void FlowDiagramChangedHandler(CollationFlowNode droppedNode);

        #region Private variables

        private Point _dragStartPoint;
        private bool _dragging;
        private CollationFlowNode _draggedNode;
        private TreeViewItem _lastHoverTreeNode;

        #endregion

        /// <SUMMARY>
        /// Initializes a new instance of the <SEE cref="FlowNodeDiagram"/> class.
        /// </SUMMARY>
        public FlowNodeDiagram()
        {
            InitializeComponent();
        }

        #region TreeView event handlers

        private void treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            SelectedFlowNode = (CollationFlowNode)treeView.SelectedItem;
        }

        // Select item on left click
        private void treeView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a plain left click proceeds; a press with the right button also down is
            // ignored.
            if (e.LeftButton != MouseButtonState.Pressed || e.RightButton != MouseButtonState.Released ) 
            {
                return;
            }
            try
            {
                // Recovers when the selected item no longer has a container, such as after the
                // item list is replaced, by selecting the first top-level item instead.
                var item = treeView.ItemContainerGenerator.ContainerFromItem(treeView.SelectedItem);
                if (item == null && treeView.Items.Count > 0)
                {
                    // Selected item is not exist in new node list.
                    var firstNode = treeView.Items[0];
                    item = treeView.ItemContainerGenerator.ContainerFromItem(firstNode);
                    ((TreeViewItem)item).IsSelected = true;
                }

                if (item != null)
                {
                    //Focus cannot move to tree item if it's focusable is set to false
                    //When focusable = false, delay unselect the item to make the focus move
                    treeView.Focus();
                    ((TreeViewItem)item).IsSelected = false;
                }
            }
            catch{}
        }

        #endregion

        #region Node navigation methods

        // Bring the specified node into view
        internal void ShowNode(CollationFlowNode node, bool select)
        {
            ItemsControl parent = FindTreeItemContainer(treeView, node);
            if (parent == null)
                return;

            parent.SetValue(TreeViewItem.IsExpandedProperty, true);

            // Expand ascendent nodes which are collapsed too
            var up = VisualTreeHelper.GetParent(parent);
            while(up != null)
            {
                if (up is TreeViewItem item)
                {
                    item.IsExpanded = true;
                }
                else if (up is TreeView) 
                    break;
                up = VisualTreeHelper.GetParent(up);
            }

            parent.BringIntoView();
            if (select && parent is TreeViewItem)
                parent.Focus();           // Select
        }

        // select the current node (or root if null)
        internal void SelectNode(CollationFlowNode node) 
        {
            if (node != null) 
            {
                ItemsControl parent = FindTreeItemContainer(treeView, node);
                if (parent != null)
                    parent.Focus();     // Select 
            }
            else
                treeView.Focus();       // Select 

        }
        #endregion

        private void DragStarted()
        {
            // Cleared before the blocking DoDragDrop so further mouse moves during the drag do not
            // start a second one.
            _dragging = false;

            if (_draggedNode == null)
                return;

            var data = new DataObject(DragDropHelper.FlowNodeFormat.Name, _draggedNode);
            // Blocks until the drop finishes; the drop handler inserts a clone, so a reported Move
            // means the original must still be removed from its old parent below.
            DragDropEffects e = DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
            // DragStarted also runs for template drags started elsewhere? No: only _draggedNode
            // from this tree reaches here, and a None or Copy result leaves the tree unchanged.
            if ((e & DragDropEffects.Move) != 0)
            {
                // A node with no parent is not in the tree, so there is nothing to detach.
                if (_draggedNode.Parent != null)
                {
                    CollationFlowNodeBC.RemoveChild(_draggedNode.Parent, _draggedNode);    // we have been moved into another node
                }
                RaiseFlowDiagramChangedEvent(_draggedNode);
                _draggedNode = null;
            }
        }

        #region MouseOver mask methods

        // called when the mouse leaves a node's border
        private void nodeBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            UpdateMouseOverLeaf(sender as UIElement, true);
        }

        // called when the mouse is moving between nodes
        private void nodeBorder_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            UpdateMouseOverLeaf(sender as UIElement, false);
        }

        // Finds the UIElement to which the specified child visual belongs
        // and forwards the update the IsMouseOverLeaf DP
        private void UpdateMouseOverLeaf(UIElement childElement, bool leaving)
        {
            TreeViewItem currentNode = GetTreeViewOrItemFromVisualChild(childElement) as TreeViewItem;
            // On leaving, or when the pointer moved to another item, the mark is cleared from the
            // previous item first so at most one item carries it.
            if (leaving || (currentNode != _lastHoverTreeNode))
            {
                if (_lastHoverTreeNode != null)
                {
                    SetIsMouseOverLeaf(_lastHoverTreeNode, false);
                    _lastHoverTreeNode = null;
                }
            }

            if (!leaving && currentNode != _lastHoverTreeNode)
            {
                if (currentNode != null)
                {
                    SetIsMouseOverLeaf(currentNode, true);
                }
                _lastHoverTreeNode = currentNode;
            }
        }

        public static bool GetIsMouseOverLeaf(DependencyObject target)
        {
            return ((bool)(target.GetValue(IsMouseOverLeafProperty)));
        }

        public static void SetIsMouseOverLeaf(DependencyObject target, bool value)
        {
            target.SetValue(IsMouseOverLeafProperty, value);
        }

        #endregion MouseOver mask methods

        #region Drag and drop event handlers

        // Dragging
        private void treeView_PreviewDragEnter(object sender, DragEventArgs e)
        {
            e.Handled = true;
            UpdateDragEffects(e, out _);
        }

        // Dragging
        private void treeView_PreviewDragLeave(object sender, DragEventArgs e)
        {
            e.Handled = true;
            UpdateMouseOverLeaf(null, true);
        }

        // Dragging
        private void treeView_PreviewDragOver(object sender, DragEventArgs e)
        {
            DragDropHelper.OverrideDragCursors = false;
            e.Handled = true;
            UpdateDragEffects(e, out _);
        }

        // A tree node is being dragged
        private void treeView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (!_dragging)
                return;

            var currentPoint = e.GetPosition(this.treeView);
            // Either axis exceeding the system threshold starts a drag, so a purely horizontal or
            // purely vertical movement also starts one.
            if ((Math.Abs(currentPoint.X - _dragStartPoint.X) > SystemParameters.MinimumHorizontalDragDistance)
                || (Math.Abs(currentPoint.Y - _dragStartPoint.Y) > SystemParameters.MinimumVerticalDragDistance))
            {
                DragStarted();
            }
        }

        // Start dragging a node
        private void treeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _dragging = false;

            // Retrieve the TreeViewItem instance that corresponds to the node that was clicked.
            IInputElement hitElement = this.treeView.InputHitTest(e.GetPosition(this.treeView));
            UIElement originalSource;
            // Content elements such as text runs have no visual parent, so the logical tree is
            // walked up until the first UIElement is found.
            if (hitElement is ContentElement)
            {
                originalSource = null;
                DependencyObject node = hitElement as DependencyObject;
                while (originalSource == null)
                {
                    node = LogicalTreeHelper.GetParent(node);
                    originalSource = node as UIElement;
                }
            }
            else
                originalSource = hitElement as UIElement;

            // Stops at the TreeView itself, so a click on empty tree space yields null and no drag
            // is armed.
            while ((originalSource != null) && !(originalSource is TreeViewItem))
            {
                originalSource = VisualTreeHelper.GetParent(originalSource) as UIElement;
                if (originalSource is TreeView)
                    originalSource = null;
            };
            if (originalSource == null)
                return;

            // Header is used as the data item, which holds when the items are generated from
            // CollationFlowNode objects.
            var sourceItem = (CollationFlowNode)((TreeViewItem)originalSource).Header;
            _dragStartPoint = e.GetPosition(this.treeView);
            _draggedNode = sourceItem;
            _dragging = true;
        }

        // not dragging a node
        private void treeView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the button before the drag threshold cancels the pending drag.
            _dragging = false;
            _draggedNode = null;
        }

        // Item(s) being dropped
        private void treeView_PreviewDrop(object sender, DragEventArgs e)
        {
            e.Handled = true;
            CollationFlowNode targetNode;

            if (!UpdateDragEffects(e, out targetNode)) 
                return;
            var tempDroppedNode = e.Data.GetData(DragDropHelper.FlowNodeFormat.Name) as CollationFlowNode;
            if (tempDroppedNode == null) 
                return;

            // Insert AFTER the targeted node if the user demands it, otherwise insert INTO the target if possible
            bool ctrlHeld = targetNode.CanHaveChildren ? (e.KeyStates & DragDropKeyStates.ControlKey) != 0 : true;
            bool altHeld = (e.KeyStates & DragDropKeyStates.AltKey) != 0;

            //A new node is going to be created, either on top level or as root node of the operations tree.
            bool isTopLevelNode = (tempDroppedNode.Parent == null);
            CollationFlowNode droppedNode;
            if (isTopLevelNode)
            {
                droppedNode = CollationFlowNode.MakeNodeFromTemplate(tempDroppedNode);
            }
            else
            {
                droppedNode = (CollationFlowNode)tempDroppedNode.Clone();
            }
            try
            {                // Make sure our target node can have children in this case
                if (ctrlHeld)
                {
                    // Alt with a sibling insert places the node directly above the target; the
                    // root has no parent to insert into, so it falls through to the rejection below.
                    if (altHeld && targetNode.Parent != null)                        // INSERT Before 
                    {
                        
                        CollationFlowNodeBC.InsertChildAbove(targetNode.Parent, targetNode, droppedNode);
                    }
                    else if (targetNode.NextSibling != null)
                    {
                        CollationFlowNodeBC.InsertChildAbove(targetNode.Parent, targetNode.NextSibling, droppedNode);
                    }
                    else if (targetNode.Parent != null)
                    {
                        CollationFlowNodeBC.AddChild(targetNode.Parent, droppedNode);
                    }
                    else
                    {
                        // The root has no parent, so a sibling insert there is rejected and
                        // reported through the ArgumentException handler below.
                        throw new ArgumentException(ReportingResourceHelper.GetResourceString("CollationFlowNode_NotValidTargetForSiblingDrop"));
                    }
                }
                // Insert INTO as last child
                // else must be a leaf node
                else if (targetNode.CanHaveChildren)
                {
                    // Alt on an empty container falls through to AddChild, which gives the same
                    // position.
                    if (altHeld && targetNode.ChildCount > 0)               // insert as first child
                    {
                        CollationFlowNodeBC.InsertChildAbove(targetNode, targetNode.Children[0], droppedNode);
                    }
                    else                                                    // insert as last child
                    {
                        CollationFlowNodeBC.AddChild(targetNode, droppedNode);
                    }
                }

                // Bring the new node into view

                ShowNode(droppedNode, true);

                // If it is top level node, no dragging operation then raise an event.
                if (isTopLevelNode)
                {
                    RaiseFlowDiagramChangedEvent(droppedNode);
                }
            }
            catch (ArgumentException ex)
            {
                // Reporting None keeps the drag source from removing the original after a failed
                // insert.
                e.Effects = DragDropEffects.None;
                MessageBox.Show(ex.Message,
                    ReportingResourceHelper.GetResourceString("CollationFlow_ErrorTitle"),
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private bool UpdateDragEffects(DragEventArgs e, out CollationFlowNode targetNode)
        {
            try
            {
                e.Effects = DragDropEffects.None;

                targetNode = null;

                if (!e.Data.GetDataPresent(DragDropHelper.FlowNodeFormat.Name))
                    return false;

                // Are we trying to insert something legal ?
                if ((e.AllowedEffects & (DragDropEffects.Copy | DragDropEffects.Move)) == 0)
                    return false;

                // Hit testing the drop point decides the target; empty space inside the TreeView
                // resolves to the flow root.
                var position = (UIElement)this.treeView.InputHitTest(e.GetPosition(this.treeView));
                UpdateMouseOverLeaf(position, false);

                ItemsControl parent = GetTreeViewOrItemFromVisualChild(position);
                if (parent == null)
                {
                    e.Effects = DragDropEffects.None;
                    return false;
                }

                if (parent is TreeView)
                {
                    targetNode = this.CollationFlow.Root;
                }
                else
                    targetNode = ((TreeViewItem)parent).Header as CollationFlowNode;

                var droppedNode = (CollationFlowNode)e.Data.GetData(DragDropHelper.FlowNodeFormat.Name);

                // Moving a node within the tree
                if (droppedNode == _draggedNode)
                {
                    e.Effects = DragDropEffects.Move & e.AllowedEffects;
                }
                else
                {
                    if (droppedNode is RunReportNode)
                    {
                        e.Effects = DragDropEffects.Move & e.AllowedEffects;
                    }
                    else
                    {
                        e.Effects = DragDropEffects.Copy & e.AllowedEffects;
                    }
                    return true;
                }

                // Cannot drop onto self or a child (at any level)
                CollationFlowNode currentNode = targetNode;
                // Walks from the target up to the root; reaching _draggedNode means the target is
                // the node itself or one of its descendants, which would create a cycle.
                while (currentNode != null)
                {
                    if (currentNode == _draggedNode)
                        break;
                    currentNode = currentNode.Parent;
                }
                if (targetNode == null || currentNode != null)
                {
                    e.Effects = DragDropEffects.None;
                    return false;
                }

                // Insert AFTER the targeted node if the user demands it, otherwise insert INTO the target if possible
                bool ctrlHeld = targetNode.CanHaveChildren ? (e.KeyStates & DragDropKeyStates.ControlKey) != 0 : true;
                bool altHeld = (e.KeyStates & DragDropKeyStates.AltKey) != 0;

                // Target will have to accept dropped child
                if (!ctrlHeld && !targetNode.CanHaveChildren)
                {
                    e.Effects = DragDropEffects.None;
                    return false;
                }

                // Avoid insertions when the result would not change the tree structure
                // BEFORE (when the node has a sibling node above it)
                if (altHeld)
                {
                    if (ctrlHeld)
                    {
                        // With Ctrl held the target has a parent unless it is the root, which
                        // has no sibling above it.
                        int index = targetNode.Parent != null ? targetNode.Parent.Children.IndexOf(targetNode) : -1;
                        if (index > 0 && targetNode.Parent.Children[index - 1] == droppedNode)
                        {
                            e.Effects = DragDropEffects.None;
                            return false;
                        }
                    }
                    // insert into targetNode as first child
                    else if (targetNode.Children.Count > 0 && targetNode.Children[0] == droppedNode)
                    {
                        e.Effects = DragDropEffects.None;
                        return false;
                    }

                }
                // AFTER (when the node has a sibling node below it)
                else if (ctrlHeld)
                {
                    if (targetNode.NextSibling == droppedNode)
                    {
                        e.Effects = DragDropEffects.None;
                        return false;
                    }
                }
                // insert into targetNode as last child
                else if (targetNode.Children.Count > 0 && targetNode.Children[targetNode.Children.Count - 1] == droppedNode)
                {
                    e.Effects = DragDropEffects.None;
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void treeView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The numeric-keypad multiply key expands the whole tree when the tree has focus, or
            // the focused item and all its descendants.
            if (e.Key == Key.Multiply)
            {
                if (e.OriginalSource is TreeView tv)
                {
                    TreeViewHelper.ExpandAll(tv);
                }
                else
                {
                    // Find the tree item that contains the source element
                    if (e.OriginalSource is DependencyObject current
                        && VisualTreeHelperExtended.GetCurrentOrAncestor(current, typeof(TreeViewItem)) is TreeViewItem node)
                    {
                        TreeViewHelper.ExpandItemAndSubItems(node);
                    }
                }

                e.Handled = true;
            }
        }

        #endregion

        #region Private method

        /// <summary>
        /// Finds the TreeViewItem for a specified Node in a TreeView
        /// </summary>
        /// <param name="tv">The TreeView containing the item</param>
        /// <param name="node">The Node associated with the TreeViewItem</param>
        /// <returns>The TreeViewItem for the Node</returns>
        private ItemsControl FindTreeItemContainer(ItemsControl tv, CollationFlowNode node)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));
            if (tv == null)
                throw new ArgumentNullException(nameof(tv));

            // Only top-level containers are found from the tree; deeper nodes are looked up
            // recursively through their parent's container, which exists only if that parent is
            // realized and expanded.
            ItemsControl item = tv.ItemContainerGenerator.ContainerFromItem(node) as ItemsControl;
            if (item == null)
            {
                // Recursion ends at a top-level node, whose parent is the root; the root has no
                // container, so FindTreeItemContainer then gets a null node and throws
                // ArgumentNullException.
                ItemsControl parent = FindTreeItemContainer(tv, node.Parent);
                if (parent != null)
                {
                    item = (ItemsControl)parent.ItemContainerGenerator.ContainerFromItem(node);
                }
            }

            return item;
        }

        private ItemsControl GetTreeViewOrItemFromVisualChild(UIElement element)
        {
            while (element != null)
            {
                if (element is TreeView || element is TreeViewItem)
                {
                    return (ItemsControl)element;
                }
                // The cast throws if an ancestor is a Visual that is not a UIElement.
                element = (UIElement)VisualTreeHelper.GetParent(element);
            }
            return null;
        }

        /// <summary>
        /// Raises FlowDiagramChanged event
        /// </summary>
        /// <param name="droppedFlowNode">Dropped node</param>
        private void RaiseFlowDiagramChangedEvent(CollationFlowNode droppedFlowNode)
        {
            FlowDiagramChangedHandler handler = FlowDiagramChanged;

            if (handler != null)
            {
                handler(droppedFlowNode);
            }
        }

        #endregion

        #region Events, properties
        //Events
        public event FlowDiagramChangedHandler FlowDiagramChanged;

        public CollationFlow CollationFlow
        {
            get
            {
                return (CollationFlow)GetValue(CollationFlowProperty);
            }
            set
            {
                SetValue(CollationFlowProperty, value);
            }
        }

        public CollationFlowNode SelectedFlowNode
        {
            get
            {
                return (CollationFlowNode)GetValue(SelectedFlowNodeProperty);
            }
            set
            {
                SetValue(SelectedFlowNodeProperty, value);
            }
        }
        #endregion Events, properties
    }
}
