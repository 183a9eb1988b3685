using System;
using System.Collections;
using Daldaren.Shared;

namespace Daldaren.Woodwall.Utilities
{
	/// <summary>
	/// Orders wall regions for block layout (part 204's block fabricator): by the lower right
	/// corner, lowest first, then from the start.
	/// </summary>
	public class Region2DComparer : IComparer
	{
		public enum Region2DSortType { LowerRightSide }

		private readonly Region2DSortType sortType;

		public Region2DComparer(Region2DSortType sortType)
		{
			this.sortType = sortType;
		}

		public int Compare(object x, object y)
		{
			Region2D a = (Region2D)x, b = (Region2D)y;
			float ay = a.BtmEndPt.Y, by = b.BtmEndPt.Y;
			if (Math.Abs(ay - by) > Units.ToleranceDistance) return ay.CompareTo(by);
			return a.XEnd.CompareTo(b.XEnd);
		}
	}
}
