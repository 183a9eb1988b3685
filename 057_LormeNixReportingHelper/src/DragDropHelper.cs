using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace LormeNix.Reporting.Helper
{
    /// <summary>
    /// Utility class containing simple drag-drop rules and a drop preview adorner which can be used by any ItemsControl.
    /// </summary>
    public static class DragDropHelper
    {
        private static bool _overrideDragCursors;

        /// <summary>
        /// Get or sets whether the cursors related to the drag-drop operation should be shown in the DragAdorner.
        /// </summary>
        public static bool OverrideDragCursors
        {
            get { return _overrideDragCursors; }

            set { _overrideDragCursors = value; }
        }

        /// <summary>
        /// Checks whether a drag operation has started or not.
        /// </summary>
        /// <param name="origin">Point where drag started.</param>
        /// <param name="currentPosition">Current position of the pointer.</param>
        /// <returns>Returns true if drag started otherwise returns false.</returns>
        public static bool HasDragStarted(Point origin, Point currentPosition)
        {
            // The sign does not matter because only the absolute distance on each axis is
            // compared.
            Vector mouseDownPosition = Point.Subtract(origin, currentPosition);
            // Either axis alone reaching the system threshold counts as a drag; e.g. with a 4
            // pixel threshold, a move of 5 right and 0 down starts one.
            return (Math.Abs(mouseDownPosition.X) >= SystemParameters.MinimumHorizontalDragDistance)
                || (Math.Abs(mouseDownPosition.Y) >= SystemParameters.MinimumVerticalDragDistance);
        }

        #region DropPreview Adorner

        /// <summary>
        /// Represents a draggable adorner.
        /// </summary>
        public class DropPreviewAdorner : Adorner
        {
            /// <param name="adornedElement">The element being adorned.</param>
            /// <param name="adorningElement">The Visual to be displayed as adorner.</param>
            public DropPreviewAdorner(UIElement adornedElement, UIElement adorningElement) : base(adornedElement)
            {
                // An element that was never laid out has zero size, which would give an empty
                // preview, so it is measured and arranged at its natural size first.
                if (adorningElement.RenderSize.Width == 0 || adorningElement.RenderSize.Height == 0)
                {
                    adorningElement.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    adorningElement.Arrange(new Rect(adorningElement.DesiredSize));
                }

                // The preview paints a live image of the element with a VisualBrush instead of
                // reparenting it, so the original stays in its own tree.
                VisualBrush brush = new VisualBrush(adorningElement);
                // Stretch.None keeps the image at its real size rather than scaling it to the
                // rectangle.
                brush.Stretch = Stretch.None;
                _child = new Rectangle();
                _child.Width = adorningElement.RenderSize.Width;
                _child.Height = adorningElement.RenderSize.Height;
                _child.Fill = brush;
                // Not hit-testable so the preview under the pointer never becomes the drop target
                // itself.
                _child.IsHitTestVisible = false;
            }

            /// <summary>
            /// Overridden.
            /// </summary>
            /// <param name="constraint">Constrains.</param>
            /// <returns>Returns the desired size.</returns>
            protected override Size MeasureOverride(Size constraint)
            {
                _child.Measure(constraint);
                return _child.DesiredSize;
            }

            /// <summary>
            /// Overridden.
            /// </summary>
            /// <param name="finalSize">Final Size.</param>
            /// <returns>Return the final size.</returns>
            protected override Size ArrangeOverride(Size finalSize)
            {
                _child.Arrange(new Rect(finalSize));
                return finalSize;
            }

            /// <summary>
            /// Overridden.
            /// </summary>
            /// <param name="index">The index of child.</param>
            /// <returns>Returns the visual of child.</returns>
            protected override Visual GetVisualChild(int index)
            {
                // There is exactly one child, so the index is ignored.
                return _child;
            }

            /// <summary>
            /// Overridden.
            /// </summary>
            protected override int VisualChildrenCount
            {
                get { return 1; }
            }

            /// <summary>
            /// Gets/sets the horizontal offset of the adorner.
            /// </summary>
            public double LeftOffset
            {
                get
                {
                    return _leftOffset;
                }

                set
                {
                    _leftOffset = value;
                    UpdatePosition();
                }
            }

            /// <summary>
            /// Gets/sets the vertical offset of the adorner.
            /// </summary>
            public double TopOffset
            {
                get
                {
                    return _topOffset;
                }

                set
                {
                    _topOffset = value;
                    UpdatePosition();
                }
            }

            /// <summary>
            /// Overridden.
            /// </summary>
            /// <param name="transform">Transform.</param>
            /// <returns>Returns the GeneralTransformGroup.</returns>
            public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
            {
                GeneralTransformGroup result = new GeneralTransformGroup();
                result.Children.Add(base.GetDesiredTransform(transform));
                // The offset is applied after the adorner layer's own transform, moving the
                // preview relative to the adorned element.
                result.Children.Add(new TranslateTransform(LeftOffset, TopOffset));
                return result;
            }

            private void UpdatePosition()
            {
                // Parent is null until the adorner has been added to a layer; offsets set before
                // that only take effect at the next layout.
                AdornerLayer adorner = (AdornerLayer)this.Parent;
                if (adorner != null)
                {
                    // Asks the layer to recompute the adorner transform so GetDesiredTransform
                    // picks up the new offsets.
                    adorner.Update(AdornedElement);
                }
            }

            private Rectangle _child = null;
            private double _leftOffset = 0;
            private double _topOffset = 0;
        }

        #endregion

        /// <summary>
        /// Formatting data type used by drag-drop functions.
        /// </summary>
        public static DataFormat FlowNodeFormat = DataFormats.GetDataFormat("CollationFlowNode");
    }
}
