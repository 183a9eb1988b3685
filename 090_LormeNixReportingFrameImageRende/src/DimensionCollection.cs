/*
 * Holds dimensions in a list that AddByPriority keeps in descending Priority order, with equal
 * priorities staying in the order they were added; CompareByAcendingY is a separate public
 * ordering by each dimension's topmost point.
 */
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
	internal class DimensionCollection : List<Dimension>
	{
		public DimensionCollection()
		{
		}

		public DimensionCollection(int capacity) : base(capacity)
		{
		}

		public DimensionCollection(IEnumerable<Dimension> dimensions) : base(dimensions)
		{
		}

		private static readonly IComparer<Dimension> CompareByPriority = DimensionPriorityComparer.Instance;

		public static readonly IComparer<Dimension> CompareByAcendingY = DimensionByAscendingYComparer.Instance;

		public void AddByPriority(Dimension dimension)
		{
			// Assumes the list is already in this order. BinarySearch can land on any of several
			// equal priorities, so the loop walks past all of them: with priorities 5,3,3,1, a new
			// 3 goes in at index 3.
			int index = BinarySearch(dimension, CompareByPriority);
			if (index >= 0)
			{
				int priority = dimension.Priority;
				while (index < Count && this[index].Priority >= priority)
				{
					index++;
				}

				Insert(index, dimension);
			}
			else
			{
				// With no match, ~index is the slot that keeps the order.
				Insert(~index, dimension);
			}
		}

		private class DimensionPriorityComparer : IComparer<Dimension>
		{
			public static readonly DimensionPriorityComparer Instance = new DimensionPriorityComparer();

			public int Compare(Dimension x, Dimension y)
			{
				int xPriority = x.Priority;
				int yPriority = y.Priority;
				if (xPriority == yPriority)
				{
					return 0;
				}
				// Higher priority sorts first: 5 against 3 gives -1.
				return (xPriority < yPriority) ? 1 : (-1);
			}
		}

		private class DimensionByAscendingYComparer : IComparer<Dimension>
		{
			public static readonly DimensionByAscendingYComparer Instance = new DimensionByAscendingYComparer();

			public int Compare(Dimension x, Dimension y)
			{
				Vector2 xVector = x.FindExtremity(ExtremityType.Topmost, true);
				Vector2 yVector = y.FindExtremity(ExtremityType.Topmost, true);
				if (Tolerance.IsNearEqual(xVector.Y, yVector.Y, 0.01))
				{
					return 0;
				}
				// Tops within 0.01 count as level; otherwise the dimension with the larger topmost
				// Y sorts first.
				return (xVector.Y < yVector.Y) ? 1 : (-1);
			}
		}
	}
}
