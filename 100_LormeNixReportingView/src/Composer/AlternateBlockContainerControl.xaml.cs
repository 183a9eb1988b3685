/*
 * Hosts a horizontal row of report block instances and handles two kinds of dragging over it.
 * Items dragged in from outside, carried as data of type object, are checked with the workspace
 * view's CanExecuteDropCommand on drag-over and carried out with FireDropCommand on drop. One
 * WorkspaceDragDropInfo is reused across these events until a container DragEnter or a successful
 * drop clears it. Dragging a block's thumb instead reorders the row: drag start adds a cloned
 * preview to the adorner layer, drag delta slides it and moves the insertion marker, and drag
 * completion removes it and asks FireDragMoveCommand to move the block. Thumb drags on the
 * alternate block itself are only re-raised to clients through the three drag events.
 */
namespace LormeNix.Reporting.View.Composer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Input;
    using LormeNix.Reporting.Helper;
    using LormeNix.Reporting.ReportEngine;
    using LormeNix.Reporting.DesignerModel.Composer;
    using ActiproSoftware.Windows.Controls.Grids.Filtering;
    using LormeNix.Reporting.DesignerModel.Helper;

    /// <summary>
    /// Interaction logic for AlternateBlockContainerControl.xaml
    /// </summary>
    public partial class AlternateBlockContainerControl : UserControl
    {
        /// <summary>
        /// A reference to the model for the workspace in which this control is located.
        /// </summary>
        private ComposerWorkspaceView _workspaceView;

        /// <summary>
        /// Describes a drag/drop operation initiated from this control.
        /// </summary>
        private WorkspaceDragDropInfo _dragDropInfo;

        /// <summary>
        /// An opaque control used to indicate the item being repositioned.
        /// </summary>
        private LormeNix.Reporting.Helper.DragDropHelper.DropPreviewAdorner _dragOverlay;

        /// <summary>
        /// Used to repostion the drag overlay relative to the layout origin.
        /// </summary>
        private double _horizontalDragOffset;

        /// <summary>
        /// Used to repostion the drag overlay relative to the layout origin.
        /// </summary>
        private double _verticalDragOffset;

        public AlternateBlockContainerControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Notifies clients that a block thumb has started to be dragged.
        /// </summary>
        public event DragStartedEventHandler DragStarted;

        /// <summary>
        /// Notifies clients that a block thumb is being dragged.
        /// </summary>
        public event DragDeltaEventHandler DragDelta;

        /// <summary>
        /// Notifies clients that a block thumb has stopped being dragged.
        /// </summary>
        public event DragCompletedEventHandler DragCompleted;

        /// <summary>
        /// Any click on the container selects its data item in the workspace. Marking the event
        /// handled keeps ordinary handlers further up the routed path from reacting to the same
        /// press.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            WorkspaceView.SelectedItem = DataContext;
            e.Handled = true;
        }

        /// <summary>
        /// Looked up from the visual tree on first use and cached. A null result is not cached, so
        /// the lookup is repeated on the next access until a workspace view is found.
        /// </summary>
        public ComposerWorkspaceView WorkspaceView
        {
            get
            {
                if (_workspaceView == null)
                {
                    _workspaceView = ComposerWorkspaceView.GetWorkspaceView(this);
                }

                return _workspaceView;
            }
        }
        /// <summary>
        /// A global drag targets this container's data item as a whole, with the position taken
        /// relative to this control.
        /// </summary>
        private WorkspaceDragDropInfo CreateDropInfo(object draggedItem, Point position)
        {
            return new WorkspaceDragDropInfo(WorkspaceDragAction.GlobalDrag, draggedItem, DataContext, position);
        }

        private void OnAlternateBlockDrop(object sender, DragEventArgs e)
        {
            AlternateBlockDragDrop(e, false);
        }

        private void OnAlternateBlockDragOver(object sender, DragEventArgs e)
        {
            AlternateBlockDragDrop(e, true);
        }

        /// <summary>
        /// The enclosing report part view is only told to use marker index -1 when the workspace
        /// accepts the drop and the drop thumb is highlighted. In this control's own
        /// ShowInsertionMarker, -1 matches no item and so hides every marker.
        /// </summary>
        private void OnDropZoneDragOver(object sender, DragEventArgs e)
        {
            if (AlternateBlockDragDrop(e, true) && IsDragOver == true)
            {
                ComposedReportPartControl rpc = ComposedReportPartControl.GetReportPartView(this);
                if(rpc != null)
                {
                    rpc.ShowInsertionMarker(-1);
                }
            }
        }

        /// <summary>
        /// Returns true only when the workspace accepts the validation or carries out the drop. In
        /// either of those cases the effect is set to Move and the event is marked handled. Every
        /// other path falls through to doneDragDrop, which stays false.
        /// </summary>
        private bool AlternateBlockDragDrop(DragEventArgs e, bool validateOnly)
        {
            bool doneDragDrop = false;
            ComposerWorkspaceView workspaceView = WorkspaceView;
            if (workspaceView != null)
            {
                // Only data stored under the object type is considered; AvailableBlocksUC packages
                // its dragged block in exactly that form.
                if (e.Data.GetDataPresent(typeof(object)))
                {
                    // The dragged item is captured once per drag. Later drag-overs only update the
                    // position, so the item stays fixed until the info is cleared.
                    if (_dragDropInfo == null)
                    {
                        _dragDropInfo = CreateDropInfo(e.Data.GetData(typeof(object)), e.GetPosition(this));
                    }
                    else
                    {
                        _dragDropInfo.DropTargetPosition = e.GetPosition(this);
                    }

                    if (validateOnly)
                    {
                        // Perform a basic drag/drop validation
                        if (workspaceView.CanExecuteDropCommand(_dragDropInfo))
                        {
                            e.Effects = DragDropEffects.Move;
                            e.Handled = true;
                            return true;
                        }
                    }
                    else
                    {
                        // Perform the drag/drop
                        IsDragOver = false;
                        // IsDragOver is cleared before the command runs, so the drop thumb loses
                        // its highlight even if the workspace rejects the drop.
                        if (workspaceView.FireDropCommand(_dragDropInfo))
                        {
                            // Discarded after success so the next drag builds new info for its own
                            // item. After a failed drop the info is kept.
                            _dragDropInfo = null;
                            e.Effects = DragDropEffects.Move;
                            e.Handled = true;
                            return true;
                        }
                    }
                }
            }

            return doneDragDrop;
        }

        private void OnAlternateBlockDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (DragDelta != null)
            {
                DragDelta(this, e);
            }
        }

        #region BlockInstances ItemsControl Events

        /// <summary>
        /// Selecting the container before re-raising lets clients see it as the selected item when
        /// they handle DragStarted.
        /// </summary>
        private void OnAlternateBlockDragStarted(object sender, DragStartedEventArgs e)
        {
            WorkspaceView.SelectedItem = DataContext;

            if (DragStarted != null)
            {
                DragStarted(this, e);
            }
        }

        private void OnAlternateBlockDragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (DragCompleted != null)
            {
                DragCompleted(this, e);
            }
        }

        /// <summary>
        /// The sender is a block's drag thumb, and its data context is the block being moved. A
        /// preview is only created when none exists and the row holds at least two blocks. With one
        /// block there is nothing to reorder, and the later delta and completion handlers then do
        /// nothing.
        /// </summary>
        private void OnReportBlockDragStarted(object sender, DragStartedEventArgs e)
        {
            FrameworkElement thumb = sender as FrameworkElement;
            object draggedItem = thumb.DataContext;
            WorkspaceView.SelectedItem = draggedItem;

            if (_dragOverlay == null && _blockInstancesItemsCtrl.Items.Count > 1)
            {
                ContentPresenter clonedThumb = new ContentPresenter();
                clonedThumb.Content = draggedItem;
                // This control's resources are merged into the clone so the dragged-block template
                // can resolve resources defined here while it is shown in the adorner layer.
                clonedThumb.Resources.MergedDictionaries.Add(Resources);

                clonedThumb.ContentTemplate = (DataTemplate)FindResource("_draggedBlockTemplate");
                clonedThumb.Width = thumb.ActualWidth;
                clonedThumb.Height = thumb.ActualHeight;

                _dragOverlay = new LormeNix.Reporting.Helper.DragDropHelper.DropPreviewAdorner(_blockInstancesItemsCtrl, clonedThumb);
                _dragOverlay.DataContext = draggedItem;
                 
                double zoomRate = WorkspaceView.ZoomRate;
                Point pointInDraggedThumb = Mouse.GetPosition(sender as IInputElement);
                Point pointInContainer = Mouse.GetPosition(_blockInstancesItemsCtrl);
                // The mouse position in the container minus the position in the thumb gives the
                // thumb's top-left corner in the container. For example, 150,10 in the container
                // and 30,10 in the thumb give offsets 120,0. With a zoom rate of 1.5, the preview
                // starts at left offset 180.
                _horizontalDragOffset = pointInContainer.X - pointInDraggedThumb.X;
                _verticalDragOffset = pointInContainer.Y - pointInDraggedThumb.Y;

                _dragOverlay.LeftOffset = _horizontalDragOffset * zoomRate;
                _dragOverlay.TopOffset = _verticalDragOffset * zoomRate;

                AdornerLayer.GetAdornerLayer(_blockInstancesItemsCtrl).Add(_dragOverlay);
            }
        }

        /// <summary>
        /// Only the horizontal position changes; the vertical offset set at drag start is kept.
        /// HorizontalChange is added to the start offset, so it is treated as the distance from
        /// where the drag began.
        /// </summary>
        private void OnReportBlockDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (_dragOverlay != null)
            {
                double xMoveCoord = _horizontalDragOffset + e.HorizontalChange;
                double maximumRight = _blockInstancesItemsCtrl.ActualWidth - _dragOverlay.ActualWidth;
                // Keeps the preview inside the row. With a row 600 wide, a preview 100 wide and a
                // start offset of 120, a change of +450 gives 570, which is clamped to 500.
                xMoveCoord = Math.Min(Math.Max(xMoveCoord, 0), maximumRight);
                _dragOverlay.LeftOffset = xMoveCoord * WorkspaceView.ZoomRate;
                ShowInsertionMarker(GetInsertIndex());
            }
        }

        /// <summary>
        /// All indices are read before the preview is removed. The adorner and the markers are
        /// cleared before the early returns, so they never stay on screen after a drag ends.
        /// </summary>
        private void OnReportBlockDragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (_dragOverlay != null)
            {
                object insertBeforeBlock = null;
                object draggedItem = _dragOverlay.DataContext;
                int insertIndex = GetInsertIndex();
                int currentItemIndex = _blockInstancesItemsCtrl.Items.IndexOf(draggedItem);
                int lastItemIndex = _blockInstancesItemsCtrl.Items.Count - 1;
                AdornerLayer.GetAdornerLayer(_blockInstancesItemsCtrl).Remove(_dragOverlay);
                _dragOverlay = null;
                ShowInsertionMarker(-1);

                // GetInsertIndex ranges from 0 to Count. An index below Count means insert before
                // that block. An index of Count means the drop point is past the last block, and
                // insertBeforeBlock stays null.
                if (insertIndex < _blockInstancesItemsCtrl.Items.Count)
                {
                    // If the thumb is sandwiched between two blocks, only process if the insert
                    // index is different from the index of the thumb that is being dragged.
                    if (insertIndex == currentItemIndex)
                    {
                        return;
                    }
                    insertBeforeBlock = _blockInstancesItemsCtrl.Items[insertIndex];
                }
                else
                {
                    // If the thumb is the last item in the list then do nothing if it is dragged from
                    // a position at the end of the list to a position at the same end.
                    if (currentItemIndex == lastItemIndex)
                    {
                        return;
                    }
                }

                // A collection item drag names the moved block and the block it goes before, with
                // a null target for the end of the row. The position is not used here and is left
                // at zero.
                WorkspaceDragDropInfo dragDropInfo = new WorkspaceDragDropInfo(WorkspaceDragAction.CollectionItemDrag,
                    draggedItem, insertBeforeBlock, new Point(0,0));

                ComposerWorkspaceView workspaceView = WorkspaceView;
                if (workspaceView != null)
                {
                    if (workspaceView.FireDragMoveCommand(dragDropInfo))
                    {
                        // After a successful move, the items view is refreshed so the row is
                        // regenerated in the new order.
                        _blockInstancesItemsCtrl.Items.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Hides all insertion markers except the one at the specified item.
        /// </summary>
        private void ShowInsertionMarker(int itemIndex)
        {
            // Indices from 0 to Count-1 show the left marker on that block. Index Count maps to
            // the right marker of the last block; with 3 blocks, index 3 shows block 2's right
            // marker. Any other value, such as -1, matches no block and hides every marker.
            bool showLeftInsertionMarker = true;
            if (itemIndex >= _blockInstancesItemsCtrl.Items.Count)
            {
                itemIndex = _blockInstancesItemsCtrl.Items.Count - 1;
                showLeftInsertionMarker = false;
            }
            int index = 0;
            // The index advances for every item, even one whose control cannot be found, so marker
            // positions stay aligned with item positions.
            foreach (object reportBlock in _blockInstancesItemsCtrl.Items)
            {
                ReportBlockInstanceControl control = ControlFromReportBlock(reportBlock);
                if (control != null)
                {
                    if (index == itemIndex)
                    {
                        control.ShowLeftMarker = showLeftInsertionMarker;
                        control.ShowRightMarker = !showLeftInsertionMarker;
                    }
                    else
                    {
                        control.ShowLeftMarker = false;
                        control.ShowRightMarker = false;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Returns the block instance control associated with the specified block.
        /// </summary>
        private ReportBlockInstanceControl ControlFromReportBlock(object reportBlock)
        {
            // Finds the generated ContentPresenter for the item and then looks up the element
            // named _reportBlockInstance inside its template. Returns null when no container has
            // been generated or the named element is not a ReportBlockInstanceControl.
            ReportBlockInstanceControl blockControl = null;
            if (reportBlock != null)
            {
                ContentPresenter contentContainer = _blockInstancesItemsCtrl.ItemContainerGenerator.
                    ContainerFromItem(reportBlock) as ContentPresenter;
                if (contentContainer != null)
                {
                    blockControl = contentContainer.ContentTemplate.FindName("_reportBlockInstance", contentContainer) as ReportBlockInstanceControl;
                }
            }
            return blockControl;
        }

        /// <summary>
        /// Returns the index for which the item should be inserted.
        /// </summary>
        private int GetInsertIndex()
        {
            // Divides the row width into equal slots, one per block, and rounds the mouse X to the
            // nearest slot boundary. With a width of 600 and 3 blocks, each slot is 200: X 250
            // gives 1, X 350 gives 2, and X 590 gives 3, which is the end. Math.Round rounds
            // halves to even, so X 300 gives 2.
            Point point = Mouse.GetPosition(_blockInstancesItemsCtrl);
            double width = _blockInstancesItemsCtrl.ActualWidth;
            double indexWidth = width / _blockInstancesItemsCtrl.Items.Count;
            int insertIndex = Math.Min(Math.Max((int)Math.Round(point.X / indexWidth), 0), _blockInstancesItemsCtrl.Items.Count);
            return insertIndex;
        }

        /// <summary>
        /// Value indicating whether the top marker is shown.
        /// </summary>
        public static readonly DependencyProperty ShowTopMarkerProperty =
            DependencyProperty.Register("ShowTopMarker", typeof(bool), typeof(AlternateBlockContainerControl));

        /// <summary>
        /// Value indicating whether the bottom marker is shown.
        /// </summary>
        public static DependencyProperty ShowBottomMarkerProperty =
            DependencyProperty.Register("ShowBottomMarker", typeof(bool), typeof(AlternateBlockContainerControl));

        /// <summary>
        /// Value affecting the display of the drop thumb icon.
        /// </summary>
        public static DependencyProperty IsDragOverProperty =
            DependencyProperty.Register("IsDragOver", typeof(bool), typeof(AlternateBlockContainerControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender));

        public bool ShowTopMarker
        {
            get { return (bool)GetValue(ShowTopMarkerProperty); }
            set { SetValue(ShowTopMarkerProperty, value); }
        }

        public bool ShowBottomMarker
        {
            get { return (bool)GetValue(ShowBottomMarkerProperty); }
            set { SetValue(ShowBottomMarkerProperty, value); }
        }

        /// <summary>
        /// Set when a validated drag enters the drop thumb, and cleared on leave or at a drop. Its
        /// metadata makes a change trigger a new measure, arrange and render.
        /// </summary>
        public bool IsDragOver
        {
            get { return (bool)GetValue(IsDragOverProperty); }
            set { SetValue(IsDragOverProperty, value); }
        }

        #endregion

        /// <summary>
        /// The drop thumb is highlighted only when the workspace would accept what is being
        /// dragged.
        /// </summary>
        private void OnAlternateBlockDragThumbDragEnter(object sender, DragEventArgs e)
        {
            if (AlternateBlockDragDrop(e, true))
            {
                IsDragOver = true;
            }
        }

        private void OnAlternateBlockDragThumbDragLeave(object sender, DragEventArgs e)
        {
            IsDragOver = false;
        }

        /// <summary>
        /// Sets the drop info to NULL so that it can be refreshed by the next drag operation.
        /// </summary>
        private void OnAlternateBlockContainerControlDragEnter(object sender, DragEventArgs e)
        {
            // AlternateBlockDragDrop only updates the position of existing info. Without this
            // reset, a new drag would reuse the previous drag's item.
            _dragDropInfo = null;
        }
    }
}
