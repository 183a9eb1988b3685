using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.View.Composer;

namespace LormeNix.Reporting.View.Designer
{
    public partial class ReportPageLayoutCanvasUC : UserControl
    {

        /// <summary>
        /// Registered dependency property for ReportPageLayoutCanvas.DataContext
        /// PageMarginsDragDeltaCommand Binding dependency property
        /// </summary>
        public static readonly DependencyProperty PageMarginsDragDeltaCommandProperty =
            DependencyProperty.Register("PageMarginsDragDeltaCommand",
                                        typeof(ICommand), typeof(ReportPageLayoutCanvasUC));

        /// <summary>
        /// Registered dependency property for ReportPageLayoutCanvas.DataContext
        /// HeaderFooterDragDeltaCommand Binding dependency property
        /// </summary>
        public static readonly DependencyProperty HeaderFooterDragDeltaCommandProperty =
            DependencyProperty.Register("HeaderFooterDragDeltaCommand",
                                        typeof(ICommand), typeof(ReportPageLayoutCanvasUC));

        /// <summary>
        /// Unlike the two command properties, a zoom rate that is never set reads as 0.0; the
        /// adorner maps only NaN to 1.0, so an unset rate reaches its divisions as zero.
        /// </summary>
        public static readonly DependencyProperty ZoomRateProperty =
            DependencyProperty.Register("ZoomRate", typeof(double), typeof(ReportPageLayoutCanvasUC));

        /// <summary>
        /// Gets or sets the command used when de dragging the right/left page and left margin 
        /// </summary>
        public ICommand PageMarginsDragDeltaCommand
        {
            get { return (ICommand)GetValue(PageMarginsDragDeltaCommandProperty); }
            set { SetValue(PageMarginsDragDeltaCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command used when dragging the left/right page header and footer 
        /// </summary>
        public ICommand HeaderFooterDragDeltaCommand
        {
            get { return (ICommand)GetValue(HeaderFooterDragDeltaCommandProperty); }
            set { SetValue(HeaderFooterDragDeltaCommandProperty, value); }
        }

        public double ZoomRate
        {
            get { return (double)GetValue(ZoomRateProperty); }
            set { SetValue(ZoomRateProperty, value); }
        }

        Adorner _overlayElement;
        ICommand _keyboardDragCommand;
        FrameworkElement _parent;
        /// <summary>
        /// Arrow-key step used when the dragged size yields no relative resize delta; one press
        /// moves the thumb by this many layout units, and Ctrl multiplies it by ten.
        /// </summary>
        const double _onePointLayoutValue = 1.3283520132835203;

        /// <summary>
        /// ReportPageLayout constructor
        /// </summary>
        public ReportPageLayoutCanvasUC()
        {
            InitializeComponent();
            // Event hookup and parent lookup wait for Loaded because the visual parent chain is
            // not available in the constructor.
            Loaded += new RoutedEventHandler(OnLoaded);
            Unloaded += new RoutedEventHandler(OnUnloaded);
        }

        /// <summary>
        /// Form unloaded event; detaches the key handler from the focusable parent.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (_parent != null)
            {
                _parent.PreviewKeyDown -= new KeyEventHandler(OnParentPreviewKeyDown);
            }
        }
        /// <summary>
        /// Form loaded event
        /// </summary>
        /// <param name="sender">this UserControl for ReportPageLayoutCanvasUC</param>
        /// <param name="e">empty event handler</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // These handlers are removed before being added, because Loaded can be raised again
            // after the control is unloaded and reloaded.
            DataContextChanged -= new DependencyPropertyChangedEventHandler(OnDataContextChanged);
            DataContextChanged += new DependencyPropertyChangedEventHandler(OnDataContextChanged);
            IsVisibleChanged -= new DependencyPropertyChangedEventHandler(OnIsVisibleChanged);
            IsVisibleChanged += new DependencyPropertyChangedEventHandler(OnIsVisibleChanged);
            if (_parent != null)
            {
                _parent.PreviewKeyDown -= new KeyEventHandler(OnParentPreviewKeyDown);
            }
            if (TryFindFocusableParent(this, out _parent))
            {
                // Key presses are caught at the focusable parent's preview stage so focus can be
                // moved onto _outerBorder before the key reaches its target.
                _parent.PreviewKeyDown += new KeyEventHandler(OnParentPreviewKeyDown);
                _parent.Focus();
            }
        }
        /// <summary>
        /// Handles dragging the Thumb that controls the left, bottom and right margins
        /// </summary>
        /// <param name="sender"> Sending controller for the drag event</param>
        /// <param name="e">parameter save data of the drag events</param>
        void OnMarginThumbDragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            ICommand command = PageMarginsDragDeltaCommand;
            FrameworkElement element = sender as FrameworkElement;
            if (command != null && element != null)
            {
                var arg = new CanvasDragThumbDelta(e.HorizontalChange, e.VerticalChange, element.Tag);
                command.Execute(arg);
                // The size adorner is redrawn after the command changes the size, so the label
                // shows the new value.
                if (_overlayElement != null) _overlayElement.InvalidateVisual(); 
            }
        }

