/*
 * Makes this control a drop target for dragged collation flow nodes while it hosts flowDiagram.
 * Dragging a node in shows a floating copy of it, rendered with ListNodeTemplate, in the adorner
 * layer of the control's Content. Dropping a node that has a parent executes RemoveNodeCommand on
 * it. The preview lives in _overlayElement from drag enter until CleanUpDrag runs on leave or
 * drop, and OnDragOver and OnPreviewGiveFeedback share the static
 * DragDropHelper.OverrideDragCursors flag to show the remove cursor. Diagram changes go to
 * FlowDiagramChangedCommand, and setting FocusedFlowNode or EnsureVisibleFlowNode drives selection
 * or display in flowDiagram.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using static LormeNix.Reporting.Helper.DragDropHelper;
using DragDropHelper = LormeNix.Reporting.Helper.DragDropHelper;
using System.Windows.Xps;
using System.Windows.Controls.Primitives;
using System.Windows.Xps.Packaging;
using System.IO;
using System.IO.Packaging;
using System.Windows.Markup;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for CollationFlowControl.xaml
    /// </summary>
    public partial class CollationFlowControl : UserControl
    {
        #region Members

        /// <summary>
        /// Non-null only between drag enter and CleanUpDrag; it also acts as the flag that keeps
        /// drag enter from building a second preview.
        /// </summary>
        private DropPreviewAdorner _overlayElement = null;
        /// <summary>
        /// Cursor shown while a node with a parent is dragged over this control; loaded once in the
        /// constructor.
        /// </summary>
        private Cursor _removeCursor = null;

        #endregion

        #region Constructor

        public CollationFlowControl()
        {
            InitializeComponent();

            // Diagram changes are relayed through OnFlowDiagramChanged to
            // FlowDiagramChangedCommand.
            flowDiagram.FlowDiagramChanged += new FlowNodeDiagram.FlowDiagramChangedHandler(OnFlowDiagramChanged);

            // Any failure while loading the embedded cursor resource falls back to the arrow
            // cursor instead of failing construction.
            try
            {
                System.Windows.Resources.StreamResourceInfo streamInfo = Application.GetResourceStream(new Uri("LormeNix.Reporting.View;component/Cursors/RemoveNodeCursor.cur", UriKind.Relative));
                using (Stream cursorStream = streamInfo.Stream)
                {
                    _removeCursor = new Cursor(cursorStream);
                }
            }
            catch
            {
                _removeCursor = Cursors.Arrow;
            }
            
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Changes are handled in OnPropertyChanged, which selects the new value in flowDiagram.
        /// </summary>
        public static readonly DependencyProperty FocusedFlowNodeProperty =
            DependencyProperty.Register("FocusedFlowNode", typeof(CollationFlowNode), typeof(CollationFlowControl));

        public CollationFlowNode FocusedFlowNode
        {
            get { return (CollationFlowNode)GetValue(FocusedFlowNodeProperty); }
            set { SetValue(FocusedFlowNodeProperty, value); }
        }

        /// <summary>
        /// Changes are handled in OnPropertyChanged, which passes the new value to
        /// flowDiagram.ShowNode.
        /// </summary>
        public static readonly DependencyProperty EnsureVisibleFlowNodeProperty =
            DependencyProperty.Register("EnsureVisibleFlowNode", typeof(CollationFlowNode), typeof(CollationFlowControl));

        public CollationFlowNode EnsureVisibleFlowNode
        {
            get { return (CollationFlowNode)GetValue(EnsureVisibleFlowNodeProperty); }
            set { SetValue(EnsureVisibleFlowNodeProperty, value); }
        }
       
        /// <summary>
        /// Executed by OnDrop with the dropped node, so it must be set before a move drop reaches
        /// this control.
        /// </summary>
        public static readonly DependencyProperty RemoveNodeCommandProperty =
            DependencyProperty.Register("RemoveNodeCommand", typeof(ICommand), typeof(CollationFlowControl));

        public ICommand RemoveNodeCommand
        {
            get { return (ICommand)GetValue(RemoveNodeCommandProperty); }
            set { SetValue(RemoveNodeCommandProperty, value); }
        }

        /// <summary>
        /// Optional; OnFlowDiagramChanged skips it when null.
        /// </summary>
        public static readonly DependencyProperty FlowDiagramChangedCommandProperty =
            DependencyProperty.Register("FlowDiagramChangedCommand", typeof(ICommand), typeof(CollationFlowControl));

        public ICommand FlowDiagramChangedCommand
        {
            get { return (ICommand)GetValue(FlowDiagramChangedCommandProperty); }
            set { SetValue(FlowDiagramChangedCommandProperty, value); }
        }

        public static readonly DependencyProperty LeftWidthProperty =
            DependencyProperty.Register("LeftWidth", typeof(GridLength), typeof(CollationFlowControl));

        public GridLength LeftWidth
        {
            get { return (GridLength)GetValue(LeftWidthProperty); }
            set { SetValue(LeftWidthProperty, value); }
        }

        public static readonly DependencyProperty RightWidthProperty =
            DependencyProperty.Register("RightWidth", typeof(GridLength), typeof(CollationFlowControl));

        public GridLength RightWidth
        {
            get { return (GridLength)GetValue(RightWidthProperty); }
            set { SetValue(RightWidthProperty, value); }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Builds the preview only when none exists, so repeated enter events during one drag do
        /// not stack adorners.
        /// </summary>
        private void OnPreviewDragEnter(object sender, DragEventArgs e)
        {
            if (null == _overlayElement)
            {
                // Construct the adorner from the dragged flow node
                CollationFlowNode flowNode = (CollationFlowNode)e.Data.GetData(FlowNodeFormat.Name);

                ContentPresenter overlayAdorner = new ContentPresenter();

                //This is the actual visual to render. To facilitate proper styling (i.e., lookless control), the content of a
                // ContentPresenter is the data object (client) and the content template is applied to it.
                overlayAdorner.Content = flowNode;

                // Merging this control's resources into the presenter lets ListNodeTemplate and
                // whatever it references resolve inside the adorner.
                overlayAdorner.Resources.MergedDictionaries.Add(Resources);

                overlayAdorner.ContentTemplate = (DataTemplate)FindResource("ListNodeTemplate");

                // The adorner is attached to Content, and its offsets are measured relative to
                // that same element.
                _overlayElement = new DropPreviewAdorner((UIElement)Content, overlayAdorner);

                //Cache the relative position of the mouse on the client element to ensure the adorner is positioned precisely.
                Point relativeMousePosition = e.GetPosition((IInputElement)Content);

                _overlayElement.LeftOffset = relativeMousePosition.X;
                _overlayElement.TopOffset = relativeMousePosition.Y;

                AdornerLayer adorner = AdornerLayer.GetAdornerLayer((Visual)Content);

                adorner.Add(_overlayElement);
            }
        }

        /// <summary>
        /// Leaving the control removes the preview and restores default drag cursors.
        /// </summary>
        private void OnPreviewDragLeave(object sender, DragEventArgs e)
        {
            CleanUpDrag();
        }

        // This is called whenever the node is being dragged over this node list
        private void OnPreviewDragOver(object sender, DragEventArgs e)
        {
            // Update the position of the overlay adorner
            if (null != _overlayElement)
            {
                //Cache the relative position of the mouse on the client element to ensure the adorner is positioned precisely.
                Point relativeMousePosition = e.GetPosition((IInputElement)Content);

                _overlayElement.LeftOffset = relativeMousePosition.X;
                _overlayElement.TopOffset = relativeMousePosition.Y;
            }

            // Position is updated first so the preview keeps following the mouse. Marking the
            // tunnelling event handled for foreign data refuses the drop and keeps the bubbling
            // OnDragOver, which casts the data to a flow node, from running.
            if (!e.Data.GetDataPresent(FlowNodeFormat.Name))
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }
        }

        // Called when a flow node is dragged over this control
        private void OnDragOver(object sender, DragEventArgs e)
        {
            // Get the data associated with the draggable object
            CollationFlowNode flowNode = (CollationFlowNode)(e.Data.GetData(FlowNodeFormat.Name));
            e.Handled = true;

            // A node without a parent gets no effect and the default cursors. A node with a parent
            // gets Move, and the remove cursor is set on every drag-over together with the flag
            // that makes OnPreviewGiveFeedback suppress the default cursors that would replace it.
            if (flowNode.Parent is null)
            {
                e.Effects = DragDropEffects.None;
                DragDropHelper.OverrideDragCursors = false;
            }
            else
            {
                e.Effects = DragDropEffects.Move;
                Mouse.SetCursor(_removeCursor);
                DragDropHelper.OverrideDragCursors = true;
            }
        }

        /// <summary>
        /// Default cursors are used only while OnDragOver has not switched the override flag on.
        /// </summary>
        private void OnPreviewGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = !DragDropHelper.OverrideDragCursors;
            e.Handled = true;
        }

        /// <summary>
        /// The preview runs before OnDrop, so the adorner is already gone when the drop is handled.
        /// </summary>
        private void OnPreviewDrop(object sender, DragEventArgs e)
        {
            CleanUpDrag();
        }

        // Called when a node (flow node or list node) is dropped on this panel
        private void OnDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(FlowNodeFormat.Name))
            {
                CollationFlowNode flowNode = (CollationFlowNode)(e.Data.GetData(FlowNodeFormat.Name));

                // Only a node that has a parent, dropped with the Move effect, is passed to
                // RemoveNodeCommand.
                if (!(flowNode.Parent is null))
                {
                    if (e.Effects == DragDropEffects.Move)
                    {
                        RemoveNodeCommand.Execute(flowNode);
                    }
                }
            }
            // Effects is reset to None after the command runs, so the drag source sees no move of
            // its own to perform.
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        #endregion

        #region Private Helper Methods

        // Stop tracking mouse position and remove any existing adorner
        private void CleanUpDrag()
        {
            // The flag is reset even when no preview exists, so cursors are never left overridden
            // after a drag ends.
            DragDropHelper.OverrideDragCursors = false;

            if (null != _overlayElement)
            {
                AdornerLayer adorner = AdornerLayer.GetAdornerLayer((Visual)Content);

                adorner.Remove(_overlayElement);

                // Clearing the field lets the next drag enter build a fresh preview.
                _overlayElement = null;
            }
        }

        private void OnFlowDiagramChanged(CollationFlowNode droppedNode)
        {
            // Notify the mainview that a new node has been dropped to the right panel
            if (FlowDiagramChangedCommand != null)
            {
                FlowDiagramChangedCommand.Execute(droppedNode);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Runs for every dependency property change on the control. The two node properties are
        /// forwarded to flowDiagram, and the base call keeps normal property handling for all of
        /// them.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Selection follows changes to FocusedFlowNode, so setting it selects that node.
            if (e.Property.Equals(FocusedFlowNodeProperty))
            {
                flowDiagram.SelectNode(FocusedFlowNode);
            }
            else if (e.Property.Equals(EnsureVisibleFlowNodeProperty))
            {
                flowDiagram.ShowNode(EnsureVisibleFlowNode, false);
            }

            base.OnPropertyChanged(e);
        }
        #endregion
    }
}
