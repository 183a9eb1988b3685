/*
 * Draws a faint image over an adorned element and moves it as a drag goes on, as a drag-and-drop
 * preview. The constructor puts one Image at opacity 0.2 at the top-left of a Canvas held in a
 * VisualCollection. SetCurrentDragPoint moves the image relative to the drag's start point, and
 * the layout and visual-child overrides make the canvas part of what the adorner renders.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace LormeNix.Foundation.UI.Helpers {
	class PreviewDragDropAdorner:Adorner {
		VisualCollection _visualChildren;
		Canvas _containerCanvas;
		FrameworkElement _preivewElement;
		Point _startPoint;

		public PreviewDragDropAdorner(UIElement uiElement,ImageSource preivewImageSource,Point startPoint) : base(uiElement) {
			_visualChildren=new VisualCollection(this);
			_containerCanvas=new Canvas();
			_visualChildren.Add(_containerCanvas);
			_preivewElement=new Image();
			// This keeps the preview under the cursor from catching hit tests meant for the
			// elements being dragged over.
			_preivewElement.IsHitTestVisible=false;
			(_preivewElement as Image).Source=preivewImageSource;
			_preivewElement.Opacity=0.2;
			_containerCanvas.Children.Add(_preivewElement);
			Canvas.SetLeft(_preivewElement,0);
			Canvas.SetTop(_preivewElement,0);
			_startPoint=startPoint;
		}

		internal void SetCurrentDragPoint(Point value) {
			if(value.X!=0.00||value.Y!=0) {
				// The start point is subtracted so the image follows the cursor: a start of (10,5)
				// and a current point of (50,30) put it at (40,25). A point of exactly (0,0) puts
				// it back at the origin instead.
				Canvas.SetLeft(_preivewElement,value.X-_startPoint.X);
				Canvas.SetTop(_preivewElement,value.Y-_startPoint.Y);
			} else {
				Canvas.SetLeft(_preivewElement,0);
				Canvas.SetTop(_preivewElement,0);
			}
		}

		protected override Size ArrangeOverride(Size finalSize) {
			double iAdornedElementWidth=AdornedElement.DesiredSize.Width;
			double iAdornedElementHeight=AdornedElement.DesiredSize.Height;
			// The canvas gets the adorned element's desired size, not finalSize.
			_containerCanvas.Arrange(new Rect(0,0,iAdornedElementWidth,iAdornedElementHeight));
			return finalSize;
		}

		/// <summary>
		/// WPF finds the canvas through these two overrides; without them nothing in the
		/// VisualCollection would be measured or drawn.
		/// </summary>
		protected override int VisualChildrenCount { get { return _visualChildren.Count; } }

		protected override Visual GetVisualChild(int index) {
			return _visualChildren[index];
		}
	}
}
