/*
 * Stores one truss heel's end settings: detail types, offset, reduction and slider distances, a
 * heel member material Guid and an optional kicker web. AreSame checks enums, flags and the Guid
 * exactly and distances and the kicker angle through Tolerance.Compare, while Copy overwrites
 * every field from another instance. All fields are value types, so a copy shares no state with
 * its source.
 */
using System;
using System.Linq;

using LormeNix.Geometry.Utilities;
using RoofNonEndVerticalHeelTypes = LormeNix.ModeledTruss.Details.RoofNonEndVerticalHeelTypes;
using RoofHeelEndDetailTypes = LormeNix.ModeledTruss.Details.RoofHeelEndDetailTypes;

namespace LormeNix.Truss
{
	[Serializable]
	public class StructureTrussHeelDetail
	{
		private RoofHeelEndDetailTypes endDetailType;
		private float endOffsetDistance;
		private bool extendVertical;
		private bool includeWeb;
		private RoofNonEndVerticalHeelTypes nonEndVerticalHeelType;
		private float reductionDistance;
		private float sliderLength;
		private Guid heelMemberMatID;
		private bool addKickerWeb;
		private float kickerOffset;
		/// <summary>
		/// This is the only field with a non-zero initial value; a new instance otherwise starts
		/// with zeros, false, the enums' zero values and an empty Guid.
		/// </summary>
		private float kickerAngle = 0.7853982f;

		public StructureTrussHeelDetail()
		{ }

		public RoofHeelEndDetailTypes EndDetailType
		{
			get { return endDetailType; }
			set { endDetailType = value; }
		}
		
		public float EndOffsetDistance
		{
			get { return endOffsetDistance; }
			set { endOffsetDistance = value; }
		}

		public bool ExtendVertical
		{
			get { return extendVertical; }
			set { extendVertical = value; }
		}

		public bool IncludeWeb
		{
			get { return includeWeb; }
			set { includeWeb = value; }
		}

		public RoofNonEndVerticalHeelTypes NonEndVerticalHeelType
		{
			get { return nonEndVerticalHeelType; }
			set { nonEndVerticalHeelType = value; }
		}

		public float ReductionDistance
		{
			get { return reductionDistance; }
			set { reductionDistance = value; }
		}

		public float SliderLength
		{
			get { return sliderLength; }
			set { sliderLength = value; }
		}

		public Guid HeelMemberMatID
		{
			get { return heelMemberMatID; }
			set { heelMemberMatID = value; }
		}

		public bool AddKickerWeb
		{
			get { return addKickerWeb; }
			set { addKickerWeb = value; }
		}

		public float KickerWebOffset
		{
			get { return kickerOffset; }
			set { kickerOffset = value; }
		}

		public float KickerWebAngle
		{
			get { return kickerAngle; }
			set { kickerAngle = value; }
		}

		/// <summary>
		/// Checks to see if this StructureTrussHeelDetail is the same as another
		/// </summary>
		/// <param name="other">the other StructureTrussHeelDetail to check</param>
		/// <returns>true if the two are considered the same</returns>
		public bool AreSame(StructureTrussHeelDetail other)
		{
			// other must not be null, as it is read without a check; the comparison stops at the
			// first difference.
			if (endDetailType != other.EndDetailType)
				return false;

			// Any non-zero result from Tolerance.Compare counts as a difference, so distances are
			// judged with Tolerance.Distance rather than exact float equality.
			if (Geometry.Utilities.Tolerance.Compare(endOffsetDistance, other.EndOffsetDistance, Geometry.Utilities.Tolerance.Distance) != 0)
				return false;

			if (extendVertical != other.ExtendVertical)
				return false;

			if (includeWeb != other.IncludeWeb)
				return false;

			if (nonEndVerticalHeelType != other.NonEndVerticalHeelType)
				return false;

			if (Geometry.Utilities.Tolerance.Compare(reductionDistance, other.ReductionDistance, Geometry.Utilities.Tolerance.Distance) != 0)
				return false;

			if (Geometry.Utilities.Tolerance.Compare(sliderLength, other.SliderLength, Geometry.Utilities.Tolerance.Distance) != 0)
				return false;

			if (heelMemberMatID != other.heelMemberMatID)
				return false;

			if (addKickerWeb != other.AddKickerWeb)
				return false;

			// Kicker offset and angle matter only when the kicker web is on; with it off, details
			// differing only in those values are the same. The angle uses Tolerance.Angle, not the
			// distance tolerance.
			if (addKickerWeb)
			{
				if (Geometry.Utilities.Tolerance.Compare(kickerOffset, other.KickerWebOffset, Geometry.Utilities.Tolerance.Distance) != 0)
					return false;
				if (Geometry.Utilities.Tolerance.Compare(kickerAngle, other.KickerWebAngle, Geometry.Utilities.Tolerance.Angle) != 0)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Copy this StructureTrussHeelDetail from another
		/// </summary>
		/// <param name="from">the StructureTrussHeelDetails to copy information from</param>
		public void Copy(StructureTrussHeelDetail from)
		{
			// A null source leaves this detail unchanged, and copying onto itself does nothing.
			if (from == null || ReferenceEquals(this, from))
				return;

			endDetailType = from.EndDetailType;
			endOffsetDistance = from.EndOffsetDistance;
			extendVertical = from.ExtendVertical;
			includeWeb = from.IncludeWeb;
			nonEndVerticalHeelType = from.NonEndVerticalHeelType;
			reductionDistance = from.ReductionDistance;
			sliderLength = from.SliderLength;
			heelMemberMatID = from.HeelMemberMatID;
			addKickerWeb = from.AddKickerWeb;
			kickerOffset = from.KickerWebOffset;
			kickerAngle = from.KickerWebAngle;
		}
	}
}
