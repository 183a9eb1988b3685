using System;
using System.Linq;

namespace LormeNix.Truss
{
	/// <summary>
	/// Holds the left and right heel details of a truss; both start as new default details so the
	/// comparison never meets a null side.
	/// </summary>
	[Serializable]
	public class StructureTrussHeelDetails
	{
		private StructureTrussHeelDetail leftEndDetail;
		private StructureTrussHeelDetail rightEndDetail;

		public StructureTrussHeelDetails()
		{
			leftEndDetail = new StructureTrussHeelDetail();
			rightEndDetail = new StructureTrussHeelDetail();
		}

		public StructureTrussHeelDetail LeftEndDetail
		{
			get { return leftEndDetail; }
			set { leftEndDetail = value; }
		}

		public StructureTrussHeelDetail RightEndDetail
		{
			get { return rightEndDetail; }
			set { rightEndDetail = value; }
		}

		/// <summary>
		/// Check to see if this StructureTrussHeelDetails is the same as another
		/// </summary>
		/// <param name="other">the other StructureTrussHeelDetails to check</param>
		/// <returns>true if the two are considered the same</returns>
		public bool AreSame(StructureTrussHeelDetails other)
		{
			if (!leftEndDetail.AreSame(other.LeftEndDetail))
				return false;
			if (!rightEndDetail.AreSame(other.RightEndDetail))
				return false;
			return true;
		}

		/// <summary>
		/// Copy this StructureTrussHeelDetails from another
		/// </summary>
		/// <param name="from">the StructureTrussHeelDetails to copy information from</param>
		public void Copy(StructureTrussHeelDetails from)
		{
			if (from == null || ReferenceEquals(this, from))
				return;

			// Fresh instances are made before copying so this object never shares a detail with
			// the source; later edits to one leave the other alone.
			leftEndDetail = new StructureTrussHeelDetail();
			rightEndDetail = new StructureTrussHeelDetail();
			leftEndDetail.Copy(from.LeftEndDetail);
			rightEndDetail.Copy(from.RightEndDetail);
		}
	}
}
