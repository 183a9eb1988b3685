using System;
using System.Collections;
using System.Drawing;

namespace Daldaren.Geometry
{
	/// <summary>
	/// Items are stored boxed as objects, so each GetItem unboxes a copy; changing the returned
	/// point does not change the list.
	/// </summary>
	[Serializable]
	public class PointFCollection : CollectionBase
	{
		public PointFCollection()
		{
		}

		/// <summary>
		/// add a PointF
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public int Add(PointF p)
		{
			return List.Add(p);
		}

		/// <summary>
		/// get a PointF
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public PointF GetItem(int index)
		{
			return (PointF)List[index];
		}

		public PointF this[int index]
		{
			get
			{
				return GetItem(index);
			}
		}

		/// <summary>
		/// true if this point matches any point in list
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public bool Contains(System.Drawing.PointF p)
		{
			foreach (System.Drawing.PointF pf in this)
			{
				// Points are compared exactly, with no tolerance.
				if (p == pf)
				{
					return true;
				}
			}
			return false;
		}
	}
}
