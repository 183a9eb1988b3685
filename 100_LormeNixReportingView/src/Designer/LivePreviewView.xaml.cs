/*
 * Hosts the preview's main scroll viewer, publishes its usable content size and computes zoom
 * factors for the page display modes. Size changes and visual child changes both go through
 * CalculateAvailableSize. It writes AvailableWidth and AvailableHeight and then runs
 * SizeChangedCommand, so a bound command can read the new sizes. CalculateZoomRate measures the
 * same content presenter and pads the requested page size by FixedMarginWidth on each side, the
 * margin LivePreviewSurfaceUC also uses when locating pages.
 */
#region Namespaces

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

using LormeNix.Reporting.Helper;
using LormeNix.Reporting.SystemHelper;

using ActiproSoftware.Windows.Media;

#endregion

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for LivePreviewView.xaml
    /// </summary>
    public partial class LivePreviewView : Page
    {
        #region Event Handlers (2) 

        /// <summary>
        /// Size the changed event handler.
        /// </summary>
        private void SizeChangedEventHandler(object sender, SizeChangedEventArgs e)
        {
            CalculateAvailableSize();
        }

        #endregion Event Handlers 

        #region Protected Methods 

        /// <summary>
        /// Called when a child visual is added or removed from this container.
        /// </summary>
        /// <param name="visualAdded">The child visual object that has been added to the container.</param>
        /// <param name="visualRemoved">The child visual object that has been removed from the container.</param>
        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);

            // A change of children can change whether a ScrollContentPresenter exists to measure,
            // so the size is recomputed here as well as on resize.
            CalculateAvailableSize();
        }

        #endregion Protected Methods 

        #region Public Methods (1) 

        public double CalculateZoomRate( PageMode pageMode, double currentRate, double requiredWidth, double requiredHeight )
        {
            double zoomRate = 1.0;
            // The fixed margin sits on both sides, so 64 units are added to each required
            // dimension before dividing.
            requiredWidth += (2 * FixedMarginWidth);
            requiredHeight += (2 * FixedMarginWidth);

            double availableWidth;
            double availableHeight;
            // The content presenter's size excludes visible scrollbars, and one unit is taken off
            // each dimension. When no presenter is found, the page's own size is used instead.
            var sv = VisualTreeHelperExtended.GetFirstDescendant(mainScrollViewer, typeof(ScrollContentPresenter)) as ScrollContentPresenter;
            if (sv != null)
            {
                availableWidth = sv.ActualWidth - 1.0;
                availableHeight = sv.ActualHeight - 1.0;
            }
            else
            {
                availableWidth = ActualWidth;
                availableHeight = ActualHeight;
            }
            // This lookup can return null if the template has no part with this name. Both fit
            // modes skip the bar's correction when it is missing.
            var vScrollBar = mainScrollViewer.Template.FindName("PART_VerticalScrollBar", mainScrollViewer) as ScrollBar;

            switch (pageMode)
            {
                // For example, available width 800 and required width 736 + 64 = 800 give 1.0. If
                // the page would then be taller than the viewport while the vertical bar is
                // hidden, the bar will take room once shown, so a 17-wide bar gives 783 / 800. If
                // the bar is showing but will not be needed, its width is added back instead.
                case PageMode.FitWidth:
                    zoomRate = availableWidth/ requiredWidth;
                    var willHaveVerticalScrollbar = requiredHeight * zoomRate > availableHeight; 
                    if( willHaveVerticalScrollbar && vScrollBar != null && !vScrollBar.IsVisible)
                    {
                        zoomRate = (availableWidth - vScrollBar.Width)/requiredWidth;
                    }
                    else if (!willHaveVerticalScrollbar && vScrollBar != null && vScrollBar.IsVisible)
                    {
                        zoomRate = (availableWidth + vScrollBar.Width) / requiredWidth;
                    }
                    break;
                case PageMode.FitPage:
                    // The bar's ActualWidth is added whether or not it shows; a collapsed bar has
                    // ActualWidth 0 and adds nothing. The smaller of the two rates is used so the
                    // whole page fits both ways.
                    if (vScrollBar != null)
                        availableWidth += vScrollBar.ActualWidth;
                    double rate1 = availableWidth / requiredWidth;
                    double rate2 = availableHeight / requiredHeight;
                    zoomRate = (rate1 < rate2 ? rate1 : rate2);
                    break;
                
                // Zoom keeps the caller's rate, while ActualSize and any unlisted mode give 1.0.
                case PageMode.Zoom:
                    zoomRate = currentRate;
                    break;

                case PageMode.ActualSize:
                default:
                    //Actual size
                    zoomRate = 1.0;
                    break;
            }
            return zoomRate;
        }

        #endregion Public Methods 

        /// <summary>
        /// Passes both rates to the scroll viewer, with zero for its two remaining arguments.
        /// </summary>
        public void SetZoomScrollAdjust(double zoomRate, double newZoomRate)
        {
            this.mainScrollViewer.SetZoomScrollAdjust(zoomRate, newZoomRate, 0.0, 0.0);
        }

        #region Private Methods (3) 

        /// <summary>
        /// Gets the available size.
        /// </summary>
        private void CalculateAvailableSize()
        {
            // Before the template has produced children, the scroll viewer's own size is used;
            // afterwards the content presenter's size is preferred when found.
            var actualSize = new Size(mainScrollViewer.ActualWidth, mainScrollViewer.ActualHeight);
            if (VisualTreeHelper.GetChildrenCount(mainScrollViewer) > 0)
            {
                var sv = VisualTreeHelperExtended.GetFirstDescendant(mainScrollViewer, typeof(ScrollContentPresenter)) as ScrollContentPresenter;
                if (sv != null)
                    actualSize = new Size(sv.ActualWidth, sv.ActualHeight);
            }

            // Sizes are truncated to whole units, so 812.7 becomes 812.
            this.AvailableWidth = (int)actualSize.Width;
            this.AvailableHeight = (int)actualSize.Height;

            // The command runs with SizeChangedCommandParameter, or with null when that is unset;
            // without a command, only the size properties change.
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

        #endregion Private Methods 

        #region Fields (6)

        /// <summary>
        /// SizeChangedCommand Dependency Property
        /// </summary>
        public static readonly DependencyProperty SizeChangedCommandProperty =
            DependencyProperty.Register( "SizeChangedCommand", typeof( ICommand ), typeof( LivePreviewView ) );

        /// <summary>
        /// Gets or sets the size changed command.
        /// </summary>
        public ICommand SizeChangedCommand
        {
            get { return ( ICommand )GetValue( SizeChangedCommandProperty ); }
            set { SetValue( SizeChangedCommandProperty, value ); }
        }

        /// <summary>
        /// SizeChangedCommandParameter Dependency Property
        /// </summary>
        public static readonly DependencyProperty SizeChangedCommandParameterProperty =
            DependencyProperty.Register( "SizeChangedCommandParameter", typeof( object ), typeof( LivePreviewView ) );

        /// <summary>
        /// Gets or sets the size changed command parameter.
        /// </summary>
        public object SizeChangedCommandParameter
        {
            get { return ( object )GetValue( SizeChangedCommandParameterProperty ); }
            set { SetValue( SizeChangedCommandParameterProperty, value ); }
        }

        public static readonly DependencyProperty AvailableWidthProperty =
            DependencyProperty.Register("AvailableWidth", typeof(int), typeof(LivePreviewView));

        public int AvailableWidth
        {
            get { return ( int )GetValue(AvailableWidthProperty); }
            set { SetValue(AvailableWidthProperty, value); }
        }

        public static readonly DependencyProperty AvailableHeightProperty =
            DependencyProperty.Register("AvailableHeight", typeof(int), typeof(LivePreviewView));

        public int AvailableHeight
        {
            get { return ( int )GetValue(AvailableHeightProperty); }
            set { SetValue(AvailableHeightProperty, value); }
        }

        /// <summary>
        /// Margin kept around the pages on each side. LivePreviewSurfaceUC adds it to page tops
        /// when finding the centre page and uses half of it when scrolling to a page.
        /// </summary>
        internal const double FixedMarginWidth = 32;
        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="LivePreviewView"/> class.
        /// </summary>
        public LivePreviewView()
        {
            this.InitializeComponent();
        }

        #endregion Constructors 
    }
}
