/*
 * Supplies the visuals and hooks for a drag-and-drop operation. Subclasses of DropTargetValidator
 * decide whether a drop is accepted and handle it, while the virtual hooks default to doing
 * nothing or returning true. DropTargetHighlightAdorner attaches itself to the target's adorner
 * layer when constructed and draws a gray rounded border around it. DraggedAdorner shows the
 * dragged data through a template at 0.7 opacity and follows the pointer through its transform.
 * Both adorner kinds stay in their layer until Detach is called.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace LormeNix.Common.UI.DragAndDrop
{
    public abstract class DropTargetValidator
    {
        public abstract bool CanAcceptPayload(DropInfo dropInfo);
        public abstract void ProcessDroppedObject(DropInfo dropInfo);
        public virtual void ProcessSourceObject(DropInfo dropInfo)
        {
        }
        public virtual void ProcessDataObject(DataObject dataObject)
        {
        }
        public virtual bool IsNeedToHandle(DropInfo dropInfo)
        {
            return true;
        }
    }
    public abstract class DropTargetAdorner : Adorner
    {
        private AdornerLayer _adornerLayer;

        public DropTargetAdorner(UIElement targetElement)
            : base(targetElement)
        {
            // The target needs an adorner layer above it, such as the one a window supplies,
            // because Add is called on this result directly.
            this._adornerLayer = AdornerLayer.GetAdornerLayer(targetElement);
            this._adornerLayer.Add(this);
            // Not hit-test visible, so the overlay does not take mouse or drag events away from
            // the target underneath.
            this.IsHitTestVisible = false;
        }
        public void Detach()
        {
            this._adornerLayer.Remove(this);
        }
    }

    public class DropTargetHighlightAdorner : DropTargetAdorner
    {
        public DropTargetHighlightAdorner(UIElement targetElement)
            : base(targetElement)
        {
        }
        protected override void OnRender(DrawingContext drawingContext)
        {
            if (this.AdornedElement != null)
            {
                // Translating the origin into the element's own coordinates gives (0,0), so the
                // rectangle matches the element's render bounds in the adorner's space.
                Point renderTopLeft = this.AdornedElement.TranslatePoint(new Point(0, 0), this.AdornedElement);
                Size renderSize = this.AdornedElement.RenderSize;
                Rect renderRect = new Rect(renderTopLeft, renderSize);
                Pen renderPen = new Pen(Brushes.Gray, 2);
                drawingContext.DrawRoundedRectangle(null, renderPen, renderRect, 2, 2);
            }
        }
    }

    // Used in drag and drop to show the object being dragged next to the mouse pointer.
    public class DraggedAdorner : Adorner
    {
        private ContentPresenter _contentPresenter;
        private double _left;
        private double _top;
        private AdornerLayer _adornerLayer;

        private double _elementWidth = 0;
        private double _elementHeight = 0;
        private double _original_left = 0;
        private double _original_top = 0;

        /// <summary>Initializes a new instance of the DraggedAdorner class. </summary>
        public DraggedAdorner(object dragDropData, DataTemplate dragDropTemplate, UIElement adornedElement, AdornerLayer _adornerLayer)
            : base(adornedElement)
        {
            // store adornerlayer
            this._adornerLayer = _adornerLayer;

            // create content
            this._contentPresenter = new ContentPresenter();
            this._contentPresenter.Content = dragDropData;
            this._contentPresenter.ContentTemplate = dragDropTemplate;
            this._contentPresenter.Opacity = 0.7;

            //store height and width so the content can be offset from the original position
            if (adornedElement != null)
            {
                // DesiredSize stays zero until the element has been measured, and a zero width or
                // height disables the pointer offset in ArrangeOverride.
                _elementHeight = adornedElement.DesiredSize.Height;
                _elementWidth = adornedElement.DesiredSize.Width;
            }

            // add it to the adorner layer
            this._adornerLayer.Add(this);
        }

        /// <summary>
        /// The stored point becomes the origin of the content in ArrangeOverride, shifted by 20 on
        /// each axis.
        /// </summary>
        public void SetOriginalMousePosition(Point currentPosition)
        {
            this._original_left = currentPosition.X;
            this._original_top = currentPosition.Y;
        }

        public void SetPosition(double _left, double _top)
        {
            this._left = _left;
            this._top = _top;

            //Need to make sure that the AdornedElement.AllowDrop is set to true , otherwise the adorner layer will not be updated at all.
            if (this._adornerLayer != null && AdornedElement.AllowDrop == true)
            {
                // Update makes the layer ask again for GetDesiredTransform, which is how the new
                // left and top take effect.
                this._adornerLayer.Update(this.AdornedElement);
            }
        }

        /// <summary>Measure the size.</summary>
        protected override Size MeasureOverride(Size constraint)
        {
            this._contentPresenter.Measure(constraint);
            return this._contentPresenter.DesiredSize;
        }
        /// <summary>Arrange the size.</summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            Point position = new Point(0, 0);
            // determine position using the specified offset
            if (_elementHeight > 0 && _elementWidth > 0)
            {
                // For example, an original pointer position of (50,30) places the content at
                // (70,50), so it sits below and to the right of the pointer rather than under it.
                position.X = this._original_left + 20;
                position.Y = this._original_top + 20;
            }

            // The content keeps the full final size even after being offset, so it can extend past
            // the adorner's bounds.
            this._contentPresenter.Arrange(new Rect(position, finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            // The index is ignored, because the content presenter is the only child.
            return this._contentPresenter;
        }

        protected override int VisualChildrenCount { get { return 1; } }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            GeneralTransformGroup result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            // The group applies its children in order, so the translation by left and top is added
            // after the layer's own placement of the adorner.
            result.Children.Add(new TranslateTransform(this._left, this._top));
            return result;
        }

        public void Detach()
        {
            this._adornerLayer.Remove(this);
        }
    }
}
