/*
 * Holds one set of interior bearing floor detail settings as a flat group of nullable values:
 * counts as int?, distances and sizes as float?, switches as bool?, and one Guid? material
 * reference. It has no behavior of its own, and other code reads and writes the properties
 * directly. Because every property is nullable, null means the value was not supplied, which is
 * not the same as zero or false. One constructor gives an all-null instance and the other fills
 * every property from a full argument list.
 */
using System;

namespace LormeNix.Serialization.Truss
{
	/// <summary>
	/// Sealed, so it cannot be subclassed. A new setting must be added here as a property and, to
	/// be set at construction, as a matching constructor parameter and assignment.
	/// </summary>
	public sealed class InteriorBearingFloorDetail
	{
		/// <summary>
		/// Each property is a public get/set auto-property, so nothing checks ranges or keeps
		/// related values consistent, such as VerticalsLeft and VerticalsRight against Verticals.
		/// </summary>
		public int? Drops { get; set; }
		public int? Verticals { get; set; }
		public float? InnerOverlapDistance { get; set; }
		public float? OuterOverlapDistance { get; set; }
		public float? InnerShortChordLength { get; set; }
		public float? OuterShortChordLength { get; set; }
		public bool? ContinuousBC { get; set; }
		public float? Width { get; set; }
		public int? TopPlies { get; set; }
		public int? VerticalsLeft { get; set; }
		public int? VerticalsRight { get; set; }
		public int? InnerVerticals { get; set; }
		public int? OuterVerticals { get; set; }
		public int? InnerCutShortTopChordByVerticals { get; set; }
		public int? OuterCutShortTopChordByVerticals { get; set; }
		public float? Height { get; set; }
		/// <summary>
		/// SideMeasuredFrom and BearingCondition are plain int? codes, so any integer is accepted.
		/// </summary>
		public int? SideMeasuredFrom { get; set; }
		public int? BearingCondition { get; set; }
		public bool? FieldCut { get; set; }
		public float? FieldCutGap { get; set; }
		public bool? CutTC { get; set; }
		public bool? SBVertFromBC { get; set; }
		public bool? AddStrongbackVertical { get; set; }
		public bool? AddStrongbackToChase { get; set; }
		public bool? LeftSideOfChase { get; set; }
		public bool? InsideofChase { get; set; }
		public bool? VerticalOut { get; set; }
		public float? InnerRibbonWidth { get; set; }
		public float? OuterRibbonWidth { get; set; }
		public float? StepDropDistance { get; set; }
		public float? Pitch { get; set; }
		public float? StepFloorLength { get; set; }
		public bool? IsLeftDetail { get; set; }
		public bool? IsNearTrussEnd { get; set; }
		public Guid? BlockMaterialID { get; set; }
		/// <summary>
		/// Leaves every property null, because all of them are nullable; callers then set only the
		/// values they have.
		/// </summary>
		public InteriorBearingFloorDetail() { }
		/// <summary>
		/// Assigns its 35 arguments to the properties in declaration order with no validation. The
		/// arguments are positional and many share a type, so swapping two adjacent int? or float?
		/// arguments still compiles; named arguments make call sites safer.
		/// </summary>
		public InteriorBearingFloorDetail(int? drops, int? verticals, float? innerOverlapDistance, float? outerOverlapDistance, float? innerShortChordLength, float? outerShortChordLength, bool? continuousBC, float? width, int? topPlies, int? verticalsLeft, int? verticalsRight, int? innerVerticals, int? outerVerticals, int? innerCutShortTopChordByVerticals, int? outerCutShortTopChordByVerticals, float? height, int? sideMeasuredFrom, int? bearingCondition, bool? fieldCut, float? fieldCutGap, bool? cutTC, bool? sBVertFromBC, bool? addStrongbackVertical, bool? addStrongbackToChase, bool? leftSideOfChase, bool? insideofChase, bool? verticalOut, float? innerRibbonWidth, float? outerRibbonWidth, float? stepDropDistance, float? pitch, float? stepFloorLength, bool? isLeftDetail, bool? isNearTrussEnd, Guid? blockMaterialID)
		{
			this.Drops = drops;
			this.Verticals = verticals;
			this.InnerOverlapDistance = innerOverlapDistance;
			this.OuterOverlapDistance = outerOverlapDistance;
			this.InnerShortChordLength = innerShortChordLength;
			this.OuterShortChordLength = outerShortChordLength;
			this.ContinuousBC = continuousBC;
			this.Width = width;
			this.TopPlies = topPlies;
			this.VerticalsLeft = verticalsLeft;
			this.VerticalsRight = verticalsRight;
			this.InnerVerticals = innerVerticals;
			this.OuterVerticals = outerVerticals;
			this.InnerCutShortTopChordByVerticals = innerCutShortTopChordByVerticals;
			this.OuterCutShortTopChordByVerticals = outerCutShortTopChordByVerticals;
			this.Height = height;
			this.SideMeasuredFrom = sideMeasuredFrom;
			this.BearingCondition = bearingCondition;
			this.FieldCut = fieldCut;
			this.FieldCutGap = fieldCutGap;
			this.CutTC = cutTC;
			this.SBVertFromBC = sBVertFromBC;
			this.AddStrongbackVertical = addStrongbackVertical;
			this.AddStrongbackToChase = addStrongbackToChase;
			this.LeftSideOfChase = leftSideOfChase;
			this.InsideofChase = insideofChase;
			this.VerticalOut = verticalOut;
			this.InnerRibbonWidth = innerRibbonWidth;
			this.OuterRibbonWidth = outerRibbonWidth;
			this.StepDropDistance = stepDropDistance;
			this.Pitch = pitch;
			this.StepFloorLength = stepFloorLength;
			this.IsLeftDetail = isLeftDetail;
			this.IsNearTrussEnd = isNearTrussEnd;
			this.BlockMaterialID = blockMaterialID;
		}
	}
}
