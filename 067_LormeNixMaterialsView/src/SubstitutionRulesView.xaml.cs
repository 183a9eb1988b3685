/*
 * Adds drag-to-reorder to a tab of substitution orders. Pressing a row TextBlock records it and
 * the cursor position. Moving with the button held shows a translucent ghost of the row in the
 * adorner layer and shifts it by the cursor's displacement. Releasing over another row removes the
 * ghost and asks the view model to move the dragged handle to the target's position. Releasing
 * anywhere on the tab cancels the drag.
 */
namespace LormeNix.Materials.View
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using LormeNix.Foundation.UI.Attributes;
    using LormeNix.Materials.Common;
    using LormeNix.Materials.ModelAccess;
    using LormeNix.Materials.Substitution;
    using Unity;
    using MMSResource = LormeNix.MaterialManagement.Resources.Resource;
    using DataGrid = System.Windows.Controls.DataGrid;
    using Point = System.Windows.Point;
    using TabItem = System.Windows.Controls.TabItem;

    /// <summary>
    /// Interaction logic for SubstitutionRulesView.xaml
    /// </summary>
    [FusionInjection("Substitutions")]
    public partial class SubstitutionRulesView : TabItem
    {
        #region Data
        /// <summary>
        /// The TextBlock last pressed. Non-null means a drag is pending until a release clears it.
        /// </summary>
        private object _dragItem;
        /// <summary>
        /// Ghost of the dragged row; null whenever no ghost is shown.
        /// </summary>
        private SimpleAdorner _overlayElement;
        /// <summary>
        /// Measured relative to tabSubstitutionCategory, the same element gridRow_MouseMove
        /// measures against, so the offsets share one frame.
        /// </summary>
        private Point _startPoint;
        #endregion

        #region constructor
        public SubstitutionRulesView()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Property that gets/sets the ViewModel value. 
        /// </summary>
        [Dependency]
        public SubstitutionRulesViewModel ViewModel
        {
            get
            {
                // Throws InvalidCastException if DataContext holds another type.
                return (SubstitutionRulesViewModel)DataContext;
            }
            set
            {
                // Skips reassignment when the same instance is injected again.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
        #endregion

        private void gridRow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock tbx = sender as TextBlock;
            if (tbx != null)
            {
                _dragItem = tbx;
                _startPoint = e.GetPosition(tabSubstitutionCategory);
            }
            // Marking the event handled stops it reaching ordinary handlers further up the tree.
            e.Handled = true;
        }

        private void gridRow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The ghost goes first, whether or not the release completes a move.
            CleanAdnornerLayer();
            TextBlock tbx = sender as TextBlock;
            if (tbx != null && _dragItem != null)
            {
                // Both rows are identified by their DataContext; a context that is not a
                // SubstitutionOrderHandle arrives as null.
                ViewModel.MoveSchemePosition((_dragItem as TextBlock).DataContext as SubstitutionOrderHandle, tbx.DataContext as SubstitutionOrderHandle);
                _dragItem = null;
            }
            e.Handled = true;
        }

        private void gridRow_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Only one ghost is built per drag; it is rebuilt only after CleanAdnornerLayer
                // clears it.
                if (_overlayElement == null && _dragItem != null)
                {
                    UIElement adornedElement = (UIElement)_dragItem;
                    AdornerLayer layer = AdornerLayer.GetAdornerLayer(adornedElement);
                    // Without an adorner layer no ghost appears, but releasing on a row still
                    // performs the move.
                    if (layer != null)
                    {
                        _overlayElement = new SimpleAdorner(adornedElement);
                        layer.Add(_overlayElement);
                    }
                }

                if (_overlayElement != null)
                {
                    var currentPosition = Mouse.GetPosition(this.tabSubstitutionCategory);
                    // Example: pressed at (10,20), cursor now at (40,25) gives offsets 30 and 5.
                    _overlayElement.LeftOffset = currentPosition.X - _startPoint.X;
                    _overlayElement.TopOffset = currentPosition.Y - _startPoint.Y;
                }
            }
            e.Handled = true;
        }

        private void _tab_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CleanAdnornerLayer();
            // A release that reaches the tab rather than a row ends the drag without moving
            // anything.
            _dragItem = null;
        }

        /// <summary>
        /// Moving over the tab control but off a header drops the ghost; the pressed header stays
        /// recorded until release.
        /// </summary>
        private void _tab_MouseMove(object sender, MouseEventArgs e)
        {
            CleanAdnornerLayer();
        }
        
        private void CleanAdnornerLayer()
        {
            if (_overlayElement != null)
            {
                // Removed through the adorned element's layer; clearing the field lets the next
                // move build a new ghost.
                AdornerLayer.GetAdornerLayer(_overlayElement.AdornedElement).Remove(_overlayElement);
                _overlayElement = null;
            }
        }

        private void OnDataGridLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        public class SimpleAdorner : Adorner
        {
            private Rectangle _child = null;

            private double _leftOffset;
            private double _topOffset;

            public SimpleAdorner(UIElement adornedElement)
                : base(adornedElement)
            {
                // Keeps the ghost from taking mouse input, so the row under the cursor still gets
                // the release.
                IsHitTestVisible = false;
                _child = new Rectangle();
                // The brush paints the row's live visual at 40% opacity, sized to the row's render
                // size when the ghost is created.
                VisualBrush vbr = new VisualBrush(adornedElement);
                _child.Width = adornedElement.RenderSize.Width;
                _child.Height = adornedElement.RenderSize.Height;
                _child.Opacity = .4;
                _child.Fill = vbr;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                base.OnRender(drawingContext);
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                _child.Arrange(new Rect(finalSize));
                return finalSize;
            }

            protected override Visual GetVisualChild(int index)
            {
                // The index is ignored because VisualChildrenCount is always 1.
                return _child;
            }

            protected override int VisualChildrenCount
            {
                get { return 1; }
            }

            public double LeftOffset
            {
                get { return _leftOffset; }
                set
                {
                    _leftOffset = value;
                    // Each offset change asks the layer to reposition the ghost at once.
                    UpdatePosition();
                }
            }

            public double TopOffset
            {
                get { return _topOffset; }
                set
                {
                    _topOffset = value;
                    UpdatePosition();
                }
            }

            private void UpdatePosition()
            {
                AdornerLayer adornerLayer = this.Parent as AdornerLayer;
                if (adornerLayer != null)
                {
                    // Update makes the layer query GetDesiredTransform again, which picks up the
                    // new offsets.
                    adornerLayer.Update(AdornedElement);
                }
            }

            public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
            {
                GeneralTransformGroup result = new GeneralTransformGroup();
                result.Children.Add(base.GetDesiredTransform(transform));
                // The translation is applied after the layer's own placement, so the ghost moves
                // relative to the row's position.
                result.Children.Add(new TranslateTransform(_leftOffset, _topOffset));
                return result;
            }
        } // SimpleAdorner class
    }
}
