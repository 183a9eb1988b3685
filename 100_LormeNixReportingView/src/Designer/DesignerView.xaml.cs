/*
 * Hosts a report designer page whose header, body and footer layout controls sit inside
 * mainScrollViewer, and routes focus, scrolling, point conversion and zoom to whichever part is
 * visible. The viewport size is recomputed on resize and on visual child changes, written into
 * AvailableWidth and AvailableHeight, and then announced through an optional command.
 * Bring-into-view requests are swallowed by default, and only BringIntoView lifts that block, for
 * the length of its own call. Ruler canvas sizes are looked up in the visual tree and cached, then
 * passed to the scroll viewer when the zoom changes.
 */
using ActiproSoftware.Windows.Media;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.Helper;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace LormeNix.Reporting.View.Designer
{
    public partial class DesignerView : Page
    {
        /// <summary>
        /// Margin added on each side of the page in CalculateZoomRate, so the required width and
        /// height each grow by 64 before any ratio is taken.
        /// </summary>
        private const Double _fixedMarginWidth = 32;
        /// <summary>
        /// Canvas names matched against descendants of mainScrollViewer in TryGetRulerDimensions.
        /// </summary>
        private const string _leftRulerCanvasName = "_leftRulerCanvas";
        private const string _topRulerCanvasName = "_topRulerCanvas";

        /// <summary>
        /// Command executed by CalculateAvailableSize after each recompute of the viewport size;
        /// when it is unset, no notification is sent.
        /// </summary>
        public static readonly DependencyProperty SizeChangedCommandProperty =
            DependencyProperty.Register(nameof(SizeChangedCommand),
                                        typeof(ICommand),
                                        typeof(DesignerView));

        /// <summary>
        /// Argument handed to SizeChangedCommand; a null value is passed on as null.
        /// </summary>
        public static readonly DependencyProperty SizeChangedCommandParameterProperty =
            DependencyProperty.Register(nameof(SizeChangedCommandParameter),
                                        typeof(Object),
                                        typeof(DesignerView));

        public ICommand SizeChangedCommand
        {
            get { return (ICommand)GetValue(SizeChangedCommandProperty); }
            set { SetValue(SizeChangedCommandProperty, value); }
        }

        public Object SizeChangedCommandParameter
        {
            get { return GetValue(SizeChangedCommandParameterProperty); }
            set { SetValue(SizeChangedCommandParameterProperty, value); }
        }

        /// <summary>
        /// Viewport width truncated to a whole number, so 812.7 becomes 812; written only by
        /// CalculateAvailableSize.
        /// </summary>
        public static readonly DependencyProperty AvailableWidthProperty =
            DependencyProperty.Register(nameof(AvailableWidth),
                                        typeof(Int32),
                                        typeof(DesignerView));

        public Int32 AvailableWidth
        {
            get { return (Int32)GetValue(AvailableWidthProperty); }
            set { SetValue(AvailableWidthProperty, value); }
        }

        /// <summary>
        /// Viewport height, truncated the same way as AvailableWidth and set in the same step.
        /// </summary>
        public static readonly DependencyProperty AvailableHeightProperty =
            DependencyProperty.Register(nameof(AvailableHeight),
                                        typeof(Int32),
                                        typeof(DesignerView));

        public Int32 AvailableHeight
        {
            get { return (Int32)GetValue(AvailableHeightProperty); }
            set { SetValue(AvailableHeightProperty, value); }
        }

        /// <summary>
        /// NaN means the ruler has not been found yet, which keeps TryGetRulerDimensions searching
        /// on later calls.
        /// </summary>
        private Double _leftRulerWidth = Double.NaN;
        private Double _topRulerHeight = Double.NaN;

        /// <summary>
        /// Blocking starts on, so bring-into-view requests are suppressed from the first layout
        /// onward.
        /// </summary>
        public DesignerView()
        {
            this.InitializeComponent();
            _blockBringIntoView = true;
        }

        /// <summary>
        /// Checks header, body, then footer, and focuses the first visible one; if none is visible,
        /// nothing is focused.
        /// </summary>
        public void SetFocusOnCurrentPart()
        {
            if (_headerLayoutDesignControl.IsVisible)
                _headerLayoutDesignControl.Focus();

            else if (_bodyLayoutDesignControl.IsVisible)
                _bodyLayoutDesignControl.Focus();

            else if (_footerLayoutDesignControl.IsVisible)
                _footerLayoutDesignControl.Focus();
        }

        /// <summary>
        /// Checks header, then footer, and uses the body when neither is visible, without testing
        /// the body's own visibility.
        /// </summary>
        public Point GetCanvasPointToScreen(Point canvasPoint)
        {
            LayoutDesignControl layoutDesignControl = null;

            if (_headerLayoutDesignControl.IsVisible)
                layoutDesignControl = _headerLayoutDesignControl;
            
            else if (_footerLayoutDesignControl.IsVisible)
                layoutDesignControl = _footerLayoutDesignControl;
            
            else
                layoutDesignControl = _bodyLayoutDesignControl;

            return layoutDesignControl.PointToScreen(canvasPoint);
        }

        /// <summary>
        /// Uses the first visible part in header, body, footer order; the private overload then
        /// does nothing if the item belongs to a different part.
        /// </summary>
        public void SetFocusOnItem(VisualDesignItem visualDesignItem)
        {
            if (_headerLayoutDesignControl.IsVisible)
                SetFocusOnItem(_headerLayoutDesignControl, visualDesignItem);
            
            else if (_bodyLayoutDesignControl.IsVisible)
                SetFocusOnItem(_bodyLayoutDesignControl, visualDesignItem);
            
            else if (_footerLayoutDesignControl.IsVisible)
                SetFocusOnItem(_footerLayoutDesignControl, visualDesignItem);
        }

        /// <summary>
        /// Same part selection as SetFocusOnItem, delegating to the private overload that briefly
        /// lifts the bring-into-view block.
        /// </summary>
        public void BringIntoView(VisualDesignItem visualDesignItem)
        {
            if (_headerLayoutDesignControl.IsVisible)
                BringIntoView(_headerLayoutDesignControl, visualDesignItem);
            
            else if (_bodyLayoutDesignControl.IsVisible)
                BringIntoView(_bodyLayoutDesignControl, visualDesignItem);
            
            else if (_footerLayoutDesignControl.IsVisible)
                BringIntoView(_footerLayoutDesignControl, visualDesignItem);
        }

        /// <summary>
        /// FitWidth scales the padded page width to the viewport, FitPage takes the smaller of the
        /// width and height ratios, Zoom keeps currentRate, and ActualSize or any other mode gives
        /// 1.0. Example for FitPage: viewport 900 by 700 and page 800 by 1000 pad to 864 by 1064,
        /// giving ratios 1.042 and 0.658, so 0.658 is returned.
        /// </summary>
        public Double CalculateZoomRate(PageMode pageMode, Double currentRate, Double requiredWidth, Double requiredHeight)
        {
            Double zoomRate = 1.0;

            requiredWidth += _fixedMarginWidth * 2;
            requiredHeight += _fixedMarginWidth * 2;

            Double scrollAreaWidth, scrollAreaHeight;

            // The presenter's size leaves out the scroll bars, and one pixel is taken off each
            // side; before the template has produced a presenter, the page's own size is used
            // instead.
            ScrollContentPresenter scrollContentPresenter = VisualTreeHelperExtended.GetFirstDescendant(mainScrollViewer, typeof(ScrollContentPresenter)) as ScrollContentPresenter;

            if (scrollContentPresenter != null)
            {
                scrollAreaWidth = scrollContentPresenter.ActualWidth - 1;
                scrollAreaHeight = scrollContentPresenter.ActualHeight - 1;
            }
            else
            {
                scrollAreaWidth = this.ActualWidth;
                scrollAreaHeight = this.ActualHeight;
            }

            // May be null, and then every scroll bar correction below is skipped.
            ScrollBar vScrollBar = mainScrollViewer.Template.FindName("PART_VerticalScrollBar", mainScrollViewer) as ScrollBar;

            switch (pageMode)
            {
                case PageMode.FitWidth:

                    zoomRate = scrollAreaWidth / requiredWidth;

                    // Example: a 1000 wide viewport and an 864 wide padded page give 1.157. If the
                    // page is too tall at that rate and the bar is hidden, the bar's width is
                    // taken off the viewport; if it fits but the bar is showing, the width is
                    // added back. The rate then matches the bar state the new zoom will produce.
                    Boolean needBar = requiredHeight * zoomRate > scrollAreaHeight;

                    // addressing calculation flickering
                    if (needBar && vScrollBar != null && !vScrollBar.IsVisible)
                        zoomRate = (scrollAreaWidth - vScrollBar.Width) / requiredWidth;
                    else if (!needBar && vScrollBar != null && vScrollBar.IsVisible)
                        zoomRate = (scrollAreaWidth + vScrollBar.Width) / requiredWidth;

                    break;
                case PageMode.FitPage:

                    // Adds the bar's current width back, so the fit is computed as if no vertical
                    // bar were present, because a page fitted by height does not need one.
                    if (vScrollBar != null)
                        scrollAreaWidth += vScrollBar.ActualWidth;

                    Double widthRate = scrollAreaWidth / requiredWidth;
                    Double heightRate = scrollAreaHeight / requiredHeight;

                    zoomRate = widthRate < heightRate ? widthRate : heightRate;
                    break;
                case PageMode.Zoom:
                    zoomRate = currentRate;
                    break;
                case PageMode.ActualSize:
                default:
                    zoomRate = 1.0;
                    break;
            }

            return zoomRate;
        }

        /// <summary>
        /// Does nothing until both rulers have been measured; the scroll viewer receives both zoom
        /// rates plus the ruler sizes.
        /// </summary>
        public void SetZoomScrollAdjust(Double zoomRate, Double newZoomRate)
        {
            if (TryGetRulerDimensions(out Double leftRulerWidth, out Double topRulerHeight))
            {
                // Compensate for the added thickness to the canvas size caused by the rectangle
                // outline and the ruler shifted over top it.
                mainScrollViewer.SetZoomScrollAdjust(zoomRate, newZoomRate, leftRulerWidth, topRulerHeight);
            }
        }

        /// <summary>
        /// Refreshes the available size when page content is added or replaced, not only on resize.
        /// </summary>
        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);

            CalculateAvailableSize();
        }

        /// <summary>
        /// Resize handler; recomputes the available size in the same way as a visual child change.
        /// </summary>
        private void SizeChangedEventHandler(Object sender, SizeChangedEventArgs e)
        {
            CalculateAvailableSize();
        }

        /// <summary>
        /// The child count check skips the descendant search before the scroll viewer has any
        /// visual children; until a presenter is found, the whole viewer's size is used.
        /// </summary>
        private void CalculateAvailableSize()
        {
            Double scrollAreaWidth = mainScrollViewer.ActualWidth;
            Double scrollAreaHeight = mainScrollViewer.ActualHeight;

            if (VisualTreeHelper.GetChildrenCount(mainScrollViewer) > 0)
            {
                ScrollContentPresenter scrollContentPresenter = VisualTreeHelperExtended.GetFirstDescendant(mainScrollViewer, typeof(ScrollContentPresenter)) as ScrollContentPresenter;

                if (scrollContentPresenter != null)
                {
                    scrollAreaWidth = scrollContentPresenter.ActualWidth;
                    scrollAreaHeight = scrollContentPresenter.ActualHeight;
                }
            }

            AvailableWidth = (Int32) scrollAreaWidth;
            AvailableHeight = (Int32) scrollAreaHeight;

            // Runs after both properties are set, so the command sees the new values.
            if (SizeChangedCommand != null)
            {
                if (SizeChangedCommandParameter == null)
                {
                    SizeChangedCommand.Execute(null);
                }
                else
                {
                    SizeChangedCommand.Execute(SizeChangedCommandParameter);
                }

            }
        }

        // There is a problem that the item being dragged does not keep focus when all items scroll into
        // view after a drag operation.  To prevent this, block RequestBringIntoViewEvents except for
        // during mouse clicks on items.
        private Boolean _blockBringIntoView;

        /// <summary>
        /// Marks requests as handled while blocked, so they go no further up the tree; only
        /// BringIntoView clears the flag.
        /// </summary>
        private void OnRequestBringIntoView(Object sender, RequestBringIntoViewEventArgs e)
        {
            if (_blockBringIntoView)
                e.Handled = true;
        }

        /// <summary>
        /// ContainerFromItem gives null when no container has been generated for the item, and then
        /// nothing is focused.
        /// </summary>
        private void SetFocusOnItem(LayoutDesignControl container, VisualDesignItem visualDesignItem)
        {
            if (container.Items.Contains(visualDesignItem))
            {
                LayoutCanvasItem layoutCanvasItem = container.ItemContainerGenerator.ContainerFromItem(visualDesignItem) as LayoutCanvasItem;

                if (layoutCanvasItem != null)
                    layoutCanvasItem.Focus();
            }
        }

        /// <summary>
        /// BringIntoView raises its request synchronously, so clearing the flag just around that
        /// call lets this one request through; the flag is set again straight after.
        /// </summary>
        private void BringIntoView(LayoutDesignControl container, VisualDesignItem visualDesignItem)
        {
            if (container.Items.Contains(visualDesignItem))
            {
                LayoutCanvasItem layoutCanvasItem = container.ItemContainerGenerator.ContainerFromItem(visualDesignItem) as LayoutCanvasItem;

                if (layoutCanvasItem != null)
                {
                    _blockBringIntoView = false;
                    layoutCanvasItem.BringIntoView();
                    _blockBringIntoView = true;
                }
            }
        }

        // Used to compensate for the new outline and ruler rectangle thickness added when a report is zoomed in.
        private Boolean TryGetRulerDimensions(out Double leftRulerWidth, out Double topRulerHeight)
        {
            // Searches while either value is still unmeasured, so a ruler added later is still
            // picked up.
            if (Double.IsNaN(_leftRulerWidth) || Double.IsNaN(_topRulerHeight))
            {
                var allCanvases = VisualTreeHelperExtended.GetAllDescendants<Canvas>(mainScrollViewer);
                if (allCanvases != null)
                {
                    foreach (var aCanvas in allCanvases)
                    {
                        // Any canvas with a matching Name counts as found, even one still
                        // measuring 0 before layout, since only NaN causes a later search.
                        if (aCanvas.Name == _leftRulerCanvasName)
                            _leftRulerWidth = aCanvas.ActualWidth;
                        else if (aCanvas.Name == _topRulerCanvasName)
                            _topRulerHeight = aCanvas.ActualHeight;

                        // Stops the walk once both sizes are known.
                        if (!Double.IsNaN(_leftRulerWidth) && !Double.IsNaN(_topRulerHeight))
                            break;
                    }
                }
            }

            // The cached values are copied out even when false is returned, so a ruler that was
            // not found comes back as NaN.
            leftRulerWidth = _leftRulerWidth;
            topRulerHeight = _topRulerHeight;
            return !Double.IsNaN(leftRulerWidth) && !Double.IsNaN(topRulerHeight);
        }
    }
}