        /// <summary>
        /// Handles dragging the Thumb that controls the left,bottom and right header/footer heights
        /// </summary>
        /// <param name="sender">Sending controller for the drag event</param>
        /// <param name="e">s parameter saves data for the drag event</param>
        void OnHeaderFooterThumbDragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            ICommand command = HeaderFooterDragDeltaCommand;
            FrameworkElement element = sender as FrameworkElement;
            if (command != null && element != null)
            {
                var arg = new CanvasDragThumbDelta(e.HorizontalChange, e.VerticalChange, element.Tag);
                command.Execute(arg);
                if (_overlayElement != null) _overlayElement.InvalidateVisual();
            }
        }

        /// <summary>
        /// Removes the _overlayElement that displays the changing page canvas
        /// </summary>
        void OnThumbDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            if (_overlayElement != null)
            {
                var layer = AdornerLayer.GetAdornerLayer(this.Content as Visual);
                // This assumes the content has an adorner layer; GetAdornerLayer returns null when
                // there is none, and Remove would then throw.
                layer.Remove(_overlayElement);
                // Clearing the field lets the next drag start create a fresh adorner, because
                // AddThumbAdorner only adds one while this is null.
                _overlayElement = null;
            }
        }
        /// <summary>
        /// This method is invoked when the thumb is start
        /// </summary>
        /// <param name="sender">Sending controller for the drag event</param>
        /// <param name="e">parameter saves data for the drag event</param>
        void OnHeaderFooterThumbDragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            var element = sender as FrameworkElement;
            AddThumbAdorner(element);
            // Arrow keys reuse the command of the thumb whose drag started last, so the keyboard
            // moves header/footer heights after a header/footer drag.
            _keyboardDragCommand = HeaderFooterDragDeltaCommand;
        }
        /// <summary>
        /// Called when the drag thumb start dragging the right or left sides of a page
        /// </summary>
        /// <param name="sender">The thumb</param>
        void OnMarginsThumbDragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            var element = sender as FrameworkElement;
            AddThumbAdorner(element);
            // Arrow keys reuse the command of the thumb whose drag started last, so the keyboard
            // moves margins after a margin drag.
            _keyboardDragCommand = PageMarginsDragDeltaCommand;
        }

        /// <summary>
        /// Creates and adds the adorner that displays the size of the item dragged by a thumb.
        /// </summary>
        /// <param name="dragThumb">The thumb to create the adorner for.</param>
        private void AddThumbAdorner(FrameworkElement dragThumb)
        {
            // Only one size adorner exists at a time; a drag start while one is shown keeps the
            // existing adorner.
            if (_overlayElement == null && dragThumb != null)
            {
                var layer = AdornerLayer.GetAdornerLayer(dragThumb);
                if (layer != null)
                {
                    var mousePos = Mouse.GetPosition(this);
                    var pos = Mouse.GetPosition(VisualTreeHelper.GetParent(this) as FrameworkElement);
                    var extents = GetParentExtents();
                    // The adorner decorates this control rather than the thumb, so it is placed
                    // against the canvas; a Tag that is not a DesignRSize gives an adorner with
                    // empty text.
                    ThumbDisplaySizeAdorner adorner = new ThumbDisplaySizeAdorner(this, dragThumb.Tag as DesignRSize, ZoomRate);
                    if (adorner != null)
                    {
                        layer.Add(adorner);
                        _overlayElement = adorner;
                    }
                }
            }
        }

        /// <summary>
        /// Helper method to locate a focusable element within parents of given the specified element
        /// </summary>
        /// <param name="element">The element to get parents for</param>
        /// <param name="focusableParent">The focusable parent element, if found</param>
        /// <returns>True if a focusable parent was found</returns>
        private bool TryFindFocusableParent(FrameworkElement element, out FrameworkElement focusableParent)
        {
            if (element != null)
            {
                for (var parent = VisualTreeHelper.GetParent(element) as FrameworkElement; parent != null;
                    parent = VisualTreeHelper.GetParent(parent) as FrameworkElement)
                {
                    // The nearest focusable ancestor wins; when no ancestor is focusable, keyboard
                    // focus is never redirected.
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

        /// <summary>
        /// Event raised when the visibility of this control is changed.
        /// Focuses a focusable parent of this control when visibility changes to visible.
        /// </summary>
        /// <param name="sender">This instance</param>
        /// <param name="e">Event arguments</param>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible && _parent != null)
            {
                _parent.Focus();
            }
        }

        /// <summary>
        /// Event raised whenever this control's data context changes.
        /// Updates various visuals to reflect the data context change.
        /// </summary>
        /// <param name="sender">This instance</param>
        /// <param name="e">Event arguments</param>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _watermark.RefreshVisual();
            _actualPage.RefreshVisual();
            _pageBorder.RefreshVisual();
        }
        /// <summary>
        /// Event raised when the key is pressed down. Intended to focus _outerBorder
        /// if conditions are met.
        /// </summary>
        /// <param name="sender">This instance</param>
        /// <param name="e">The event arguments</param>
        private void OnParentPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Focus moves to the border only when no Thumb holds focus, so a thumb keeps keyboard
            // focus while it is being nudged by arrow keys.
            if (!(FocusManager.GetFocusedElement(WindowHelper.GetActiveWindow()) is Thumb)
                && !_outerBorder.IsFocused && IsVisible)
            {
                _outerBorder.Focus();
            }
        }

        /// <summary>
        /// Gets the size of the parent canvas which holds this item
        /// </summary>
        private Size GetParentExtents()
        {
            var parent = VisualTreeHelper.GetParent(this) as FrameworkElement;
            if (parent != null)
            {
                return new Size(parent.ActualWidth, parent.ActualHeight);
            }
            return Size.Empty;
        }

        /// <summary>
        /// Overridden mouse handler that is used break focus away from thumbs used
        /// when drag handling via keyboard.
        /// </summary>
        /// <param name="e">Event information</param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // Clicking the canvas takes focus off any thumb, which ends keyboard dragging until a
            // thumb is focused again; the event is handled so parents never see the click.
            _outerBorder.Focus();
            e.Handled = true;
        }
        /// <summary>
        /// Overridden key handler that is used for dragging adornment items using keyboard
        /// keys.  Control + Arrow Key allows for incrementing by 10 and simple arrow key allows
        /// for 1 point movement of the item.
        /// </summary>
        /// <param name="e">Event information</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            Thumb thumb = FocusManager.GetFocusedElement(WindowHelper.GetActiveWindow()) as Thumb;
            if (thumb != null && _keyboardDragCommand != null)
            {
                double key = 1.0;
                var modifier = Keyboard.Modifiers;
                if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    key *= 10;
                    // Only the copy is changed; Keyboard.Modifiers is left as it is.
                    modifier &= ~ModifierKeys.Control;
                }
                double changeAmount;
                var rSize = thumb.Tag as DesignRSize;
                // A relative delta is given in pixels and converted to points; otherwise the fixed
                // one-point layout step is used.
                if (rSize != null && rSize.TryGetRelativeResizeDelta(out changeAmount))
                {
                    changeAmount = ReportEngine.Core.RSize.ConvertDouble(
                        changeAmount, ReportEngine.Core.RSizeUnit.Pixels, ReportEngine.Core.RSizeUnit.Points);
                }
                else
                {
                    changeAmount = _onePointLayoutValue;
                }
                changeAmount *= key;
                double horizontalChange = 0.0;
                double verticalChange = 0.0;
                switch (e.Key)
                {
                    case Key.Up:
                        // Up and Left subtract from zero, so they give negative deltas, and Down
                        // and Right give positive ones, matching mouse drag deltas.
                        verticalChange -= changeAmount;
                        break;
                    case Key.Down:
                        verticalChange = changeAmount;
                        break;
                    case Key.Left:
                        horizontalChange -= changeAmount;
                        break;
                    case Key.Right:
                        horizontalChange += changeAmount;
                        break;
                    default:
                        base.OnKeyDown(e);
                        return;
                }
                var arg = new CanvasDragThumbDelta(horizontalChange, verticalChange, thumb.Tag);
                _keyboardDragCommand.Execute(arg);
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }
    }
}
