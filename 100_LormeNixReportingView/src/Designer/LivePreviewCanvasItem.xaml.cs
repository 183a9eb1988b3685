/*
 * Presents one PageItemDescriptor, read from DataContext, on a live preview page and draws its
 * page item directly in OnRender after copying current design values into it. Selection goes
 * through the SelectionManager handed in by the owning items control: mouse presses select and
 * focus the item, Tab moves selection between canvas items, and a private adorner draws the hover
 * fill or selected outline. The descriptor's PropertyChanged drives redraws, Loaded and Unloaded
 * attach and detach the adorner and that handler, and double-click or Alt+= forwards edits to
 * commands on the ancestor LivePreviewSurfaceUC.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using ActiproSoftware.Windows.Media;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.ComposerModel.Layout;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;

#nullable disable

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// LivePreviewCanvasItem wraps an item to be presented in LivePreviewPageItemsControl.
    /// This is used to manage the display and to permit selection/resizing of the item.
    /// </summary>
    public partial class LivePreviewCanvasItem : ContentControl
    {
        /// <summary>
        /// Z-order values set in the Content setter: selectable items sit at 10, above unselectable
        /// ones at 0, so where items overlap the selectable one is drawn on top and gets the mouse
        /// first.
        /// </summary>
        private const int _unselectableZIndex = 0;

        private const int _selectableZIndex = 10;

        /// <summary>
        /// Half of the 3-unit width of the hover and selection pens; the adorner inflates its
        /// rectangle by this amount so the stroke lies just outside the item.
        /// </summary>
        private const double _halfMouseOverPenWidth = 1.5d;

        /// <summary>
        /// Padding added on every side of an item's bounds when it is scrolled into view, both here
        /// and in LivePreviewPageItemsControl.BringItemIntoView.
        /// </summary>
        internal const double BringInToViewExtension = 10d;

        public SelectionManager SelectionManager
        {
            get { return _selectionManager; }
        }

        /// <summary>
        /// The descriptor comes from DataContext, not from Content, and is null when DataContext
        /// holds anything else.
        /// </summary>
        internal PageItemDescriptor WrappedItem
        {
            get { return this.DataContext as PageItemDescriptor; }
        }

        /// <summary>
        /// Hides ContentControl.Content and stores the value on _contentHost; the setter reads
        /// WrappedItem, so DataContext must already hold the PageItemDescriptor when this is
        /// assigned.
        /// </summary>
        public object Content
        {
            get { return _contentHost.Content; }
            set
            {
                _contentHost.Content = value;
                if (WrappedItem.IsSelectable)
                    this.SetValue(Panel.ZIndexProperty, _selectableZIndex);
                else
                    this.SetValue(Panel.ZIndexProperty, _unselectableZIndex);

                // Any earlier subscription is removed first, so the descriptor holds one handler.
                WrappedItem.PropertyChanged -= WrappedItemPropertyChanged;
                WrappedItem.PropertyChanged += WrappedItemPropertyChanged;
            }
        }

        /// <summary>
        /// Draws the hover or selection frame above the item in the adorner layer; it keeps only
        /// the hover flag and reads the selected state from the adorned item's descriptor each time
        /// it renders.
        /// </summary>
        private class SelectionHighlightAdorner : Adorner
        {
            private bool _isMouseOver;

            public SelectionHighlightAdorner(UIElement adornedElement)
                : base(adornedElement)
            {
                _isMouseOver = false;
                // Clicks pass through the frame to the item underneath, so the frame never takes
                // the mouse input that drives selection.
                this.IsHitTestVisible = false;
            }

            internal void SetMouseOver(bool isMouseOver)
            {
                _isMouseOver = isMouseOver;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                Rect rect = new Rect(AdornedElement.DesiredSize);
                // For a 100 by 40 item the rectangle becomes (-1.5, -1.5, 103, 43); the 3-unit pen
                // is centred on that edge, so its inner side lands on the item border.
                rect.Inflate(_halfMouseOverPenWidth, _halfMouseOverPenWidth);
                // Hover wins over selection: a hovered selected item shows the hover fill and
                // border instead of the selected outline.
                if (_isMouseOver)
                    drawingContext.DrawRectangle(_mouseOverBackgroundBrush, _mouseOverBorderPen, rect);
                else
                {
                    LivePreviewCanvasItem advanceElement = AdornedElement as LivePreviewCanvasItem;
                    if (advanceElement != null && advanceElement.WrappedItem.IsSelected)
                        drawingContext.DrawRectangle(null, _selectedBorderPen, rect);
                }
            }
        }

        SelectionManager _selectionManager;
        AdornerLayer _adornerLayer;
        SelectionHighlightAdorner _selectionAdorner;
       
        /// <summary>
        /// Shared by all instances and filled once, from resources looked up by the first item
        /// constructed.
        /// </summary>
        private static Pen _selectedBorderPen;
        private static Brush _selectedBackgroundBrush;
        private static Pen _mouseOverBorderPen;
        private static Brush _mouseOverBackgroundBrush;

        public LivePreviewCanvasItem(SelectionManager selectionManager)
        {
            _selectionManager = selectionManager;
            InitializeComponent();

            // Only the first instance resolves the brushes; every later item reuses the pens and
            // brushes it created.
            if (_mouseOverBorderPen == null)
            {
                _mouseOverBorderPen = new Pen(TryFindResource("_mouseOverBorderBrush") as Brush, (_halfMouseOverPenWidth*2));
                _mouseOverBackgroundBrush = TryFindResource("_mouseOverBackgroundBrush") as Brush;
                _selectedBorderPen = new Pen(TryFindResource("_selectedItemBorderBrush") as Brush, (_halfMouseOverPenWidth * 2));
                _selectedBackgroundBrush = TryFindResource("_selectedBackgroundBrush") as Brush;
            }
            // The adorner and the descriptor handler need the visual tree, so they are set up and
            // torn down in these handlers rather than in the constructor.
            this.Loaded += new RoutedEventHandler(LivePreviewCanvasItemLoaded);
            this.Unloaded += new RoutedEventHandler(LivePreviewCanvasItemUnloaded);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // The flag is set and the layer updated so the adorner redraws with the hover fill;
            // both fields are null until the first Loaded event.
            if (_selectionAdorner != null)
                _selectionAdorner.SetMouseOver(true);
            if (_adornerLayer != null)
                _adornerLayer.Update();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            if (_selectionAdorner != null)
                _selectionAdorner.SetMouseOver(false);
            if (_adornerLayer != null)
                _adornerLayer.Update();
        }
         
        /// <summary>
        /// Brings the page item up to date with its design item, then draws it; values held as
        /// expressions are copied only when evaluation succeeds and yields a string.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            PageItemDescriptor pageItemDescriptor = this.WrappedItem;
           
            // Without a design item nothing is drawn, but NeedsRefresh is still cleared at the
            // end.
            if (pageItemDescriptor.DesignItem != null)
            {
                drawingContext.DrawRectangle(Brushes.White, null, new Rect(0.0, 0.0, this.ActualWidth, this.ActualHeight));

                // Update the PageItem if required...
                DesignTextbox designTextbox = pageItemDescriptor.DesignItem as DesignTextbox;
                if (designTextbox != null)
                {
                    // Only constant expressions are evaluated; a non-constant value or a
                    // non-string result leaves the previous text in the PageText.
                    if (designTextbox.Value.IsConstantExpression())
                    {
                        PageText pageText = pageItemDescriptor.PageItem as PageText;
                        object valueObject;
                        if (designTextbox.Value.TryEvaluateExpression(out valueObject) && valueObject is string)
                            pageText.Text = (string)valueObject;
                    }
                }
                else
                {
                    DesignImage designImage = pageItemDescriptor.DesignItem as DesignImage;
                    if (designImage != null)
                    {
                        
                        PageImage pageImage = pageItemDescriptor.PageItem as PageImage;
                        // Sizing and alignment are copied every time, then the image content
                        // itself is refreshed through TryUpdatePageImage.
                        pageImage.Sizing = designImage.Sizing;
                        pageImage.Alignment = designImage.Alignment;
                        designImage.TryUpdatePageImage(pageImage);
                    }
                    else
                    {
                        DesignRectangle designRectangle = pageItemDescriptor.DesignItem as DesignRectangle;
                        if (designRectangle != null)
                        {
                            PageRectangle pageRectangle = pageItemDescriptor.PageItem as PageRectangle;
                            // The corner offset is passed in points, narrowed from double to
                            // float.
                            pageRectangle.ResetCornerDetails(designRectangle.CornerStyle, (float)designRectangle.CornerOffset.Points);
                        }
                        else
                        {
                            DesignSubreport subreport = pageItemDescriptor.DesignItem as DesignSubreport;
                            if (subreport != null)
                            {
                                if (subreport.NoRows.IsConstantExpression())
                                {
                                    PageText pageText = pageItemDescriptor.PageItem as PageText;
                                    object valueObject;
                                    if (pageText != null && subreport.NoRows.TryEvaluateExpression(out valueObject) && valueObject is string)
                                        pageText.Text = (string)valueObject;
                                }
                            }
                            else
                            {
                                DesignReportPage reportPage = pageItemDescriptor.DesignItem as DesignReportPage;
                                if (reportPage != null)
                                {
                                    PageText pageText = pageItemDescriptor.PageItem as PageText;
                                    object valueObject;
                                    // Unlike the textbox and subreport cases, the watermark is
                                    // evaluated without a constant-expression check; the text
                                    // changes only when evaluation gives a string.
                                    if (pageText != null && reportPage.Watermark.TryEvaluateExpression(out valueObject) && valueObject is string)
                                        pageText.Text = (string)valueObject;
                                }
                            }
                        }
                    }
                }

                pageItemDescriptor.PrepareForLocalRendering();

                // refresh the design item to ensure breadth etc are current...

                StyleInfo itemStyle = pageItemDescriptor.DesignItem.ResolvedStyle;
                // The font-size override is read from the page item's current style before that
                // style is replaced just below; in the other order the override would be lost.
                if (WrappedItem.PageItem.SI.HasFontSizeOverride)
                {
                    itemStyle.SetFontSizeOverride(WrappedItem.PageItem.SI.FontSizeOverride.Value);
                }
                WrappedItem.PageItem.SI = itemStyle;
                PageDrawing.RenderPageItem(drawingContext, pageItemDescriptor.PageItem);

            }
            // Cleared after every render, so a later switch back to true invalidates the visual
            // again through WrappedItemPropertyChanged.
            WrappedItem.NeedsRefresh = false;
        }

        /// <summary>
        /// Runs in the tunnelling phase, so the item is selected before child elements handle the
        /// press. An unselected item is selected only when the SelectionManager allows it; focus is
        /// always taken so key presses reach OnKeyDown.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            PageItemDescriptor pageItemDescriptor = this.WrappedItem as PageItemDescriptor;

            if (pageItemDescriptor != null)
            {
                if (!pageItemDescriptor.IsSelected)
                {
                    if (_selectionManager.IsItemSelectable(pageItemDescriptor))
                    {
                        this.SelectionManager.SelectItem(this.WrappedItem as PageItemDescriptor);
                    }
                }
                this.Focus();
            }
        }

        /// <summary>
        /// Selects an unselected item on right button release, but only while the SelectionManager
        /// is in select mode, and does so before the base handler runs.
        /// </summary>
        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            PageItemDescriptor pageItemDescriptor = this.WrappedItem as PageItemDescriptor;
            if (!pageItemDescriptor.IsSelected)
            {
                if (_selectionManager.IsInSelectMode)
                {
                    this.SelectionManager.SelectItem(this.WrappedItem as PageItemDescriptor);
                    this.Focus();
                }
            }
            base.OnPreviewMouseRightButtonUp(e);
        }

        /// <summary>
        /// Keys are handled only while the SelectionManager has a live preview selection: Tab moves
        /// selection between canvas items, and any other key, with exactly one selection that is a
        /// textbox, is checked for Alt+= to open the expression editor.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (this.SelectionManager.CurrentLivePreviewSelection != null)
            {
                if (e.Key == Key.Tab)
                {
                    UIElement nextFocusElement = null;
                    LivePreviewSurfaceUC surface = VisualTreeHelperExtended.GetAncestor<LivePreviewSurfaceUC>(this);
                    if (surface != null)
                    {
                        // Shift+Tab searches backwards within the whole surface, while Tab
                        // searches forwards within the surface's PagesItemsControl.
                        if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                        {
                            nextFocusElement = VisualTreeHelperExtended.GetPreviousFocusable(this, surface);
                        }
                        else
                        {
                            nextFocusElement = VisualTreeHelperExtended.GetNextFocusable(this, surface.PagesItemsControl);
                        }
                        if (nextFocusElement != null)
                        {
                            // check if we've dived into a Livepreview (should only happen at the end)
                            if (nextFocusElement is LivePreviewPageItemsControl)
                            {
                                nextFocusElement = VisualTreeHelperExtended.GetNextFocusable(nextFocusElement, surface);
                            }
                            if (nextFocusElement != null)
                            {
                                var lpci = nextFocusElement as LivePreviewCanvasItem;

                                // Only a canvas item target is taken over; for any other target
                                // the event stays unhandled and default Tab navigation proceeds.
                                if (lpci != null)
                                {
                                    this.SelectionManager.SelectItem(lpci.WrappedItem);
                                    lpci.Focus();
                                    // Example: an 80 by 20 item gives the rectangle (-10, -10,
                                    // 100, 40), so 10 units around it scroll into view as well.
                                    var viewRect = new Rect(-BringInToViewExtension, -BringInToViewExtension, lpci.ActualWidth + (BringInToViewExtension * 2), lpci.ActualHeight + (BringInToViewExtension * 2));
                                    lpci.BringIntoView(viewRect);
                                    e.Handled = true;
                                }
                            }
                        }
                    }

                }
                else if (this.SelectionManager.CurrentSelections.Count == 1)
                {
                    DesignTextbox designTextbox = this.SelectionManager.LivePreviewDesignItem as DesignTextbox;
                    if (designTextbox != null)
                    {
                        // With Alt held, WPF reports the key as Key.System and puts the real key
                        // in SystemKey; OemPlus is the +/= key. Returning after handling keeps the
                        // base handler from seeing it.
                        if (e.Key == Key.System && e.SystemKey == Key.OemPlus && Keyboard.Modifiers == ModifierKeys.Alt)
                        {
                            this.DoEditExpression(designTextbox);
                            e.Handled = true;
                            return;
                        }
                    }
                }
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Acts on the SelectionManager's LivePreviewDesignItem, not on this item's own design
        /// item: a textbox opens the expression editor, a subreport opens its report, a chart opens
        /// chart data editing, and other types do nothing.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            DesignTextbox designTextbox = this.SelectionManager.LivePreviewDesignItem as DesignTextbox;
            if (designTextbox != null)
            {
                this.DoEditExpression(designTextbox);
            }
            else
            {
                DesignSubreport subreport = this.SelectionManager.LivePreviewDesignItem as DesignSubreport;
                if (subreport != null)
                {
                    this.DoOpenSubreport(subreport);
                }
                else
                {
                    DesignChart chart = this.SelectionManager.LivePreviewDesignItem as DesignChart;
                    if (chart != null)
                    {
                        this.DoEditChartData(chart);
                    }
                }
            }

            base.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// An IsSelected change only needs the adorner redrawn to show or hide the outline.
        /// NeedsRefresh triggers a redraw only when it turns true; OnRender sets it back to false.
        /// </summary>
        private void WrappedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                if (_adornerLayer != null)
                    _adornerLayer.Update();
                return;
            }

            if (e.PropertyName == "NeedsRefresh" && WrappedItem.NeedsRefresh)
            {
                this.InvalidateVisual();
            }

        }

        private void LivePreviewCanvasItemLoaded(object sender, RoutedEventArgs e)
        {
            // A new adorner is created on each load because Unloaded removes every adorner on this
            // element from the layer.
            _adornerLayer = AdornerLayer.GetAdornerLayer(this as Visual);
            _selectionAdorner = new SelectionHighlightAdorner(this as LivePreviewCanvasItem);
            _adornerLayer.Add(_selectionAdorner);
            // The Unloaded handler removes the adorner and the descriptor handler, so both are
            // restored on every load.
            if (this.WrappedItem != null)
            {
                this.WrappedItem.PropertyChanged -= WrappedItemPropertyChanged;
                this.WrappedItem.PropertyChanged += WrappedItemPropertyChanged;
            }
        }

        private void LivePreviewCanvasItemUnloaded(object sender, RoutedEventArgs e)
        {
            if (this.WrappedItem != null)
            {
                this.WrappedItem.PropertyChanged -= WrappedItemPropertyChanged;
            }

            if (_adornerLayer != null)
            {
                // All adorners on this element are removed, not just _selectionAdorner.
                Adorner[] adorners = _adornerLayer.GetAdorners(this as UIElement);
                if (adorners != null)
                {
                    for (int i = 0; i < adorners.Length; i++)
                    {
                        _adornerLayer.Remove(adorners[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the command from the nearest LivePreviewSurfaceUC ancestor and does nothing if
        /// there is none or it cannot execute, which is checked with a null parameter. The old
        /// expression is captured before Execute so NotifyValueChange can report the previous value
        /// afterwards.
        /// </summary>
        private void DoEditExpression(DesignTextbox textbox)
        {
            LivePreviewSurfaceUC previewSurface = VisualTreeHelperExtended.GetAncestor<LivePreviewSurfaceUC>(this);
            if (previewSurface != null)
            {
                ICommand editExpressionCmd = previewSurface.ExpressionEditorCommand;
                if(editExpressionCmd != null && editExpressionCmd.CanExecute(null))
                {
                    string oldExpression = textbox.Value.Expression;
                    editExpressionCmd.Execute(textbox.Value);
                    textbox.NotifyValueChange(oldExpression);
                }
            }
        }

        /// <summary>
        /// Same lookup as DoEditExpression, passing the chart itself to both CanExecute and
        /// Execute.
        /// </summary>
        private void DoEditChartData(DesignChart chart)
        {
            LivePreviewSurfaceUC previewSurface = VisualTreeHelperExtended.GetAncestor<LivePreviewSurfaceUC>(this);
            if (previewSurface != null)
            {
                ICommand editChartDataCommand = previewSurface.EditChartDataCommand;
                if (editChartDataCommand != null && editChartDataCommand.CanExecute(chart))
                {
                    editChartDataCommand.Execute(chart);
                }
            }
        }

        /// <summary>
        /// Passes the subreport's ReportID, not the design item, to the open-subreport command.
        /// </summary>
        private void DoOpenSubreport(DesignSubreport subreport)
        {
            LivePreviewSurfaceUC previewSurface = VisualTreeHelperExtended.GetAncestor<LivePreviewSurfaceUC>(this);
            if (previewSurface != null)
            {
                ICommand openSubreportCommand = previewSurface.OpenSubreportCommand;
                if (openSubreportCommand != null && openSubreportCommand.CanExecute(subreport.ReportID))
                {
                    openSubreportCommand.Execute(subreport.ReportID);
                }
            }
        }


    }
}
