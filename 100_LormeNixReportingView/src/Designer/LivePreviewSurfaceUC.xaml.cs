/*
 * Keeps the active page index and the vertical scroll position of an ancestor
 * PageChangingCommandScrollViewer in step in both directions. When the viewer scrolls,
 * ScrollViewerScrollChanged picks the page nearest the viewport centre and writes it to
 * ActivePage. When ActivePage is set from elsewhere, OnActivePageChanged scrolls to that page's
 * top, and the _processingScrollEvent flag stops the first direction from triggering the second.
 * OnLoaded must run before either path works, because it finds and subscribes to the scroll viewer
 * and sets the margin adjustment.
 */
#region Namespaces

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using LormeNix.Reporting.Controls;
using ActiproSoftware.Windows.Media;

#endregion

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for LivePreviewSurfaceUC.xaml
    /// </summary>
    public partial class LivePreviewSurfaceUC : UserControl
    {
        /// <summary>
        /// Half of LivePreviewView.FixedMarginWidth, set in OnLoaded and added to the top of each
        /// page after the first when scrolling to it.
        /// </summary>
        private double _fixedMarginAdjustment = 0.0;
        /// <summary>
        /// True only while a scroll event is writing ActivePage, so the change callback does not
        /// scroll back.
        /// </summary>
        private bool _processingScrollEvent = false;
        private FrameworkElement _parent = null;
        private PageChangingCommandScrollViewer _scrollViewer;
        #region Constructor

        public LivePreviewSurfaceUC()
        {
            InitializeComponent();
            Loaded += (OnLoaded);
        }

        #endregion

        #region Interface

        public static readonly DependencyProperty ExpressionEditorCommandProperty = DependencyProperty.Register("ExpressionEditorCommand", typeof(ICommand), typeof(LivePreviewSurfaceUC));

        public ICommand ExpressionEditorCommand
        {
            get
            {
                return (ICommand)this.GetValue(ExpressionEditorCommandProperty);
            }
            set
            {
                this.SetValue(ExpressionEditorCommandProperty, value);
            }
        }

        public static readonly DependencyProperty EditChartDataCommandProperty = DependencyProperty.Register("EditChartDataCommand", typeof(ICommand), typeof(LivePreviewSurfaceUC));

        public ICommand EditChartDataCommand
        {
            get
            {
                return (ICommand)this.GetValue(EditChartDataCommandProperty);
            }
            set
            {
                this.SetValue(EditChartDataCommandProperty, value);
            }
        }

        public static readonly DependencyProperty OpenSubreportCommandProperty = DependencyProperty.Register("OpenSubreportCommand", typeof(ICommand), typeof(LivePreviewSurfaceUC));

        public ICommand OpenSubreportCommand
        {
            get
            {
                return (ICommand)this.GetValue(OpenSubreportCommandProperty);
            }
            set
            {
                this.SetValue(OpenSubreportCommandProperty, value);
            }
        }

        public static readonly DependencyProperty ActivePageProperty =
            DependencyProperty.Register("ActivePage", typeof(int), typeof(LivePreviewSurfaceUC), new PropertyMetadata(1, OnActivePageChanged));

        public int ActivePage
        {
            get
            {
                return (int)GetValue(ActivePageProperty);
            }
            set
            {
                SetValue(ActivePageProperty, value);
            }
        }

        public ItemsControl PagesItemsControl
        {
            get
            {
                return _pagesItemsControl;
            }
        }

        #endregion

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (TryFindFocusableParent(this, out _parent))
            {
                _parent.Focus();
            }
            // Loaded can fire again when the control re-enters the tree, so any earlier
            // subscription is removed first to avoid handling each scroll twice.
            if (_scrollViewer != null)
            {
                _scrollViewer.ScrollChanged -= (ScrollViewerScrollChanged);
            }
            // An ancestor PageChangingCommandScrollViewer is required; without one the
            // subscription on the next line throws.
            _scrollViewer = this.GetAncestor<PageChangingCommandScrollViewer>();
            _scrollViewer.ScrollChanged += (ScrollViewerScrollChanged);
            _fixedMarginAdjustment = LivePreviewView.FixedMarginWidth / 2;
        }

        private void ScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            _processingScrollEvent = true;
            int numPages = PagesItemsControl.Items.Count;
            // With zero or one page, ActivePage is left unchanged.
            if (numPages > 1)
            {
                // Find page closest to centre of visible scrollable area
                double[] distances = new double[numPages];
                double scrollableCentreY = e.VerticalOffset + e.ViewportHeight / 2;
                // Scroll offsets include the LayoutTransform, but Canvas.Top and ActualHeight do
                // not, so page edges are multiplied by ScaleY. A missing or non-scale transform
                // counts as 1.0.
                double zoomRate = (this.LayoutTransform as ScaleTransform)?.ScaleY ?? 1.0;
                int closestPage = -1;
                for (int i = 0; i < numPages; i++)
                {
                    // Every item must be a LivePreviewPageItemsControl; any other item becomes
                    // null and the next line throws.
                    LivePreviewPageItemsControl page = PagesItemsControl.Items[i] as LivePreviewPageItemsControl;
                    // For example, take Canvas.Top 800, ActualHeight 1000 and zoom 0.5: the page
                    // spans 416 to 916. An offset of 300 and a viewport of 400 put the centre at
                    // 500, inside that page, so the search stops.
                    double pageTop = (double)page.GetValue(Canvas.TopProperty) + LivePreviewView.FixedMarginWidth;
                    double pageBottom = pageTop + page.ActualHeight;
                    pageTop *= zoomRate;
                    pageBottom *= zoomRate;
                    if (pageTop < scrollableCentreY && pageBottom > scrollableCentreY)
                    {
                        closestPage = i;
                        break;
                    }
                    else
                    {
                        // Distances are only used when no page contains the centre, and in that
                        // case every page has been measured.
                        distances[i] = Math.Min(Math.Abs(pageTop - scrollableCentreY), Math.Abs(pageBottom - scrollableCentreY));
                    }
                }
                if (closestPage == -1)
                {
                    // Used when the centre falls in a gap between pages or outside all of them;
                    // strict less-than gives a tie to the lower index.
                    closestPage = 0;
                    double closestDistance = distances[0];
                    for (int i = 1; i < numPages; i++)
                    {
                        if (distances[i] < closestDistance)
                        {
                            closestPage = i;
                            closestDistance = distances[i];
                        }
                    }
                }
                ActivePage = closestPage;
            }
            _processingScrollEvent = false;
        }

        private static void OnActivePageChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LivePreviewSurfaceUC owner = sender as LivePreviewSurfaceUC;
            if (owner != null)
            {
                // The change is ignored before loading, when _scrollViewer and the margin
                // adjustment are not yet set, and while a scroll event is the source. The new
                // value must be a valid zero-based item index, or the lookup throws.
                if (owner.IsLoaded && !owner._processingScrollEvent)
                {
                    int activePage = (int)e.NewValue;
                    double pageTop = (double)(owner.PagesItemsControl.Items[activePage] as LivePreviewPageItemsControl).GetValue(Canvas.TopProperty);
                    if (pageTop > 0)
                    {
                        // Skip half of the fixed margin for pages after the first.
                        pageTop += owner._fixedMarginAdjustment;
                    }
                    // For example, Canvas.Top 1064 at zoom 0.75 scrolls to (1064 + 16) x 0.75 =
                    // 810.
                    var zoomRate = owner.LayoutTransform as ScaleTransform;
                    pageTop *= zoomRate?.ScaleY ?? 1.0;
                    owner._scrollViewer.ScrollToVerticalOffset(pageTop);
                }
            }
        }

        private static bool TryFindFocusableParent(FrameworkElement element, out FrameworkElement focusableParent)
        {
            if (element != null)
            {
                // Returns the nearest Focusable visual ancestor; the walk also stops with false at
                // the first parent that is not a FrameworkElement.
                for (FrameworkElement parent = VisualTreeHelper.GetParent(element) as FrameworkElement; parent != null; parent = VisualTreeHelper.GetParent(parent) as FrameworkElement)
                {
                    if (parent.Focusable)
                    {
                        focusableParent = parent;
                        return true;
                    }
                }
            }

            focusableParent = null;
            return false;
        }



    }
}
