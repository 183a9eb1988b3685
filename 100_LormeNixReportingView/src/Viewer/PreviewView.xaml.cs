/*
 * Shows preview pages in an items control, publishes that control's size as whole-number
 * dependency properties and reports size changes to a bound command. The descendant scroll viewer
 * and preview panel are looked up once, on the items control's first Loaded event. Until then they
 * are null, and the zoom, scroll-into-view and shrink-to-fit methods that forward to them do
 * nothing. Find overlays are redrawn by page index through the item container generator, and focus
 * is bound to the scroll viewer once it is found.
 */
using LormeNix.Reporting.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace LormeNix.Reporting.View.Viewer;

public partial class PreviewView
{
    //SizeChangedCommand dependency property
    public static readonly DependencyProperty SizeChangedCommandProperty = DependencyProperty.Register(
        "SizeChangedCommand", typeof(ICommand), typeof(PreviewView));

    //SizeChangedCommandParameter dependency property
    public static readonly DependencyProperty SizeChangedCommandParameterProperty =
        DependencyProperty.Register("SizeChangedCommandParameter", typeof(object), typeof(PreviewView));

    /// <summary>
    /// Width of the items control cut to an int; with no metadata given it defaults to 0.
    /// </summary>
    public static readonly DependencyProperty PreviewViewWidthProperty = DependencyProperty.Register(
        "PreviewViewWidth", typeof(int), typeof(PreviewView));

    public static readonly DependencyProperty PreviewViewHeightProperty = DependencyProperty.Register(
        "PreviewViewHeight", typeof(int), typeof(PreviewView));

    private PageChangingCommandScrollViewer _imageScrollViewer;
    private PagePreviewPanel _pagePreviewPanel;

    public PreviewView()
    {
        InitializeComponent();
        // Before the first layout pass ActualHeight and ActualWidth are 0, so both sizes usually
        // start at 0 and get real values only when the size handler runs.
        PreviewViewHeight = (int)_pagePreviewItemsControl.ActualHeight;
        PreviewViewWidth = (int)_pagePreviewItemsControl.ActualWidth;

        // Do the binding to get current image scrollviewer
        // Use Loaded event instead of using VisualTreeHelper to obtain child element directly
        // Because the child element will be destroyed and recreated when ListBox.ItemsSource is changed
        //You will get null reference exception when you try to obtain the old child from previous ItemsSource
        _pagePreviewItemsControl.Loaded += OnPreviewItemsControlLoaded;
    }


    // Provide CLR accessors for the event 
    public ICommand SizeChangedCommand
    {
        get => (ICommand)GetValue(SizeChangedCommandProperty);
        set => SetValue(SizeChangedCommandProperty, value);
    }

    // Provide CLR accessors for the event parameter
    public object SizeChangedCommandParameter
    {
        get => GetValue(SizeChangedCommandParameterProperty);
        set => SetValue(SizeChangedCommandParameterProperty, value);
    }


    public int PreviewViewWidth
    {
        get => (int)GetValue(PreviewViewWidthProperty);
        set => SetValue(PreviewViewWidthProperty, value);
    }

    public int PreviewViewHeight
    {
        get => (int)GetValue(PreviewViewHeightProperty);
        set => SetValue(PreviewViewHeightProperty, value);
    }


    public void ScrollResultIntoView(int pageIndex, Rect bounds)
    {
        // Stays a no-op until the Loaded handler has found the panel.
        if (_pagePreviewPanel != null)
        {
            _pagePreviewPanel.ScrollResultIntoView(pageIndex, bounds);
        }
    }

    public void UpdateFindOverlays(int currentOverlayIndex, int newOverlayIndex)
    {
        // Each index is checked against the item count, so -1 or an index past the end is skipped,
        // and equal indexes redraw one overlay only; for example, 2 to 3 redraws pages 2 and 3,
        // while 3 to 3 redraws page 3 once.
        if (currentOverlayIndex >= 0 && currentOverlayIndex < _pagePreviewItemsControl.Items.Count)
        {
            UpdateFindOverlay(currentOverlayIndex);
        }

        if (newOverlayIndex != currentOverlayIndex && newOverlayIndex >= 0 &&
            newOverlayIndex < _pagePreviewItemsControl.Items.Count)
        {
            UpdateFindOverlay(newOverlayIndex);
        }
    }

    public void SetZoomScrollAdjust(double zoomRate, double newZoomRate)
    {
        _imageScrollViewer?.SetZoomScrollAdjust(zoomRate, newZoomRate, 0, 0);
    }

    public void ProcessShrinkToFit(bool shrinkToFit)
    {
        _pagePreviewPanel?.ProcessShrinkToFit();
    }

    private void SizeChangedEventHandler(object sender, SizeChangedEventArgs e)
    {
        // The int cast drops the fraction, so 612.8 becomes 612.
        PreviewViewHeight = (int)_pagePreviewItemsControl.ActualHeight;
        PreviewViewWidth = (int)_pagePreviewItemsControl.ActualWidth;

        if (SizeChangedCommand != null)
        {
            // A set parameter takes priority; if it is null or the command refuses it, the event's
            // new Size is tried instead, and if that is refused too nothing runs.
            if (SizeChangedCommandParameter != null && SizeChangedCommand.CanExecute(SizeChangedCommandParameter))
            {
                SizeChangedCommand.Execute(SizeChangedCommandParameter);
            }
            else if (SizeChangedCommand.CanExecute(e.NewSize))
            {
                SizeChangedCommand.Execute(e.NewSize);
            }
        }
    }

    private void OnPreviewItemsControlLoaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribing first makes the descendant lookup below run only for the first Loaded
        // event.
        _pagePreviewItemsControl.Loaded -= OnPreviewItemsControlLoaded;
        _imageScrollViewer = ActiproSoftware.Windows.Media.VisualTreeHelperExtended
            .GetDescendant<PageChangingCommandScrollViewer>(this);
        _pagePreviewPanel = ActiproSoftware.Windows.Media.VisualTreeHelperExtended.GetDescendant<PagePreviewPanel>(this);

        if (_imageScrollViewer != null)
        {
            // A binding with a Source and no Path yields the source object itself, so
            // FocusedElement becomes the scroll viewer.
            Binding focusedElementBinding = new();
            focusedElementBinding.Source = _imageScrollViewer;
            BindingOperations.SetBinding(this, FocusManager.FocusedElementProperty, focusedElementBinding);
        }
    }

    private void UpdateFindOverlay(int overlayIndex)
    {
        // ContainerFromIndex returns null when no container exists for the index, such as a
        // virtualized page not yet generated, and then nothing is redrawn.
        DependencyObject dependencyObject =
            _pagePreviewItemsControl.ItemContainerGenerator.ContainerFromIndex(overlayIndex);
        if (dependencyObject != null)
        {
            FindOverlayUC findOverlayUC = ActiproSoftware.Windows.Media.VisualTreeHelperExtended
                .GetDescendant<FindOverlayUC>(dependencyObject);
            if (findOverlayUC != null)
            {
                // Makes the overlay render again.
                findOverlayUC.InvalidateVisual();
            }
        }
    } 
}
