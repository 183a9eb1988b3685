/*
 * Lays out up to six children in two columns: the first three stacked from the left edge, the next
 * three stacked in a second column beside them. MeasureOverride adds the two column widths and
 * takes the taller column's height. ArrangeOverride calls ArrangeLine once per column. Children
 * after the sixth are neither measured nor arranged.
 */
namespace LormeNix.Foundation.UI.Controls
{
	using System;
	using System.Windows;
	using System.Windows.Controls;

	public class CustomPanel : Panel
	{
		protected override Size MeasureOverride(Size availableSize)
		{
			Size desiredSize = new Size();
			UIElementCollection children = InternalChildren;
			// Measures no more than six children, the ones that get arranged.
			int numberOfChildren = children.Count < 6 ? children.Count : 6;
			double firstColumnWidth = 0;
			double secondColumnWidth = 0;
			double firstColumnHeight = 0;
			double secondColumnHeight = 0;
			if (numberOfChildren == 0)
			{
				return desiredSize;
			}
			for (int i = 0; i < numberOfChildren; i++)
			{
				UIElement child = children[i];
				// Each child is measured against the whole available size, not a share of it.
				child.Measure(availableSize);
				Size childDesiredSize = child.DesiredSize;
				if (i < 3)
				{
					firstColumnWidth = Math.Max(childDesiredSize.Width, firstColumnWidth);
					firstColumnHeight += childDesiredSize.Height;
				}
				else
				{
					secondColumnWidth = Math.Max(childDesiredSize.Width, secondColumnWidth);
					secondColumnHeight += childDesiredSize.Height;
				}
				// Width is the widest child of each column added together: widths 50, 80, 60 and
				// then 40, 30 give 80 + 40 = 120.
				desiredSize.Width = firstColumnWidth + secondColumnWidth;
				// Heights add within a column and the taller column counts; six children 20 high
				// ask for 60.
				desiredSize.Height = Math.Max(firstColumnHeight, secondColumnHeight);
			}
			return desiredSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			if (this.InternalChildren.Count > 0)
			{
				Size lineSize = this.ArrangeLine(0, 0, 3);
				// The first column's width becomes the second column's left edge, so first-column
				// widths 50, 80 and 60 start the second column at x = 80.
				lineSize = this.ArrangeLine(lineSize.Width, 3, 6);
			}
			// The full final size is reported, whatever the children used.
			return finalSize;
		}

		private Size ArrangeLine(double y, int start, int end)
		{
			double offset = 0;
			Size result = new Size();
			UIElementCollection children = InternalChildren;
			for (int i = start; i < end && i < children.Count; i++)
			{
				UIElement child = children[i];
				// The parameter y is the horizontal position and offset is the vertical one, so
				// children stack downward.
				child.Arrange(new Rect(y, offset, child.DesiredSize.Width, child.DesiredSize.Height));
				offset += child.DesiredSize.Height;
				result.Width = Math.Max(child.DesiredSize.Width, result.Width);
			}
			result.Height = offset;
			return result;
		}
	}
}
