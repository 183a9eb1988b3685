/*
 * Code-behind for a WPF report composer page that sizes and zooms its workspace, forwards
 * margin-thumb drags and drag-and-drop onto the page to commands supplied through dependency
 * properties, and shows adorners as feedback. Size changes refresh AvailableWidth and
 * AvailableHeight and then run SizeChangedCommand, while CalculateZoomRate and SetZoomScrollAdjust
 * use the scroll viewer's content area and ruler canvases to turn a page mode into a scale. During
 * a drag, the preview handlers manage one floating preview adorner in _overlayElement, and the
 * drop handlers build WorkspaceDragDropInfo for the floating header or the header and footer drop
 * zones before asking DropCommand. A margin-thumb drag keeps one size adorner in _thumbAdorner
 * from drag start to drag completion.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Media;
using Designer = LormeNix.Reporting.View.Designer;
using DragDropHelper = LormeNix.Reporting.Helper.DragDropHelper;
using Point = System.Windows.Point;

namespace LormeNix.Reporting.View.Composer
{
    /// <summary>
    /// Interaction logic for ComposerWorkspaceView.xaml
    /// </summary>
    public partial class ComposerWorkspaceView : Page
    {
        #region Constants

        /// <summary>
        /// Margin added on each side of the page when fitting it, so 64 units are added to each
        /// required dimension.
        /// </summary>
        private const double _fixedMarginWidth = 32.0;
        /// <summary>
        /// Names used to find the ruler canvases among the scroll viewer's descendants in
        /// TryGetRulerDimensions.
        /// </summary>
        private const string _leftRulerCanvasName = "_leftRulerCanvas";
        private const string _topRulerCanvasName = "_topRulerCanvas";

        #endregion

        #region Data

        /// <summary>
        /// While true, bring-into-view requests are swallowed in OnRequestBringIntoView so the
        /// scroll position is not moved by them.
        /// </summary>
        private bool _blockBringIntoView;
        /// <summary>
        /// Drag preview adorner; non-null only between drag enter and drag leave or drop, which
        /// keeps a single preview on the layer.
        /// </summary>
        private DragDropHelper.DropPreviewAdorner _overlayElement;
        /// <summary>
        /// Size adorner shown during a margin-thumb drag; the null check in AddThumbAdorner relies
        /// on it being cleared on drag completion.
        /// </summary>
        private Adorner _thumbAdorner;
        /// <summary>
        /// NaN means the ruler size is not known yet; TryGetRulerDimensions searches again while
        /// either value is NaN.
        /// </summary>
        private double _leftRulerWidth = double.NaN;
        private double _topRulerHeight = double.NaN;

        #endregion

        #region Constructor

        public ComposerWorkspaceView()
        {
            InitializeComponent();
            _blockBringIntoView = true;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Current zoom, read as ScaleX of the workspace grid's layout transform; any transform
        /// that is not a ScaleTransform counts as 1.0.
        /// </summary>
        public double ZoomRate
        {
            get
            {
                if (_workspaceGrid.LayoutTransform is ScaleTransform scale)
                {
                    return scale.ScaleX;
                }
                else
                {
                    return 1.0;
                }
            }
        }
        /// <summary>
        /// Returns the scale for the page mode: FitWidth fills the content width, FitPage fits both
        /// dimensions, ActualSize keeps currentRate, and other modes give 1.0. If the vertical
        /// scroll bar part can't be found in the template, the result is 1.0 for every mode.
        /// </summary>
        public double CalculateZoomRate(LormeNix.Reporting.Helper.PageMode pageMode, double currentRate, double requiredWidth, double requiredHeight)
        {
            double rate = 1.0;

            // Example: an 800 by 1100 page becomes 864 by 1164 once the fixed margins are added.
            requiredWidth += (_fixedMarginWidth * 2);
            requiredHeight += (_fixedMarginWidth * 2);
            double availableWidth, availableHeight;

            // The scroll content presenter's size excludes visible scroll bars; the page's own
            // size is used only when no presenter is found.
            if (VisualTreeHelperExtended.GetFirstDescendant(mainScrollViewer, typeof(ScrollContentPresenter)) is ScrollContentPresenter presenter)
            {
                availableWidth = presenter.ActualWidth;
                availableHeight = presenter.ActualHeight;
            }
            else
            {
                availableWidth = ActualWidth;
                availableHeight = ActualHeight;
            }

            var verticalScrollBar = mainScrollViewer.Template.FindName("PART_VerticalScrollBar", mainScrollViewer) as ScrollBar;
            if (verticalScrollBar == null)
            {
                rate = 1.0;
            }
            else
            {
                switch (pageMode)
                {
                    case LormeNix.Reporting.Helper.PageMode.FitWidth:
                        // Example: 1000 available over 864 required gives about 1.157. The
                        // branches then allow for the scroll bar: if the scaled height overflows
                        // while the bar is hidden, its width is taken away, because the bar will
                        // appear; if the page fits while the bar is shown, its width is given
                        // back, because the bar will go.
                        rate = availableWidth / requiredWidth;
                        if (requiredHeight * rate > availableHeight && verticalScrollBar.IsVisible == false)
                        {
                            rate = (availableWidth - verticalScrollBar.Width) / requiredWidth;
                        }
                        else if (requiredHeight * rate <= availableHeight && verticalScrollBar.IsVisible)
                        {
                            rate = (availableWidth + verticalScrollBar.Width) / requiredWidth;
                        }
                        break;

                    case LormeNix.Reporting.Helper.PageMode.FitPage:
                        // The scroll bar width is added back so the fit is judged on the width the
                        // content would have without the bar.
                        availableWidth += verticalScrollBar.ActualWidth;
                        var rateW = availableWidth / requiredWidth;
                        var rateH = availableHeight / requiredHeight;
                        // The smaller ratio wins, so the whole page fits: with rateW 1.2 and rateH
                        // 0.6 the result is 0.6.
                        rate = (rateW < rateH) ? rateW : rateH;
                        break;

                    case LormeNix.Reporting.Helper.PageMode.ActualSize:
                        rate = currentRate;
                        break;
                    default:
                        rate = 1.0;
                        break;
                }
            }

            return rate;
        }
        /// <summary>
        /// Returns true once DropCommand accepts the info and has been handed to DispatchCommand at
        /// Input priority, and false if the command is null or CanExecute refuses.
        /// </summary>
        public bool FireDropCommand(WorkspaceDragDropInfo dragDropInfo)
        {
            var dropCommand = DropCommand;
            if (dropCommand != null && dropCommand.CanExecute(dragDropInfo))
            {
                // Passing -1 to all three section controls hides every insertion marker before the
                // drop command is handed on.
                _stackedHeaderControl.ShowInsertionMarker(-1);
                _bodyControl.ShowInsertionMarker(-1);
                _footerControl.ShowInsertionMarker(-1);

                LormeNix.Reporting.Controls.Command.DispatchCommand(Dispatcher, System.Windows.Threading.DispatcherPriority.Input, dropCommand, dragDropInfo);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Asks DropCommand only through CanExecute, so drag-over handlers can set the cursor
        /// effect without running the drop.
        /// </summary>
        public bool CanExecuteDropCommand(WorkspaceDragDropInfo dragDropInfo)
        {
            ICommand dropCommand = DropCommand;
            if ((dropCommand != null) && dropCommand.CanExecute(dragDropInfo))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same pattern as FireDropCommand, but uses Normal priority and leaves insertion markers
        /// as they are.
        /// </summary>
        public bool FireDragMoveCommand(WorkspaceDragDropInfo dragDropInfo)
        {
            var dragMoveCommand = DragMoveCommand;
            if (dragMoveCommand != null && dragMoveCommand.CanExecute(dragDropInfo))
            {
                LormeNix.Reporting.Controls.Command.DispatchCommand(Dispatcher, System.Windows.Threading.DispatcherPriority.Normal, dragMoveCommand, dragDropInfo);
                return true;
            }

            return false;
        }
        public bool CanExecuteDragMoveCommand(WorkspaceDragDropInfo dragDropInfo)
        {
            if ((DragMoveCommand is ICommand dragMoveCommand) && dragMoveCommand.CanExecute(dragDropInfo))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Walks up the visual tree, starting with the element itself, and returns the first
        /// ComposerWorkspaceView found, or null when the root is reached without one.
        /// </summary>
        public static ComposerWorkspaceView GetWorkspaceView(FrameworkElement child)
        {
            for (DependencyObject parent = child;
                 parent != null;
                 parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is ComposerWorkspaceView workspaceView)
                {
                    return workspaceView;
                }
            }

            return null;
        }
        /// <summary>
        /// Passes the ruler sizes to the scroll viewer's zoom scroll adjustment; if either ruler
        /// size is still unknown, nothing happens.
        /// </summary>
        public void SetZoomScrollAdjust(double zoomRate, double newZoomRate)
        {
            if (TryGetRulerDimensions(out double leftRulerWidth, out double topRulerHeight))
            {
                mainScrollViewer.SetZoomScrollAdjust(zoomRate, newZoomRate, leftRulerWidth, topRulerHeight);
            }
        }

        #endregion

        #region Dependency Properties

        public ICommand SizeChangedCommand
        {
            get => (ICommand)GetValue(SizeChangedCommandProperty);
            set => SetValue(SizeChangedCommandProperty, value);
        }

        public static readonly DependencyProperty SizeChangedCommandProperty = DependencyProperty.Register(
            nameof(SizeChangedCommand),
            typeof(ICommand),
            typeof(ComposerWorkspaceView));

        public object SizeChangedCommandParameter
        {
            get => GetValue(SizeChangedCommandParameterProperty);
            set => SetValue(SizeChangedCommandParameterProperty, value);
        }

        public static readonly DependencyProperty SizeChangedCommandParameterProperty = DependencyProperty.Register(
            nameof(SizeChangedCommandParameter),
            typeof(object),
            typeof(ComposerWorkspaceView));

        /// <summary>
        /// Set by CalculateAvailableSize to the size of the scroll content area each time the
        /// view's size changes.
        /// </summary>
        public double AvailableWidth
        {
            get => (double)GetValue(AvailableWidthProperty);
            set => SetValue(AvailableWidthProperty, value);
        }

        public static readonly DependencyProperty AvailableWidthProperty = DependencyProperty.Register(
            nameof(AvailableWidth),
            typeof(double),
            typeof(ComposerWorkspaceView));

        public double AvailableHeight
        {
            get => (double)GetValue(AvailableHeightProperty);
            set => SetValue(AvailableHeightProperty, value);
        }

        public static readonly DependencyProperty AvailableHeightProperty = DependencyProperty.Register(
            nameof(AvailableHeight),
            typeof(double),
            typeof(ComposerWorkspaceView));

        /// <summary>
        /// Receives a CanvasDragThumbDelta for each margin-thumb drag step.
        /// </summary>
        public ICommand CanvasDragDeltaCommand
        {
            get => (ICommand)GetValue(CanvasDragDeltaCommandProperty);
            set => SetValue(CanvasDragDeltaCommandProperty, value);
        }

        public static readonly DependencyProperty CanvasDragDeltaCommandProperty = DependencyProperty.Register(
            nameof(CanvasDragDeltaCommand),
            typeof(ICommand),
            typeof(ComposerWorkspaceView));

        public ICommand DropCommand
        {
            get => (ICommand)GetValue(DropCommandProperty);
            set => SetValue(DropCommandProperty, value);
        }

        public static readonly DependencyProperty DropCommandProperty = DependencyProperty.Register(
            nameof(DropCommand),
            typeof(ICommand),
            typeof(ComposerWorkspaceView));

        public ICommand DragMoveCommand
        {
            get => (ICommand)GetValue(DragMoveCommandProperty);
            set => SetValue(DragMoveCommandProperty, value);
        }

        public static readonly DependencyProperty DragMoveCommandProperty = DependencyProperty.Register(
            nameof(DragMoveCommand),
            typeof(ICommand),
            typeof(ComposerWorkspaceView));
        /// <summary>
        /// Set to the usable page rectangle's data context by a Ctrl plus left-button press.
        /// </summary>
        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem),
            typeof(object),
            typeof(ComposerWorkspaceView));

        #endregion


        #region Private Method

        /// <summary>
        /// Size-change handler; recomputes the available size and then notifies through
        /// SizeChangedCommand.
        /// </summary>
        private void SizeChangedEventHandler(object sender, SizeChangedEventArgs e)
        {
            CalculateAvailableSize();
        }

        private void CalculateAvailableSize()
        {
            // The scroll viewer's own size is the fallback, used when it has no visual children
            // yet or no content presenter.
            double contentWidth = mainScrollViewer.ActualWidth;
            double contentHeight = mainScrollViewer.ActualHeight;

            if (VisualTreeHelper.GetChildrenCount(mainScrollViewer) > 0 &&
                VisualTreeHelperExtended.GetFirstDescendant(mainScrollViewer, typeof(ScrollContentPresenter)) is ScrollContentPresenter presenter)
            {
                contentWidth = presenter.ActualWidth;
                contentHeight = presenter.ActualHeight;
            }

            AvailableWidth = contentWidth;
            AvailableHeight = contentHeight;

            // In both branches the command receives SizeChangedCommandParameter, which may be
            // null. Execute is called without asking CanExecute first.
            if (SizeChangedCommand != null)
            {
                if (SizeChangedCommandParameter != null)
                {
                    SizeChangedCommand.Execute(SizeChangedCommandParameter);
                }
                else
                {
                    SizeChangedCommand.Execute(null);
                }
            }
        }
        /// <summary>
        /// Setting Handled stops the request from reaching the scroll viewer, which would otherwise
        /// scroll to the requesting element.
        /// </summary>
        private void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            if (_blockBringIntoView)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Each drag step sends the horizontal and vertical change together with the thumb's Tag,
        /// so the command can tell which margin moved. The adorner is then redrawn to show the new
        /// size.
        /// </summary>
        private void OnMarginThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (CanvasDragDeltaCommand is ICommand command && sender is FrameworkElement thumb)
            {
                var arg = new CanvasDragThumbDelta(e.HorizontalChange, e.VerticalChange, thumb.Tag);
                command.Execute(arg);

                _thumbAdorner?.InvalidateVisual();
            }
        }

        private void OnMarginThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            // A sender that is not a FrameworkElement becomes null here, and AddThumbAdorner then
            // does nothing.
            var thumb = sender as FrameworkElement;
            AddThumbAdorner(thumb);
        }

        /// <summary>
        /// Adds a size adorner only when none is shown and a thumb is given. The adorner takes the
        /// thumb's Tag as a ComposerSize (null if it is another type) and the zoom at drag start.
        /// </summary>
        private void AddThumbAdorner(FrameworkElement dragThumb)
        {
            if (_thumbAdorner == null && dragThumb != null)
            {
                // The adorner layer is looked up from the page's content, and nothing is added if
                // no layer exists above it.
                var layer = AdornerLayer.GetAdornerLayer(this.Content as Visual);
                if (layer != null)
                {
                    var adorner = new Designer.ThumbDisplaySizeAdorner(this,
                        dragThumb.Tag as LormeNix.Reporting.ComposerModel.Document.ComposerSize, ZoomRate);
                    if (adorner != null)
                    {
                        layer.Add(adorner);
                        _thumbAdorner = adorner;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the size adorner and clears the field, so the next drag start can add a new one.
        /// </summary>
        private void OnMarginThumbDragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (_thumbAdorner != null)
            {
                var layer = AdornerLayer.GetAdornerLayer(this.Content as Visual);
                layer.Remove(_thumbAdorner);
                _thumbAdorner = null;
            }
        }
        /// <summary>
        /// Builds the drop preview only on the first enter of a drag, because enter can be raised
        /// again while _overlayElement still exists. The dragged data is read with the object type
        /// as its format and shown through the _reportBlockTemplate resource.
        /// </summary>
        private void OnWorkspacePreviewDragEnter(object sender, System.Windows.DragEventArgs e)
        {
            if (_overlayElement == null)
            {
                var reportBlock = (LormeNix.Reporting.BusinessEntities.ReportDefinitions.ReportBlock)e.Data.GetData(typeof(object));
                ContentPresenter presenter = new ContentPresenter();
                presenter.Content = reportBlock;
                // The page's resources are merged into the presenter so the template and its
                // resources resolve for an element that is not in the page's tree.
                presenter.Resources.MergedDictionaries.Add(this.Resources);
                presenter.ContentTemplate = (DataTemplate)this.FindResource("_reportBlockTemplate");

                _overlayElement = new DragDropHelper.DropPreviewAdorner(this.Content as UIElement, presenter);
                var dropPoint = e.GetPosition(Content as IInputElement);
                // Centres the preview horizontally on the cursor and puts its top edge at the
                // cursor: with the cursor at X 300 and a width of 100, LeftOffset is 250.
                _overlayElement.LeftOffset = dropPoint.X - (_overlayElement.ActualWidth / 2);
                _overlayElement.TopOffset = dropPoint.Y;

                AdornerLayer.GetAdornerLayer(this.Content as Visual).Add(_overlayElement);
            }
        }

        /// <summary>
        /// Leave and preview drop both remove the preview adorner, so it does not stay after the
        /// drag ends or moves away.
        /// </summary>
        private void OnWorkspacePreviewDragLeave(object sender, System.Windows.DragEventArgs e)
        {
            CleanUpDrag();
        }
        /// <summary>
        /// Keeps the preview under the cursor, using the same offsets as on drag enter.
        /// </summary>
        private void OnWorkspacePreviewDragOver(object sender, System.Windows.DragEventArgs e)
        {
            if (_overlayElement != null)
            {
                var dropPoint = e.GetPosition(Content as IInputElement);
                _overlayElement.LeftOffset = dropPoint.X - (_overlayElement.ActualWidth / 2);
                _overlayElement.TopOffset = dropPoint.Y;
            }
        }
        /// <summary>
        /// Allows a Move only when the cursor is inside the floating header and DropCommand accepts
        /// it; every other position shows None. The event is marked handled in both cases.
        /// </summary>
        private void OnWorkspaceDragOver(object sender, System.Windows.DragEventArgs e)
        {
            var location = e.GetPosition(_floatingHeaderControl);
            // The lower bounds are inclusive and the upper bounds exclusive: with a width of 200,
            // X 0 is inside and X 200 is outside.
            if ((location.X >= 0) && (location.X < _floatingHeaderControl.ActualWidth) &&
                (location.Y >= 0) && (location.Y < _floatingHeaderControl.ActualHeight))
            {
                var dragDropInfo = new WorkspaceDragDropInfo(WorkspaceDragAction.GlobalDrag, e.Data.GetData(typeof(object)), _floatingHeaderControl.DataContext, location);
                if (CanExecuteDropCommand(dragDropInfo))
                {
                    e.Effects = System.Windows.DragDropEffects.Move;
                    e.Handled = true;
                    return;
                }
            }

            e.Effects = System.Windows.DragDropEffects.None;
            e.Handled = true;
        }
        /// <summary>
        /// Keeps the system drag cursors, which follow the Effects set by the drag-over handlers.
        /// </summary>
        private void OnWorkspacePreviewGiveFeedback(object sender, System.Windows.GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = true;
            e.Handled = true;
        }
        private void OnWorkspacePreviewDrop(object sender, System.Windows.DragEventArgs e)
        {
            CleanUpDrag();
        }
        /// <summary>
        /// Does the same hit test as OnWorkspaceDragOver, but runs the drop. The effect is Move
        /// only when FireDropCommand accepted it.
        /// </summary>
        private void OnWorkspaceDrop(object sender, System.Windows.DragEventArgs e)
        {
            var location = e.GetPosition(_floatingHeaderControl);
            if ((location.X >= 0) && (location.X < _floatingHeaderControl.ActualWidth) &&
                (location.Y >= 0) && (location.Y < _floatingHeaderControl.ActualHeight))
            {
                var dragDropInfo = new WorkspaceDragDropInfo(WorkspaceDragAction.GlobalDrag, e.Data.GetData(typeof(object)), _floatingHeaderControl.DataContext, location);
                if (FireDropCommand(dragDropInfo))
                {
                    e.Effects = System.Windows.DragDropEffects.Move;
                    e.Handled = true;
                    return;
                }
            }

            e.Effects = System.Windows.DragDropEffects.None;
            e.Handled = true;
        }
        /// <summary>
        /// Effect feedback for the header and footer drop zones; any other sender, or a null
        /// DropCommand, gives None.
        /// </summary>
        private void OnPageRegionDragOver(object sender, System.Windows.DragEventArgs e)
        {
            bool canDrop = false;
            if (DropCommand != null)
            {
                WorkspaceDragDropInfo dragDropInfo = null;

                var location = e.GetPosition(sender as IInputElement);
                // Only the horizontal position inside the zone is passed on, so every point in a
                // zone at the same X gives the same location.
                location.Y = 0;

                if (sender == _headerDropZone)
                {
                    // The header zone targets the stacked header's data context and the footer
                    // zone targets the footer's data context, so the command sees the section
                    // rather than the zone element.
                    dragDropInfo = new WorkspaceDragDropInfo(WorkspaceDragAction.GlobalDrag, e.Data.GetData(typeof(object)), _stackedHeaderControl.DataContext, location);
                }
                else if (sender == _footerDropZone)
                {
                    dragDropInfo = new WorkspaceDragDropInfo(WorkspaceDragAction.GlobalDrag, e.Data.GetData(typeof(object)), _footerControl.DataContext, location);
                }

                if (dragDropInfo != null)
                {
                    canDrop = CanExecuteDropCommand(dragDropInfo);
                }
            }
            e.Handled = true;
            e.Effects = (canDrop ? System.Windows.DragDropEffects.Move : System.Windows.DragDropEffects.None);
        }
        private void OnPageRegionDrop(object sender, System.Windows.DragEventArgs e)
        {
            WorkspaceDragDropInfo dragDropInfo = null;

            var location = e.GetPosition(sender as IInputElement);
            location.Y = 0;

            if (sender == _headerDropZone)
            {
                dragDropInfo = new WorkspaceDragDropInfo(WorkspaceDragAction.GlobalDrag, e.Data.GetData(typeof(object)), _stackedHeaderControl.DataContext, location);
            }
            else if (sender == _footerDropZone)
            {
                dragDropInfo = new WorkspaceDragDropInfo(WorkspaceDragAction.GlobalDrag, e.Data.GetData(typeof(object)), _footerControl.DataContext, location);
            }

            // A drop on a region is marked handled here so that it does not bubble to the
            // workspace Drop handler, and the effect follows the return value of FireDropCommand.
            bool dropped = false;
            if (dragDropInfo != null)
            {
                dropped = FireDropCommand(dragDropInfo);
            }
            e.Handled = true;
            e.Effects = (dropped ? System.Windows.DragDropEffects.Move : System.Windows.DragDropEffects.None);
        }
        /// <summary>
        /// Removes the preview adorner if there is one and clears the field, so the next drag enter
        /// builds a fresh preview. Calling it when no preview exists does nothing.
        /// </summary>
        private void CleanUpDrag()
        {
            if (_overlayElement != null)
            {
                var layer = AdornerLayer.GetAdornerLayer(this.Content as Visual);
                layer.Remove(_overlayElement);
                _overlayElement = null;
            }
        }

        /// <summary>
        /// Selects the usable page rectangle's data context, whatever element raised the event.
        /// </summary>
        private void OnCtrlMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectedItem = _usablePageRectangle.DataContext;
        }

        private bool TryGetRulerDimensions(out double leftRulerWidth, out double topRulerHeight)
        {
            // The ruler canvases live in the scroll viewer template and cannot be reached by
            // field, so they are found by name. The search runs while either size is still NaN,
            // and the results are cached for later calls.
            if (double.IsNaN(_leftRulerWidth) || double.IsNaN(_topRulerHeight))
            {
                var canvasList = VisualTreeHelperExtended.GetAllDescendants<Canvas>(mainScrollViewer);
                if (canvasList != null)
                {
                    // The search stops once both sizes are known, and a later match for the same
                    // name overwrites the earlier one.
                    foreach (var item in canvasList)
                    {
                        if (item.Name == _leftRulerCanvasName)
                        {
                            // A canvas whose size is 0 is cached as 0, not NaN, so it is not
                            // searched for again on later calls.
                            _leftRulerWidth = item.ActualWidth;
                        }
                        else if (item.Name == _topRulerCanvasName)
                        {
                            _topRulerHeight = item.ActualHeight;
                        }

                        if (double.IsNaN(_leftRulerWidth) == false && double.IsNaN(_topRulerHeight) == false)
                        {
                            break;
                        }
                    }
                }
            }

            // Values are returned even on failure, so callers must check the result; the result is
            // false while either size is still NaN.
            leftRulerWidth = _leftRulerWidth;
            topRulerHeight = _topRulerHeight;
            return !double.IsNaN(leftRulerWidth) && !double.IsNaN(topRulerHeight);
        }

        #endregion
    }
}
