namespace LormeNix.Truss
{
	using Foundation.Utilities.Serialization;
	using LormeNix.Geometry;
	using LormeNix.Geometry.Utilities;
	using LormeNix.ModeledTruss;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// This <b>StructureStubDetailsUtility </b> This utility class contains the functionality to
	/// Reverse the Left Right, Compare Both lists and make a Copy
	/// </summary>
	public static class StructureStubDetailsUtility
	{
		public static bool AreSame(List<StructureStubDetail> stubDetails, List<StructureStubDetail> otherStubDetails)
		{
			// Same matching rule as the zone collection: order-independent, counts must agree, and
			// duplicates are not paired one to one. A null list throws here.
			if (stubDetails.Count != otherStubDetails.Count)
			{
				return false;
			}
			foreach (StructureStubDetail stubDetail in stubDetails)
			{
				bool flag = false;
				foreach (StructureStubDetail otherStubDetail in otherStubDetails)
				{
					if (stubDetail.AreSame(otherStubDetail))
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Mirrors each stub, then swaps the first two entries when they are a right end followed by
		/// a left end. After mirroring, a former left end that led the list is now a right end in
		/// slot 0, so the swap keeps the left-first pair order.
		/// </summary>
		public static void ReverseLeftRight(List<StructureStubDetail> stubDetails)
		{
			foreach (StructureStubDetail stubDetail in stubDetails)
			{
				stubDetail.ReverseLeftRight();
			}
			if (stubDetails.Count > 1 && stubDetails[0].IsRightEndStub && stubDetails[1].IsLeftEndStub)
			{
				StructureStubDetail intermediary = stubDetails[0];
				stubDetails[0] = stubDetails[1];
				stubDetails[1] = intermediary;
			}
		}
		/// <summary>
		/// Deep copy through the copy constructor; the point fields are assigned from the source. A
		/// null list gives null, not an empty list.
		/// </summary>
		public static List<StructureStubDetail> Copy(List<StructureStubDetail> from)
		{
			if (from == null)
			{
				return null;
			}
			List<StructureStubDetail> stubDetails = new List<StructureStubDetail>();
			foreach (StructureStubDetail stubDetail in from)
			{
				StructureStubDetail stubDetailCopy = new StructureStubDetail(stubDetail);
				stubDetails.Add(stubDetailCopy);
			}
			return stubDetails;
		}
	}
	/// <summary>
	/// This <b>StructureStubDetail </b> A stub is defined as a modification of the mtl bearing point
	///		to create the final bearing position.
	///		Stubs are measured from the plate tip of the left end to the mtl and from the
	///		mtl to the plate tip of the right end.  By convention, the top chord corner intersection
	///		is used to determine the stub offsets.  The bottom chord location may be modified to create some sloped bottom details.
	/// </summary>
	///
	[Serializable]
	public class StructureStubDetail : IStubProperties
	{
		#region Fields
		private StubTypeEnum stubType;
		private float stubDistance;
		private bool maintainSeatCut;
		private bool maintainOverhangs;
		private float additionalStub;
		private bool legDown;
		private float seatcutDifference;
		private float bearingHeight;
		private bool hasSlopedBC;
		private Point2D offsetTCPoint;
		private Point2D offsetBCPoint;
		private Point2D offsetProfile;

		#endregion

		#region Constructors
		/// <summary>
		/// This <b>StructureStubDetail</b> initialize structure stub detail constructor.
		/// </summary>
		private StructureStubDetail()
		{
		}

		/// <summary>
		/// This <b>StructureStubDetail</b> initializes a copy of the given stub detail.
		/// </summary>
		/// <param name="stubDetail">The <see cref="StructureStubDetail"/> to copy.</param>
		public StructureStubDetail(StructureStubDetail stubDetail)
		{
			stubType = stubDetail.stubType;
			stubDistance = stubDetail.stubDistance;
			maintainSeatCut = stubDetail.maintainSeatCut;
			maintainOverhangs = stubDetail.maintainOverhangs;
			additionalStub = stubDetail.additionalStub;
			legDown = stubDetail.legDown;
			seatcutDifference = stubDetail.seatcutDifference;
			bearingHeight = stubDetail.bearingHeight;
			hasSlopedBC = stubDetail.hasSlopedBC;
			offsetTCPoint = stubDetail.offsetTCPoint;
			offsetBCPoint = stubDetail.offsetBCPoint;
			offsetProfile = stubDetail.offsetProfile;
		}

		/// <summary>
		/// AdditionalStub always starts at 0 here; set the property to give it a value.
		/// </summary>
		public StructureStubDetail(StubTypeEnum type, float distance,bool keepOverhangs, bool isSlopedBC,bool keepSeatCut, float diffSeatCut, bool useLegDown, float heightBearing, Point2D offsetTC, Point2D offsetBC,Point2D offsetProf)
		{
			stubType = type;
			stubDistance = distance;
			maintainOverhangs = keepOverhangs;
			maintainSeatCut = keepSeatCut;
			additionalStub = 0.0f;
			legDown = useLegDown;
			seatcutDifference = diffSeatCut;
			bearingHeight = heightBearing;
			hasSlopedBC = isSlopedBC;
			offsetTCPoint = offsetTC;
			offsetBCPoint = offsetBC;
			offsetProfile = offsetProf;
		}

		/// <summary>
		/// Builds a top-chord stub. useFlatLength is stored in hasSlopedBC, and the three points
		/// are stored in the offset fields that FirstReplacement, SecondReplacement and
		/// IntersectionPoint read back.
		/// </summary>
		public StructureStubDetail(bool useFlatLength, float distance,Point2D replacePoint0,Point2D replacePoint1,Point2D interPoint)
		{
			stubType = StubTypeEnum.Top;
			stubDistance = distance;
			maintainOverhangs = false;
			maintainSeatCut = false;
			additionalStub = 0.0f;
			legDown = false;
			seatcutDifference = 0.0f;
			bearingHeight = 0.0f;
			hasSlopedBC = useFlatLength;
			offsetTCPoint = replacePoint0;
			offsetBCPoint = replacePoint1;
			offsetProfile = interPoint;
		}

		#endregion

		#region Properties

		public StubTypeEnum Type
		{
			get
			{
				return stubType;
			}
			set
			{
				stubType = value;
			}
		}

		/// <summary>
		/// FromEndMethod is the enum defiinition describing the stub from the end indicator. This is independent of use.
		/// </summary>
		public StubEndMethodEnum FromEndMethod
		{
			get
			{
				return StubEndMethodEnum.StubDistance;
			}
		}

		/// <summary>
		/// FromTopMethod is the enum defiinition describing the stub from the top indicator.
		/// </summary>
		public StubTopMethodEnum FromTopMethod
		{
			get
			{
				if (!UseFlatLength)
				{
					return StubTopMethodEnum.Arbitrary;
				}
				else
				{
					return StubTopMethodEnum.FlatLength;
				}
			}
		}

		public float Distance
		{
			get
			{
				return stubDistance;
			}
			set
			{
				stubDistance = value;
			}
		}

		public bool MaintainSeatCut
		{
			get
			{
				return maintainSeatCut;
			}
			set
			{
				maintainSeatCut = value;
			}
		}

		public bool LegDown
		{
			get
			{
				return legDown;
			}
			set
			{
				legDown = value;
			}
		}

		public bool MaintainOverhangs
		{
			get
			{
				return maintainOverhangs;
			}
			set
			{
				maintainOverhangs = value;
			}
		}

		public float AdditionalStub
		{
			get
			{
				return additionalStub;
			}
			set
			{
				additionalStub = value;
			}
		}

		public bool MaintainSplices
		{
			get
			{
				return true;
			}
		}

		public bool MaintainEndDetails
		{
			get
			{
				return false;
			}
		}

		public bool MaintainWebs
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// A TrussTopTC stub always reports 0, though the stored value is kept and still used by
		/// AreSame.
		/// </summary>
		public float SeatCutDifference
		{
			get
			{
				if ( stubType == StubTypeEnum.Top )
				{
					return 0.0f;
				}
				return seatcutDifference;
			}
			set
			{
				seatcutDifference = value;
			}
		}

		public float BearingHeight
		{
			get
			{
				return bearingHeight;
			}
			set
			{
				bearingHeight = value;
			}
		}

		public Point2D OffsetBCPoint
		{
			get
			{
				return offsetBCPoint;
			}
			set
			{
				offsetBCPoint = value;
			}
		}

		public Point2D OffsetTCPoint
		{
			get
			{
				return offsetTCPoint;
			}
			set
			{
				offsetTCPoint = value;
			}
		}

		public Point2D OffsetProfile
		{
			get
			{
				return offsetProfile;
			}
			set
			{
				offsetProfile = value;
			}
		}
		public bool HasSlopedBC
		{
			get
			{
				return hasSlopedBC;
			}
			set
			{
				hasSlopedBC = value;
			}
		}
		public bool IsLeftEndStub
		{
			get
			{
				return stubType == StubTypeEnum.LeftEnd;
			}
		}

		public bool IsRightEndStub
		{
			get
			{
				return stubType == StubTypeEnum.RightEnd;
			}
		}

		/// <summary>
		/// Only a top stub can use flat length; for other types hasSlopedBC has its ordinary
		/// meaning.
		/// </summary>
		public bool UseFlatLength
		{
			get
			{
				if ( !IsTopStub )
				{
					return false;
				}
				return hasSlopedBC;
			}
		}

		public Point2D FirstReplacement
		{
			get
			{
				return offsetTCPoint;
			}
		}
		public Point2D SecondReplacement
		{
			get
			{
				return offsetBCPoint;
			}
		}
		public Point2D IntersectionPoint
		{
			get
			{
				return offsetProfile;
			}
		}

		public bool IsTopStub
		{
			get
			{
				return stubType == StubTypeEnum.Top;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Offset points are not compared, so stubs that differ only in offsets count as the same.
		/// Distances use Tolerance.Distance instead of exact equality. A null other throws.
		/// </summary>
		public bool AreSame(StructureStubDetail other)
		{
			if ( this.stubType != other.stubType )
			{
				return false;
			}
			if ( Tolerance.Compare(stubDistance, other.stubDistance, Tolerance.Distance) != 0 )
			{
				return false;
			}
			if ( maintainOverhangs != other.maintainOverhangs )
			{
				return false;
			}
			if ( Tolerance.Compare(additionalStub, other.additionalStub, Tolerance.Distance) != 0 )
			{
				return false;
			}
			if ( hasSlopedBC != other.hasSlopedBC )
			{
				return false;
			}

			if ( maintainSeatCut != other.maintainSeatCut )
			{
				return false;
			}
			if ( legDown != other.legDown )
			{
				return false;
			}
			if ( Tolerance.Compare(seatcutDifference, other.seatcutDifference, Tolerance.Distance) != 0 )
			{
				return false;
			}
			if ( Tolerance.Compare(bearingHeight, other.bearingHeight, Tolerance.Distance) != 0 )
			{
				return false;
			}
			return true;
		}

		public void ReverseLeftRight()
		{
			if ( stubType == StubTypeEnum.LeftEnd )
			{

				stubType = StubTypeEnum.RightEnd;
			}
			else if ( stubType == StubTypeEnum.RightEnd)
			{
				stubType = StubTypeEnum.LeftEnd;
			}
			// Checked after the type swap. Top-chord stubs keep their offsets, and end stubs have
			// the X of every offset point negated to mirror them about the vertical axis.
			if ( stubType != StubTypeEnum.Top )
			{
				this.offsetTCPoint.X = -this.offsetTCPoint.X;
				this.offsetBCPoint.X = -this.offsetBCPoint.X;
				this.offsetProfile.X = -this.offsetProfile.X;
			}
		}
		#endregion
	}
}
