/*
 * Holds one truss detail's type, position, width, ID and a data provider, and decides whether two
 * details are equivalent. The constructors and Copy take the four plain values from another
 * ITrussDetail and wrap it in an ExchangeDetailDataProvider. Serialization hands every field to
 * SerializationHelper in both directions. AreSame, AreSameIgnoringVariableValues and
 * CanConsolidateMDSM first check location, and where relevant type and width, within a fixed
 * tolerance. They then call IsSameData, which uses this detail's type to pick one data kind from
 * both providers and passes the pair to a typed DoesMatch overload. CompareTo orders details by X
 * position alone.
 */
using System;
using System.Runtime.Serialization;
using System.Linq;
using LormeNix.Geometry;
using LormeNix.Geometry.Objects;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss.Details;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Truss
{
	/// <summary>
	/// The class implements ISerializable, so the runtime builds it through the (SerializationInfo,
	/// StreamingContext) constructor and saves it through GetObjectData. Both hand all the work to
	/// SerializationHelper, so fields added later are covered only if that helper picks them up.
	/// </summary>
	[Serializable]
	public class StructureDetail : ITrussDetail, IComparable, ISerializable
	{
		/// <summary>
		/// Takes type, location, width and ID straight from the source detail. The source itself,
		/// together with the end choice, is wrapped in a new ExchangeDetailDataProvider. When the
		/// caller leaves out analyticalDesignMethodEnd, the enum's default value is passed on.
		/// </summary>
		public StructureDetail(ITrussDetail detail, AnalyticalDesignMethodEndChoice analyticalDesignMethodEnd = default(AnalyticalDesignMethodEndChoice))
		{
			_detailType = detail.DetailType;
			_location = detail.Location;
			_detailWidth = detail.DetailWidth;
			_detailDataProvider = new ExchangeDetailDataProvider(detail, analyticalDesignMethodEnd);
			_detailID = detail.DetailID;
		}

		/// <summary>
		/// Same as the first constructor, except the location comes from the argument instead of
		/// the source detail. The provider is always built with the default end choice, so the
		/// caller cannot pass one here.
		/// </summary>
		public StructureDetail(ITrussDetail detail, Point2D location)
		{
			_detailType = detail.DetailType;
			_location = location;
			_detailWidth = detail.DetailWidth;
			_detailDataProvider = new ExchangeDetailDataProvider(detail, default(AnalyticalDesignMethodEndChoice));
			_detailID = detail.DetailID;
		}

		/// <summary>
		/// Deserialization constructor. Field initializers run first, so the provider starts as
		/// null and the width as 0, and SetFields then assigns whatever values it restores from
		/// info.
		/// </summary>
		public StructureDetail(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.SetFields(this, info, context);
		}

		/// <summary>
		/// Orders by X coordinate only; Y, type and width play no part. For example, X = 10
		/// compared with X = 12 gives a negative result. A null argument, or an object of another
		/// type, returns 0, so it sorts as equal to this detail instead of throwing.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj != null && obj is StructureDetail)
			{
				return _location.X.CompareTo((obj as StructureDetail).Location.X);
			}
			return 0;
		}

		#region Properties

		/// <summary>
		/// Read-only view of the stored ExchangeDetailDataProvider. It is replaced only by the
		/// constructors, Copy and deserialization. IsSameData reads this detail's side of every
		/// comparison from it.
		/// </summary>
		public ITrussDetailDataProvider DetailDataProvider
		{
			get { return _detailDataProvider; }
		}


		public TrussDetailType DetailType
		{
			get { return _detailType; }
			set { _detailType = value; }
		}

		public Point2D Location
		{
			get { return _location; }
			set { _location = value; }
		}

		public float DetailWidth
		{
			get { return _detailWidth; }
			set { _detailWidth = value; }
		}

		/// <summary>
		/// No setter, so the ID changes only through the constructors, Copy or deserialization.
		/// None of the equivalence methods compare it, so two details with different IDs can still
		/// be reported as the same.
		/// </summary>
		public Guid DetailID
		{
			get { return _detailID; }
		}
		#endregion //Properties

		#region Methods
		/// <summary>
		/// Returns false for null. Otherwise it needs four things: equal DetailType, X and Y each
		/// within 0.001, width within 0.001, and matching data. The || chain short-circuits, so the
		/// data comparison runs only after the cheaper checks pass. Example: widths 3.5 and 3.5008
		/// differ by about 0.0008, which is not above the tolerance and passes; 3.5 and 3.502 fail.
		/// Variable values of custom details are compared here, unlike in
		/// AreSameIgnoringVariableValues.
		/// </summary>
		public virtual bool AreSame(ITrussDetail detail)
		{
			bool returnVal = true;
			if (detail == null)
			{
				returnVal = false;
			}
			else if (_detailType != detail.DetailType ||
				!DetailLocationsMatch(detail) ||
				Math.Abs(_detailWidth - detail.DetailWidth) > tolerance ||
				!IsSameData(detail.DetailDataProvider))
			{
				returnVal = false;
			}
			return returnVal;
		}

		/// <summary>
		/// Checks only location and data; type and width are not compared. IsSameData switches on
		/// this detail's own type and reads the same kind of data from the other provider. Details
		/// of different types can therefore pass when they share a data kind, or when this detail's
		/// type falls into a case that returns true.
		/// </summary>
		public virtual bool CanConsolidateMDSM(ITrussDetail otherDetail)
		{
			return otherDetail != null && DetailLocationsMatch(otherDetail) && IsSameData(otherDetail.DetailDataProvider);
		}

		/// <summary>
		/// Same checks as AreSame, but it passes true to IsSameData. That flag reaches only the
		/// Custom case, so for every other detail type the result equals AreSame.
		/// </summary>
		public virtual bool AreSameIgnoringVariableValues(ITrussDetail detail)
		{
			bool returnVal = true;
			if (detail == null)
			{
				returnVal = false;
			}
			else if (_detailType != detail.DetailType ||
				!DetailLocationsMatch(detail) ||
				Math.Abs(_detailWidth - detail.DetailWidth) > tolerance ||
				!IsSameData(detail.DetailDataProvider, true))
			{
				returnVal = false;
			}
			return returnVal;
		}

		/// <summary>
		/// Each axis must be within the tolerance, with exact differences of 0.001 passing.
		/// Example: (10, 5) against (10.0005, 5.002) passes on X but fails on Y, whose difference
		/// is 0.002.
		/// </summary>
		private bool DetailLocationsMatch(ITrussDetail otherDetail)
		{
			return Math.Abs(_location.X - otherDetail.Location.X) <= tolerance && Math.Abs(_location.Y - otherDetail.Location.Y) <= tolerance;
		}

		//Not all details will be included and this intentionally does not warn you
		private bool IsSameData(ITrussDetailDataProvider detailData, bool ignoringVariableValues = false)
		{
			// Some types share a data kind. FloorCutEnd, FloorTopChordLapEnd, FloorBottomRibbon
			// and FloorTopChordCutEnd all compare FloorEndData, and RoofKey and RoofInteriorKey
			// both compare RoofKeyData. FloorOutriggerKey, RoofJack and the default branch return
			// true, so such details match on type, location and width alone.
			switch (_detailType)
			{
				case TrussDetailType.FloorCutEnd:
					return DoesMatch(DetailDataProvider.FloorEndData, detailData.FloorEndData);
				case TrussDetailType.FloorTopChordEnd:
					return DoesMatch(DetailDataProvider.FloorTopChordEndData, detailData.FloorTopChordEndData);
				case TrussDetailType.FloorTopChordLapEnd:
					return DoesMatch(DetailDataProvider.FloorEndData, detailData.FloorEndData);
				case TrussDetailType.FloorTopChordIntermediate:
					return DoesMatch(DetailDataProvider.FloorTopChordIntermediateData, detailData.FloorTopChordIntermediateData);
				case TrussDetailType.FloorTopChordStep:
					return DoesMatch(DetailDataProvider.FloorTopChordStepDetailData, detailData.FloorTopChordStepDetailData);
				case TrussDetailType.FloorKey:
					// The third argument picks which end-detail props DoesMatch(IFloorKeyData…)
					// compares. FloorKey passes false and gets the bottom chord props;
					// FloorOutriggerKeyRibbon below passes true and gets the top chord props.
					return DoesMatch(DetailDataProvider.FloorKeyData, detailData.FloorKeyData, false);
				case TrussDetailType.FloorOutriggerKey:
					return true;
				case TrussDetailType.FloorBottomRibbon:
					return DoesMatch(DetailDataProvider.FloorEndData, detailData.FloorEndData);
				case TrussDetailType.FloorOutriggerKeyRibbon:
					return DoesMatch(DetailDataProvider.FloorKeyData, detailData.FloorKeyData, true);
				case TrussDetailType.FloorStrongback:
					return DoesMatch(DetailDataProvider.FloorStrongbackData, detailData.FloorStrongbackData);
				case TrussDetailType.FloorChase:
					return DoesMatch(DetailDataProvider.FloorChaseData, detailData.FloorChaseData);
				case TrussDetailType.FloorTopChordCutEnd:
					return DoesMatch(DetailDataProvider.FloorEndData, detailData.FloorEndData);
				case TrussDetailType.FloorBottomChordIntermediate:
					// The as-casts make the IDetailTrussBottomChordIntermediateData overload the
					// one that is called. If a value does not implement that interface, the cast
					// yields null and the overload returns false.
					return DoesMatch(DetailDataProvider.FloorBottomChordIntermediateData as IDetailTrussBottomChordIntermediateData, detailData.FloorBottomChordIntermediateData as IDetailTrussBottomChordIntermediateData);
				case TrussDetailType.FloorLoadSupport:
					return DoesMatch(DetailDataProvider.FloorLoadSupportData, detailData.FloorLoadSupportData);
				case TrussDetailType.RoofTopChordEnd:
					return DoesMatch(DetailDataProvider.RoofTopChordEndData, detailData.RoofTopChordEndData);
				case TrussDetailType.RoofVerticalEnd:
					return DoesMatch(DetailDataProvider.RoofVerticalEndData, detailData.RoofVerticalEndData);
				case TrussDetailType.RoofFlushEnd:
					return DoesMatch(DetailDataProvider.RoofFlushEndData, detailData.RoofFlushEndData);
				case TrussDetailType.RoofVerticalStep:
					return DoesMatch(DetailDataProvider.RoofVerticalStepData, detailData.RoofVerticalStepData);
				case TrussDetailType.RoofBottomChordEnd:
					return DoesMatch(DetailDataProvider.RoofBottomChordEndData, detailData.RoofBottomChordEndData);
				case TrussDetailType.RoofJack:
					return true;
				case TrussDetailType.RoofHeelEnd:
					return DoesMatch(DetailDataProvider.RoofHeelEndData, detailData.RoofHeelEndData);
				case TrussDetailType.RoofOverhangEnd:
					return DoesMatch(DetailDataProvider.RoofOverhangEndData, detailData.RoofOverhangEndData);
				case TrussDetailType.RoofRafterHeelEnd:
					return DoesMatch(DetailDataProvider.RoofRafterHeelEndData, detailData.RoofRafterHeelEndData);
				case TrussDetailType.RoofBottomChordBearingSupport:
					return DoesMatch(DetailDataProvider.RoofBottomChordBearingSupportData, detailData.RoofBottomChordBearingSupportData);
				case TrussDetailType.RoofKey:
					return DoesMatch(DetailDataProvider.RoofKeyData, detailData.RoofKeyData);
				case TrussDetailType.RoofInteriorKey:
					return DoesMatch(DetailDataProvider.RoofKeyData, detailData.RoofKeyData);
				case TrussDetailType.RoofPosiStrutBottomChordBearing:
					return DoesMatch(DetailDataProvider.RoofPosiStrutBottomChordBearingData, detailData.RoofPosiStrutBottomChordBearingData);
				case TrussDetailType.RoofPosiStrutBottomChordBearingIntermediate:
					// The PosiStrut bottom chord bearing intermediate data is compared through the
					// same bottom chord intermediate overload as the floor case above, by way of
					// the casts.
					return DoesMatch(DetailDataProvider.RoofPosiStrutBottomChordBearingIntermediateData as IDetailTrussBottomChordIntermediateData, detailData.RoofPosiStrutBottomChordBearingIntermediateData as IDetailTrussBottomChordIntermediateData);
				case TrussDetailType.RoofPosiStrutCantileverBottomChordBearing:
					return DoesMatch(DetailDataProvider.RoofPosiStrutBottomChordBearingData, detailData.RoofPosiStrutBottomChordBearingData);
				case TrussDetailType.RoofPosiStrutCantileverFlush:
					return DoesMatch(DetailDataProvider.RoofPosiStrutCantileverDetailData, detailData.RoofPosiStrutCantileverDetailData);
				case TrussDetailType.RoofPosiStrutCantileverTopChordBearing:
					return DoesMatch(DetailDataProvider.RoofPosiStrutCantileverDetailData, detailData.RoofPosiStrutCantileverDetailData);
				case TrussDetailType.RoofPosiStrutFlushEnd:
					// Flush end and flush exterior data are compared only as bottom chord end
					// data, through the casts. No PosiStrut-specific field is checked for these
					// two types.
					return DoesMatch(DetailDataProvider.RoofPosiStrutFlushDetailData as IDetailTrussBottomChordEndData, detailData.RoofPosiStrutFlushDetailData as IDetailTrussBottomChordEndData);
				case TrussDetailType.RoofPosiStrutFlushExterior:
					return DoesMatch(DetailDataProvider.RoofPosiStrutFlushDetailData as IDetailTrussBottomChordEndData, detailData.RoofPosiStrutFlushDetailData as IDetailTrussBottomChordEndData);
				case TrussDetailType.RoofPosiStrutTopChordBearing:
					return DoesMatch(DetailDataProvider.RoofPosiStrutTopChordBearingData, detailData.RoofPosiStrutTopChordBearingData);
				case TrussDetailType.RoofPosiStrutTopChordBearingIntermediate:
					return DoesMatch(DetailDataProvider.RoofPosiStrutTopChordBearingIntermediateData, detailData.RoofPosiStrutTopChordBearingIntermediateData);
				case TrussDetailType.RoofPosiStrutVerticalBearing:
					return DoesMatch(DetailDataProvider.RoofPosiStrutTopChordBearingData, detailData.RoofPosiStrutTopChordBearingData);
				case TrussDetailType.RoofRafterEnd:
					return DoesMatch(DetailDataProvider.RoofRafterEndData, detailData.RoofRafterEndData);
				case TrussDetailType.RoofBeamPocket:
					return DoesMatch(DetailDataProvider.RoofBeamPocketData, detailData.RoofBeamPocketData);
				case TrussDetailType.Custom:
					// Custom is the only case that forwards ignoringVariableValues.
					return DoesMatch(DetailDataProvider.CustomizableDetailData, detailData.CustomizableDetailData, ignoringVariableValues);
				case TrussDetailType.RoofInteriorPeak:
					return DoesMatch(DetailDataProvider.RoofInteriorPeakData, detailData.RoofInteriorPeakData);
				default:
					return true;
			}
		}

		#region DoesMatch
		/// <summary>
		/// A null on either side returns false, so even two nulls do not match. This overload is
		/// reached from the PosiStrut top chord bearing overload through a cast. Two checks are
		/// conditional. EndVerticals is compared only when HasEndVertical is set; that flag is
		/// already known to be equal on both sides. AutoCalculateBlockCount is ignored when there
		/// are no blocks. Lengths go through Tolerance.IsNearEqual with its default tolerance, and
		/// materials go through StructureInformation.AreMaterialsEquivalent.
		/// </summary>
		private bool DoesMatch(IDetailTrussTopChordEndData data1, IDetailTrussTopChordEndData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.AddAdditionalTopChord != data2.AddAdditionalTopChord)
			{
				return false;
			}
			if (data1.AddAdditionalTopChordEndVertical != data2.AddAdditionalTopChordEndVertical)
			{
				return false;
			}
			if (data1.AdditionalTopChordPly != data2.AdditionalTopChordPly)
			{
				return false;
			}
			if (data1.AutoCalculateAdditionalTopChordLength != data2.AutoCalculateAdditionalTopChordLength)
			{
				return false;
			}
			if (data1.AutoTrimAdditionalTC != data2.AutoTrimAdditionalTC)
			{
				return false;
			}
			if (!StructureInformation.AreMaterialsEquivalent(data1.BlockMaterial, data2.BlockMaterial, true))
			{
				return false;
			}
			if (data1.CutBottomChordByVerticals != data2.CutBottomChordByVerticals)
			{
				return false;
			}
			if (data1.DoubleWeb != data2.DoubleWeb)
			{
				return false;
			}
			if (data1.IncludeVertAtEndOfFirstWeb != data2.IncludeVertAtEndOfFirstWeb)
			{
				return false;
			}
			if (data1.FirstPanelHasWebbing != data2.FirstPanelHasWebbing)
			{
				return false;
			}
			if (data1.FirstPanelWithFortyFiveDegreeWeb != data2.FirstPanelWithFortyFiveDegreeWeb)
			{
				return false;
			}
			if (data1.HasEndVertical != data2.HasEndVertical)
			{
				return false;
			}
			if (data1.HasEndVertical && data1.EndVerticals != data2.EndVerticals)
			{
				return false;
			}
			if (data1.IncludeBlock != data2.IncludeBlock)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.BottomChordHoldBack, data2.BottomChordHoldBack))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.BearingGap, data2.BearingGap))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.AdditionalTopChordLength, data2.AdditionalTopChordLength))
			{
				return false;
			}
			if (data1.NumberOfBlocks != data2.NumberOfBlocks)
			{
				return false;
			}
			// NumberOfBlocks is already known to be equal on both sides here. So two details with
			// zero blocks match even when their auto-calculate flags differ.
			if (data1.NumberOfBlocks != 0 && data1.AutoCalculateBlockCount != data2.AutoCalculateBlockCount)
			{
				return false;
			}
			if (data1.SpecifyBlockMaterial != data2.SpecifyBlockMaterial)
			{
				return false;
			}
			if (data1.CutLowerTCToVertical != data2.CutLowerTCToVertical)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Compares EndDetailType, then reuses the top chord end comparison through a cast. If the
		/// data does not implement IDetailTrussTopChordEndData, the cast gives null and the result
		/// is false.
		/// </summary>
		private bool DoesMatch(IRoofPosiStrutTopChordBearingData data1, IRoofPosiStrutTopChordBearingData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.EndDetailType != data2.EndDetailType)
			{
				return false;
			}
			return DoesMatch(data1 as IDetailTrussTopChordEndData, data2 as IDetailTrussTopChordEndData);
		}

		/// <summary>
		/// Compares EndDetailType, then the shared bottom chord end fields through a cast. The
		/// cantilever flush and cantilever top chord bearing types both land here.
		/// </summary>
		private bool DoesMatch(IRoofPosiStrutCantileverDetailData data1, IRoofPosiStrutCantileverDetailData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.EndDetailType != data2.EndDetailType)
			{
				return false;
			}
			return DoesMatch(data1 as IDetailTrussBottomChordEndData, data2 as IDetailTrussBottomChordEndData);
		}

		/// <summary>
		/// Shared bottom chord end comparison, reached from the PosiStrut cantilever, bottom chord
		/// bearing and flush cases. The ribbon notch and depth fields are examined only when
		/// HasTopRibbon is set. BottomRibbonDepth is examined only when HasBottomRibbon is set.
		/// </summary>
		private bool DoesMatch(IDetailTrussBottomChordEndData data1, IDetailTrussBottomChordEndData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.HasBottomRibbon != data2.HasBottomRibbon)
			{
				return false;
			}
			if (data1.HasRibbon != data2.HasRibbon)
			{
				return false;
			}
			if (data1.HasTopRibbon != data2.HasTopRibbon)
			{
				return false;
			}
			if (data1.HasTopRibbon)
			{
				if (data1.NumberRibbonNotches != data2.NumberRibbonNotches)
				{
					return false;
				}
				// When the != test finds the two depth lists unequal, the checks below run. A null
				// on one side only, or a count mismatch, fails. Otherwise the depths are compared
				// pairwise within tolerance, so [1.5, 2.0] against [1.5, 2.0005] can still match.
				if (data1.TopRibbonDepths != data2.TopRibbonDepths)
				{
					if (data1.TopRibbonDepths == null || data2.TopRibbonDepths == null || data1.TopRibbonDepths.Count != data2.TopRibbonDepths.Count)
					{
						return false;
					}
					for (int i = 0; i < data1.TopRibbonDepths.Count; i++)
					{
						if (!Tolerance.IsNearEqual(data1.TopRibbonDepths[i], data2.TopRibbonDepths[i]))
						{
							return false;
						}
					}
				}
			}
			if (data1.HasBottomRibbon && !Tolerance.IsNearEqual(data1.BottomRibbonDepth, data2.BottomRibbonDepth))
			{
				return false;
			}
			if (data1.CutBottomChordByVerticals != data2.CutBottomChordByVerticals)
			{
				return false;
			}
			if (data1.CutTopChordByVerticals != data2.CutTopChordByVerticals)
			{
				return false;
			}
			if (data1.EndVerticals != data2.EndVerticals)
			{
				return false;
			}
			if (data1.HasEndVerticalOffsets != data2.HasEndVerticalOffsets)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.EndVerticalSetback, data2.EndVerticalSetback))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.EndVerticalsGap, data2.EndVerticalsGap))
			{
				return false;
			}
			// ShortEndVerticalCounts are compared element by element with SequenceEqual, exactly
			// and in order, with no tolerance. A null on one side only fails.
			if (data1.ShortEndVerticalCounts != data2.ShortEndVerticalCounts)
			{
				if (data1.ShortEndVerticalCounts == null || data2.ShortEndVerticalCounts == null || !data1.ShortEndVerticalCounts.SequenceEqual(data2.ShortEndVerticalCounts))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Compares EndDetailType, then the shared bottom chord end fields through a cast.
		/// PosiStrut bottom chord bearing and cantilever bottom chord bearing both use this
		/// overload.
		/// </summary>
		private bool DoesMatch(IRoofPosiStrutBottomChordBearingData data1, IRoofPosiStrutBottomChordBearingData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.EndDetailType != data2.EndDetailType)
			{
				return false;
			}
			return DoesMatch(data1 as IDetailTrussBottomChordEndData, data2 as IDetailTrussBottomChordEndData);
		}

		/// <summary>
		/// Base roof end comparison. The rafter heel, rafter end, overhang, heel, bottom chord end,
		/// vertical end, flush and top chord end overloads call it last, after checking their own
		/// fields. Every leg-down field is compared only when IsLegDown is set. Non-leg-down ends
		/// therefore match however those fields differ.
		/// </summary>
		private bool DoesMatch(IRoofEndDetailData data1, IRoofEndDetailData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.IsLegDown != data2.IsLegDown)
			{
				return false;
			}
			if (data1.IsLegDown)
			{
				if (data1.AdditionalLegDownEndVerticalPlies != data2.AdditionalLegDownEndVerticalPlies)
				{
					return false;
				}
				if (data1.LegDownEndVerticalPlies != data2.LegDownEndVerticalPlies)
				{
					return false;
				}
				if (!Tolerance.IsNearEqual(data1.LegDownVerticalOffset, data2.LegDownVerticalOffset))
				{
					return false;
				}
				if (!Tolerance.IsNearEqual(data1.LegDownAdditionalVerticalOffset, data2.LegDownAdditionalVerticalOffset))
				{
					return false;
				}
				if (data1.AdditionalVerticalStyle != data2.AdditionalVerticalStyle)
				{
					return false;
				}
				if (!Tolerance.IsNearEqual(data1.OverlapDistance, data2.OverlapDistance))
				{
					return false;
				}
				if (!Tolerance.IsNearEqual(data1.LegDownBCAdjustment, data2.LegDownBCAdjustment))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The kicker offset and angle are compared only when AddKickerWeb is set. They use the
		/// explicit Tolerance.Distance and Tolerance.Angle values rather than the default
		/// tolerance.
		/// </summary>
		private bool DoesMatch(IRoofRafterHeelEndData data1, IRoofRafterHeelEndData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.NonEndVerticalHeelType != data2.NonEndVerticalHeelType)
			{
				return false;
			}
			if (data1.EndDetailType != data2.EndDetailType)
			{
				return false;
			}
			if (data1.AddKickerWeb != data2.AddKickerWeb)
			{
				return false;
			}
			if (data1.AddKickerWeb)
			{
				if (!Tolerance.IsNearEqual(data1.KickerWebOffset, data2.KickerWebOffset, Tolerance.Distance))
				{
					return false;
				}
				if (!Tolerance.IsNearEqual(data1.KickerWebAngle, data2.KickerWebAngle, Tolerance.Angle))
				{
					return false;
				}
			}
			return DoesMatch(data1 as IRoofEndDetailData, data2 as IRoofEndDetailData);
		}

		/// <summary>
		/// Compares the rafter end type and VerticalOffset, then the base roof end fields.
		/// </summary>
		private bool DoesMatch(IRoofRafterEndData data1, IRoofRafterEndData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.RafterEndDetailType != data2.RafterEndDetailType)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.VerticalOffset, data2.VerticalOffset))
			{
				return false;
			}
			return DoesMatch(data1 as IRoofEndDetailData, data2 as IRoofEndDetailData);
		}

		/// <summary>
		/// Compares the overhang end type and VerticalOffset, then the base roof end fields.
		/// </summary>
		private bool DoesMatch(IRoofOverhangEndData data1, IRoofOverhangEndData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.OverhangEndDetailType != data2.OverhangEndDetailType)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.VerticalOffset, data2.VerticalOffset))
			{
				return false;
			}
			return DoesMatch(data1 as IRoofEndDetailData, data2 as IRoofEndDetailData);
		}

		/// <summary>
		/// Checks heel-specific flags, the heel type and three distances within tolerance, then the
		/// base roof end fields. HeelMemberMat is compared with != rather than through
		/// AreMaterialsEquivalent.
		/// </summary>
		private bool DoesMatch(IRoofHeelEndData data1, IRoofHeelEndData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.EndDetailType != data2.EndDetailType)
			{
				return false;
			}
			if (data1.ExtendVertical != data2.ExtendVertical)
			{
				return false;
			}
			if (data1.HeelMemberMat != data2.HeelMemberMat)
			{
				return false;
			}
			if (data1.IncludeWeb != data2.IncludeWeb)
			{
				return false;
			}
			if (data1.NonEndVerticalHeelType != data2.NonEndVerticalHeelType)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.EndOffsetDistance, data2.EndOffsetDistance))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.ReductionDistance, data2.ReductionDistance))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.SliderLength, data2.SliderLength))
			{
				return false;
			}
			if (data1.UseFourSidedWedge != data2.UseFourSidedWedge)
			{
				return false;
			}
			return DoesMatch(data1 as IRoofEndDetailData, data2 as IRoofEndDetailData);
		}

		/// <summary>
		/// Compares the bottom chord end type, the trim flag and two offsets, then the base roof
		/// end fields.
		/// </summary>
		private bool DoesMatch(IRoofBottomChordEndData data1, IRoofBottomChordEndData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.BottomChordEndDetailType != data2.BottomChordEndDetailType)
			{
				return false;
			}
			if (data1.TrimBottomChordToEndVertical != data2.TrimBottomChordToEndVertical)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.BottomChordLedgerPocketOffset, data2.BottomChordLedgerPocketOffset))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.EndVerticalOffset, data2.EndVerticalOffset))
			{
				return false;
			}
			return DoesMatch(data1 as IRoofEndDetailData, data2 as IRoofEndDetailData);
		}

		/// <summary>
		/// Only WebbingOption is compared for bottom chord bearing support data.
		/// </summary>
		private bool DoesMatch(IRoofBottomChordBearingSupportData data1, IRoofBottomChordBearingSupportData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}

			return data1.WebbingOption == data2.WebbingOption;
		}

		/// <summary>
		/// The adjustment and offset distances are always compared. The slope fields count only for
		/// the Stepped style, and within it only the value its method uses is checked. Example: two
		/// Stepped details using Pitch, with Run 2 and Run 5, still match.
		/// </summary>
		private bool DoesMatch(IRoofVerticalStepData data1, IRoofVerticalStepData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.BottomChordAdjustmentDistance, data2.BottomChordAdjustmentDistance))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.VerticalOffsetDistance, data2.VerticalOffsetDistance))
			{
				return false;
			}
			if (data1.Style != data2.Style)
			{
				return false;
			}
			if (data1.Style == VerticalStepStyle.Stepped)
			{
				if (data1.SlopeMethod != data2.SlopeMethod)
				{
					return false;
				}
				if (data1.SlopeMethod == VerticalStepSlopeMethod.Pitch && !Tolerance.IsNearEqual(data1.Pitch, data2.Pitch))
				{
					return false;
				}
				if (data1.SlopeMethod == VerticalStepSlopeMethod.Run && !Tolerance.IsNearEqual(data1.Run, data2.Run))
				{
					return false;
				}
				if (data1.IncludeFiller != data2.IncludeFiller)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Offset source, trim flag and offset distance are always compared. The BC and TC
		/// adjustments count only for the Standard end type. The base roof end fields are compared
		/// last.
		/// </summary>
		private bool DoesMatch(IRoofVerticalEndData data1, IRoofVerticalEndData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.EndDetailType != data2.EndDetailType)
			{
				return false;
			}
			if (data1.OffsetMeasuredFrom != data2.OffsetMeasuredFrom)
			{
				return false;
			}
			if (data1.TrimBottomChordToEndVertical != data2.TrimBottomChordToEndVertical)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.EndOffsetDistance, data2.EndOffsetDistance))
			{
				return false;
			}
			if (data1.EndDetailType == RoofVerticalEndDetailTypes.Standard)
			{
				if (!Tolerance.IsNearEqual(data1.EndVerticalBCAdjustment, data2.EndVerticalBCAdjustment))
				{
					return false;
				}
				if (!Tolerance.IsNearEqual(data1.EndVerticalTCAdjustment, data2.EndVerticalTCAdjustment))
				{
					return false;
				}
			}
			return DoesMatch(data1 as IRoofEndDetailData, data2 as IRoofEndDetailData);
		}

		/// <summary>
		/// Only EndOffsetDistance is checked here, followed by the base roof end fields.
		/// </summary>
		private bool DoesMatch(IRoofFlushEndData data1, IRoofFlushEndData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.EndOffsetDistance, data2.EndOffsetDistance))
			{
				return false;
			}
			return DoesMatch(data1 as IRoofEndDetailData, data2 as IRoofEndDetailData);
		}

		/// <summary>
		/// Compares both end types and all three offsets within tolerance, then the base roof end
		/// fields.
		/// </summary>
		private bool DoesMatch(IRoofTopChordEndData data1, IRoofTopChordEndData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.BottomChordEndDetailType != data2.BottomChordEndDetailType)
			{
				return false;
			}
			if (data1.TopChordEndDetailType != data2.TopChordEndDetailType)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.BottomChordLedgerPocketOffset, data2.BottomChordLedgerPocketOffset))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.EndVerticalOffset, data2.EndVerticalOffset))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.TopChordLedgerPocketOffset, data2.TopChordLedgerPocketOffset))
			{
				return false;
			}
			return DoesMatch(data1 as IRoofEndDetailData, data2 as IRoofEndDetailData);
		}

		/// <summary>
		/// Every step field is compared, with none depending on another flag. That includes the
		/// side (IsLeftDetail) and IsNearTrussEnd, so mirrored steps do not match.
		/// </summary>
		private bool DoesMatch(IFloorTopChordStepDetailData data1, IFloorTopChordStepDetailData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.DetailType != data2.DetailType)
			{
				return false;
			}
			if (data1.Verticals != data2.Verticals)
			{
				return false;
			}
			if (data1.InnerVerticals != data2.InnerVerticals)
			{
				return false;
			}
			if (data1.OuterVerticals != data2.OuterVerticals)
			{
				return false;
			}
			if (data1.InnerCutShortTopChordByVerticals != data2.InnerCutShortTopChordByVerticals)
			{
				return false;
			}
			if (data1.OuterCutShortTopChordByVerticals != data2.OuterCutShortTopChordByVerticals)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.AdditionalChordLength, data2.AdditionalChordLength))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.InnerOverlapDistance, data2.InnerOverlapDistance))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.OuterOverlapDistance, data2.OuterOverlapDistance))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.InnerShortChordLength, data2.InnerShortChordLength))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.OuterShortChordLength, data2.OuterShortChordLength))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.RibbonDepth, data2.RibbonDepth))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.InnerRibbonWidth, data2.InnerRibbonWidth))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.OuterRibbonWidth, data2.OuterRibbonWidth))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.Pitch, data2.Pitch))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.StepDropDistance, data2.StepDropDistance))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.StepLength, data2.StepLength))
			{
				return false;
			}
			if (data1.IsLeftDetail != data2.IsLeftDetail)
			{
				return false;
			}
			if (data1.IsNearTrussEnd != data2.IsNearTrussEnd)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Compares flags, plies, block material, vertical counts on each side of the support and
		/// BearingGap. None of these checks depends on another.
		/// </summary>
		private bool DoesMatch(IFloorTopChordIntermediateData data1, IFloorTopChordIntermediateData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.AddAdditionalTopChord != data2.AddAdditionalTopChord)
			{
				return false;
			}
			if (data1.AdditionalTopChordPly != data2.AdditionalTopChordPly)
			{
				return false;
			}
			if (!StructureInformation.AreMaterialsEquivalent(data1.BlockMaterial, data2.BlockMaterial, true))
			{
				return false;
			}
			if (data1.ContinuousBottomChord != data2.ContinuousBottomChord)
			{
				return false;
			}
			if (data1.CutInField != data2.CutInField)
			{
				return false;
			}
			if (data1.IncludeBlock != data2.IncludeBlock)
			{
				return false;
			}
			if (data1.VerticalsLeftOfSupport != data2.VerticalsLeftOfSupport)
			{
				return false;
			}
			if (data1.VerticalsRightOfSupport != data2.VerticalsRightOfSupport)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.BearingGap, data2.BearingGap))
			{
				return false;
			}

			if (data1.SpecifyBlockMaterial != data2.SpecifyBlockMaterial)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Compares the same fields as the floor top chord intermediate overload, plus the left and
		/// right end vertical plies and BearingGapDistance. BearingGap and BearingGapDistance are
		/// both checked.
		/// </summary>
		private bool DoesMatch(IRoofPosiStrutTopChordBearingIntermediateData data1, IRoofPosiStrutTopChordBearingIntermediateData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.AddAdditionalTopChord != data2.AddAdditionalTopChord)
			{
				return false;
			}
			if (data1.AdditionalTopChordPly != data2.AdditionalTopChordPly)
			{
				return false;
			}
			if (!StructureInformation.AreMaterialsEquivalent(data1.BlockMaterial, data2.BlockMaterial, true))
			{
				return false;
			}
			if (data1.ContinuousBottomChord != data2.ContinuousBottomChord)
			{
				return false;
			}
			if (data1.CutInField != data2.CutInField)
			{
				return false;
			}
			if (data1.IncludeBlock != data2.IncludeBlock)
			{
				return false;
			}
			if (data1.VerticalsLeftOfSupport != data2.VerticalsLeftOfSupport)
			{
				return false;
			}
			if (data1.VerticalsRightOfSupport != data2.VerticalsRightOfSupport)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.BearingGap, data2.BearingGap))
			{
				return false;
			}

			if (data1.SpecifyBlockMaterial != data2.SpecifyBlockMaterial)
			{
				return false;
			}

			if (data1.LeftEndVerticalPlies != data2.LeftEndVerticalPlies)
			{
				return false;
			}
			if (data1.RightEndVerticalPlies != data2.RightEndVerticalPlies)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.BearingGapDistance, data2.BearingGapDistance))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Follows the same pattern as the top chord end overload above, including the conditional
		/// EndVerticals and AutoCalculateBlockCount checks, and also compares TopChordEndDetail. It
		/// handles FloorTopChordEnd.
		/// </summary>
		private bool DoesMatch(IFloorTopChordEndData data1, IFloorTopChordEndData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.AddAdditionalTopChord != data2.AddAdditionalTopChord)
			{
				return false;
			}
			if (data1.AddAdditionalTopChordEndVertical != data2.AddAdditionalTopChordEndVertical)
			{
				return false;
			}
			if (data1.AdditionalTopChordPly != data2.AdditionalTopChordPly)
			{
				return false;
			}
			if (data1.AutoCalculateAdditionalTopChordLength != data2.AutoCalculateAdditionalTopChordLength)
			{
				return false;
			}
			if (data1.AutoTrimAdditionalTC != data2.AutoTrimAdditionalTC)
			{
				return false;
			}
			if (!StructureInformation.AreMaterialsEquivalent(data1.BlockMaterial, data2.BlockMaterial, true))
			{
				return false;
			}
			if (data1.CutBottomChordByVerticals != data2.CutBottomChordByVerticals)
			{
				return false;
			}
			if (data1.DoubleWeb != data2.DoubleWeb)
			{
				return false;
			}
			if (data1.IncludeVertAtEndOfFirstWeb != data2.IncludeVertAtEndOfFirstWeb)
			{
				return false;
			}
			if (data1.FirstPanelHasWebbing != data2.FirstPanelHasWebbing)
			{
				return false;
			}
			if (data1.FirstPanelWithFortyFiveDegreeWeb != data2.FirstPanelWithFortyFiveDegreeWeb)
			{
				return false;
			}
			if (data1.HasEndVertical != data2.HasEndVertical)
			{
				return false;
			}
			if (data1.HasEndVertical && data1.EndVerticals != data2.EndVerticals)
			{
				return false;
			}
			if (data1.IncludeBlock != data2.IncludeBlock)
			{
				return false;
			}
			if (data1.TopChordEndDetail != data2.TopChordEndDetail)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.BottomChordHoldBack, data2.BottomChordHoldBack))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.BearingGap, data2.BearingGap))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.AdditionalTopChordLength, data2.AdditionalTopChordLength))
			{
				return false;
			}
			if (data1.NumberOfBlocks != data2.NumberOfBlocks)
			{
				return false;
			}
			if (data1.NumberOfBlocks != 0 && data1.AutoCalculateBlockCount != data2.AutoCalculateBlockCount)
			{
				return false;
			}
			if (data1.SpecifyBlockMaterial != data2.SpecifyBlockMaterial)
			{
				return false;
			}
			if (data1.CutLowerTCToVertical != data2.CutLowerTCToVertical)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Compares break zone, placement and count of verticals, and strongback material, the
		/// material through AreMaterialsEquivalent.
		/// </summary>
		private bool DoesMatch(IFloorStrongbackData data1, IFloorStrongbackData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.BreakZone != data2.BreakZone)
			{
				return false;
			}
			if (data1.PlacementOfVerticals != data2.PlacementOfVerticals)
			{
				return false;
			}
			if (!StructureInformation.AreMaterialsEquivalent(data1.StrongbackMaterial, data2.StrongbackMaterial, true))
			{
				return false;
			}
			if (data1.Verticals != data2.Verticals)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The three strongback vertical placements count only when AddStrongbackVertical is set.
		/// The vertical counts on each side of the chase are always compared.
		/// </summary>
		private bool DoesMatch(IFloorChaseData data1, IFloorChaseData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.AddStrongbackVertical != data2.AddStrongbackVertical)
			{
				return false;
			}
			if (data1.AddStrongbackVertical)
			{
				if (data1.StrongbackVerticalChasePlacement != data2.StrongbackVerticalChasePlacement)
				{
					return false;
				}
				if (data1.StrongbackVerticalHorizontalPlacement != data2.StrongbackVerticalHorizontalPlacement)
				{
					return false;
				}
				if (data1.StrongbackVerticalVerticalPlacement != data2.StrongbackVerticalVerticalPlacement)
				{
					return false;
				}
			}
			if (data1.VerticalsLeftOfChase != data2.VerticalsLeftOfChase)
			{
				return false;
			}
			if (data1.VerticalsRightOfChase != data2.VerticalsRightOfChase)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// KeyGap and KeyRibbonThickness count only when CreateKeyRibbon is set.
		/// TopKeyBearingCondition is always compared. The result then rests entirely on one set of
		/// end-detail props, chosen by topChordKey; the other set is never examined. Which
		/// DoesMatch overload handles the props depends on their declared property types.
		/// </summary>
		private bool DoesMatch(IFloorKeyData data1, IFloorKeyData data2, bool topChordKey)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.CreateKeyRibbon != data2.CreateKeyRibbon)
			{
				return false;
			}
			if (data1.CreateKeyRibbon)
			{
				if (!Tolerance.IsNearEqual(data1.KeyGap, data2.KeyGap))
				{
					return false;
				}
				if (!Tolerance.IsNearEqual(data1.KeyRibbonThickness, data2.KeyRibbonThickness))
				{
					return false;
				}
			}
			if (data1.TopKeyBearingCondition != data2.TopKeyBearingCondition)
			{
				return false;
			}
			if (topChordKey)
			{
				return DoesMatch(data1.TopChordEndDetailProps, data2.TopChordEndDetailProps);
			}
			else
			{
				return DoesMatch(data1.BottomChordEndDetailProps, data2.BottomChordEndDetailProps);
			}
		}

		/// <summary>
		/// The strongback placements count only with AddStrongbackVertical, and FieldCutGap only
		/// with CutInField. Verticals and webbing style are always compared.
		/// </summary>
		private bool DoesMatch(IDetailTrussBottomChordIntermediateData data1, IDetailTrussBottomChordIntermediateData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.AddStrongbackVertical != data2.AddStrongbackVertical)
			{
				return false;
			}
			if (data1.AddStrongbackVertical)
			{
				if (data1.StrongbackVerticalHorizontalPlacement != data2.StrongbackVerticalHorizontalPlacement)
				{
					return false;
				}
				if (data1.StrongbackVerticalVerticalPlacement != data2.StrongbackVerticalVerticalPlacement)
				{
					return false;
				}
			}
			if (data1.CutInField != data2.CutInField)
			{
				return false;
			}
			if (data1.CutInField && !(Tolerance.IsNearEqual(data1.FieldCutGap, data2.FieldCutGap)))
			{
				return false;
			}
			if (data1.Verticals != data2.Verticals)
			{
				return false;
			}
			if (data1.VerticalDetailWebbingStyle != data2.VerticalDetailWebbingStyle)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Load support data must name the same LoadSourceId. The rest of the comparison goes
		/// through the bottom chord intermediate overload via casts.
		/// </summary>
		private bool DoesMatch(IFloorLoadSupportData data1, IFloorLoadSupportData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.LoadSourceId != data2.LoadSourceId)
			{
				return false;
			}
			return DoesMatch(data1 as IDetailTrussBottomChordIntermediateData, data2 as IDetailTrussBottomChordIntermediateData);
		}

		/// <summary>
		/// EndDetail is compared first because it controls which fields apply. CutEnd returns early
		/// with the rafter cut-end comparison alone, so none of the later ribbon, vertical or
		/// hanger fields are checked for it. The FireCut block applies only to fire cuts, and
		/// TrimmableType only to RipFCEnd. The ribbon, end vertical and holdback fields below apply
		/// to every other end type.
		/// </summary>
		private bool DoesMatch(IFloorEndData data1, IFloorEndData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.EndDetail != data2.EndDetail)
			{
				return false;
			}
			if (data1.EndDetail == FloorEndDetailType.CutEnd)
			{
				// The as-cast yields null when the end data does not implement IRafterCutEndData,
				// and the overload then returns false.
				return DoesMatch(data1 as IRafterCutEndData, data2 as IRafterCutEndData);
			}
			if (data1.AddAdditionalBottomChord != data2.AddAdditionalBottomChord)
			{
				return false;
			}
			if (data1.EndDetail == FloorEndDetailType.FireCut)
			{
				// AdditionalBottomChordLength counts only when an additional bottom chord is
				// present; both sides already agree on that flag.
				if (data1.AddAdditionalBottomChord && !Tolerance.IsNearEqual(data1.AdditionalBottomChordLength, data2.AdditionalBottomChordLength))
				{
					return false;
				}
				if (data1.AddVerticalToFirecut != data2.AddVerticalToFirecut)
				{
					return false;
				}
				// FireCutOffset is compared with != rather than with Tolerance.IsNearEqual, unlike
				// the distances around it.
				if (data1.FireCutOffset != data2.FireCutOffset)
				{
					return false;
				}
				if (data1.SquareCutTopChordOfFirecut != data2.SquareCutTopChordOfFirecut)
				{
					return false;
				}
				if (!Tolerance.IsNearEqual(data1.TopChordExtension, data2.TopChordExtension))
				{
					return false;
				}
			}
			if (data1.HasBottomRibbon != data2.HasBottomRibbon)
			{
				return false;
			}
			if (data1.HasBottomRibbon && !Tolerance.IsNearEqual(data1.BottomRibbonDepth, data2.BottomRibbonDepth))
			{
				return false;
			}
			if (data1.CutBottomChordByVerticals != data2.CutBottomChordByVerticals)
			{
				return false;
			}
			if (data1.CutTopChordByVerticals != data2.CutTopChordByVerticals)
			{
				return false;
			}
			if (data1.EndVerticals != data2.EndVerticals)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.EndVerticalSetback, data2.EndVerticalSetback))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.EndVerticalsGap, data2.EndVerticalsGap))
			{
				return false;
			}
			if (data1.HasEndVerticalOffsets != data2.HasEndVerticalOffsets)
			{
				return false;
			}
			if (data1.HasRibbon != data2.HasRibbon)
			{
				return false;
			}
			if (data1.HasTopRibbon != data2.HasTopRibbon)
			{
				return false;
			}
			if (data1.HasTopRibbon)
			{
				if (data1.NumberRibbonNotches != data2.NumberRibbonNotches)
				{
					return false;
				}
				// Same depth-list rule as the bottom chord end overload. Either the != test finds
				// no difference, or both lists are non-null, of equal length and pairwise within
				// tolerance.
				if (data1.TopRibbonDepths != data2.TopRibbonDepths)
				{
					if (data1.TopRibbonDepths == null || data2.TopRibbonDepths == null || data1.TopRibbonDepths.Count != data2.TopRibbonDepths.Count)
					{
						return false;
					}
					for (int i = 0; i < data1.TopRibbonDepths.Count; i++)
					{
						if (!Tolerance.IsNearEqual(data1.TopRibbonDepths[i], data2.TopRibbonDepths[i]))
						{
							return false;
						}
					}
				}
			}
			if (data1.ShortEndVerticalCounts != data2.ShortEndVerticalCounts)
			{
				if (data1.ShortEndVerticalCounts == null || data2.ShortEndVerticalCounts == null || !data1.ShortEndVerticalCounts.SequenceEqual(data2.ShortEndVerticalCounts))
				{
					return false;
				}
			}
			if (!StructureInformation.AreMaterialsEquivalent(data1.ShortEndVerticalsMaterial, data2.ShortEndVerticalsMaterial, true))
			{
				return false;
			}
			if (data1.EndDetail == FloorEndDetailType.RipFCEnd && data1.TrimmableType != data2.TrimmableType)
			{
				return false;
			}
			if (data1.FireWallHanger != data2.FireWallHanger)
			{
				return false;
			}

			// The install gap and span reduction flag are compared only when a fire wall hanger is
			// present.
			if (data1.FireWallHanger)
			{
				if (!Tolerance.IsNearEqual(data1.FireWallHangerInstallGap, data2.FireWallHangerInstallGap))
				{
					return false;
				}
				if (data1.InstallGapRequiresSpanReduction != data2.InstallGapRequiresSpanReduction)
				{
					return false;
				}
			}
			
			if (!Tolerance.IsNearEqual(data1.BottomChordHoldback, data2.BottomChordHoldback))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.ShortBottomChordLength, data2.ShortBottomChordLength))
			{
				return false;
			}
			if (data1.ShortBottomChords != data2.ShortBottomChords)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Rafter cut-end comparison, reached only from the CutEnd branch of the floor end
		/// overload. Slope, extension, holdback and lengths are compared within tolerance, and the
		/// flags and counts exactly.
		/// </summary>
		private bool DoesMatch(IRafterCutEndData data1, IRafterCutEndData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.RafterHeelHeight, data2.RafterHeelHeight))
			{
				return false;
			}
			if (data1.UseSlopeMethod != data2.UseSlopeMethod)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.RafterSlope, data2.RafterSlope))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.RafterTCExtension, data2.RafterTCExtension))
			{
				return false;
			}
			if (data1.WebsToBearing != data2.WebsToBearing)
			{
				return false;
			}
			if (data1.RafterShortEndBlocks != data2.RafterShortEndBlocks)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.RafterDoubleBCLength, data2.RafterDoubleBCLength))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.RafterHoldback, data2.RafterHoldback))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.DistanceToFirstVertical, data2.DistanceToFirstVertical))
			{
				return false;
			}
			if (data1.PlateExtendPastRafter != data2.PlateExtendPastRafter)
			{
				return false;
			}
			if (data1.InteriorVerticals != data2.InteriorVerticals)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Requires equal DetailName. It then lets CustomDetailInfo decide equivalence, passing on
		/// whether variable values are to be ignored. Because Equals is called on data1.DetailName,
		/// a null name on the first side would throw rather than return false.
		/// </summary>
		private bool DoesMatch(ICustomTrussDetailData data1, ICustomTrussDetailData data2, bool ignoringVariableValues)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (!data1.DetailName.Equals(data2.DetailName))
			{
				return false;
			}
			return data1.CustomDetailInfo.IsEquivalentIgnoringVariableValues(data2.CustomDetailInfo, ignoringVariableValues);
		}

		/// <summary>
		/// Every key field is compared, with none depending on another. KeyGap and
		/// KeyRibbonThickness are compared even when CreateKeyRibbon is false, unlike the floor key
		/// overload.
		/// </summary>
		private bool DoesMatch(IRoofKeyData data1, IRoofKeyData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.Blocks_BottomKey != data2.Blocks_BottomKey)
			{
				return false;
			}
			if (data1.CreateKeyRibbon != data2.CreateKeyRibbon)
			{
				return false;
			}
			if (data1.CutBottomChordBy_BottomKey != data2.CutBottomChordBy_BottomKey)
			{
				return false;
			}
			if (data1.CutBottomChordBy_TopKey != data2.CutBottomChordBy_TopKey)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.KeyGap, data2.KeyGap))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.KeyHeight, data2.KeyHeight))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.KeyHeightOffset, data2.KeyHeightOffset))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.KeyRibbonThickness, data2.KeyRibbonThickness))
			{
				return false;
			}
			if (data1.Verticals_BottomKey != data2.Verticals_BottomKey)
			{
				return false;
			}
			if (data1.Verticals_TopKey != data2.Verticals_TopKey)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Compares beam pocket distances within tolerance, and VerticalStyle and BeamPocketType
		/// exactly.
		/// </summary>
		private bool DoesMatch(IRoofBeamPocketData data1, IRoofBeamPocketData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.BearingGapDistance, data2.BearingGapDistance))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.WidthWithoutBearing, data2.WidthWithoutBearing))
			{
				return false;
			}
			if (data1.VerticalStyle != data2.VerticalStyle)
			{
				return false;
			}
			if (data1.BeamPocketType != data2.BeamPocketType)
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.OverlapDistance, data2.OverlapDistance))
			{
				return false;
			}
			if (!Tolerance.IsNearEqual(data1.BeamPocketMaximumWidth, data2.BeamPocketMaximumWidth))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// An interior peak matches on IsBottomChord and PeakStyle alone.
		/// </summary>
		private bool DoesMatch(IRoofInteriorPeakData data1, IRoofInteriorPeakData data2)
		{
			if (data1 == null || data2 == null)
			{
				return false;
			}
			if (data1.IsBottomChord != data2.IsBottomChord)
			{
				return false;
			}
			if (data1.PeakStyle != data2.PeakStyle)
			{
				return false;
			}
			return true;
		}
		#endregion //DoesMatch

		/// <summary>
		/// Returns at once on null or self, so a detail copied onto itself keeps its current
		/// provider. Otherwise it takes the four plain values from the source. It builds a fresh
		/// provider around the source object with the default end choice, whatever end choice the
		/// source was given.
		/// </summary>
		public void Copy(StructureDetail from)
		{
			if (from == null || Object.ReferenceEquals(this, from))
				return;

			_detailType = from.DetailType;
			_location = from.Location;
			_detailWidth = from.DetailWidth;
			_detailDataProvider = new ExchangeDetailDataProvider(from, default(AnalyticalDesignMethodEndChoice));
			_detailID = from.DetailID;
		}
		#endregion //Methods

		#region ISerializable Interface
		/// <summary>
		/// Counterpart of the deserialization constructor. SerializationHelper writes the fields
		/// that SetFields later reads back.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}
		#endregion ISerializable Interface

		#region Properties storage
		/// <summary>
		/// The location and width tolerance used by AreSame, AreSameIgnoringVariableValues and
		/// CanConsolidateMDSM. A difference of exactly 0.001 still passes both the location and the
		/// width checks. The typed data comparisons use Tolerance.IsNearEqual instead.
		/// </summary>
		private const float tolerance = 0.001f;

		/// <summary>
		/// Stored as the concrete ExchangeDetailDataProvider and exposed through DetailDataProvider
		/// as ITrussDetailDataProvider. It is null until a constructor, Copy or deserialization
		/// assigns it.
		/// </summary>
		private ExchangeDetailDataProvider _detailDataProvider = null;

		private TrussDetailType _detailType;
		private Point2D _location;
		private float _detailWidth = 0f;
		private Guid _detailID;
		#endregion
	}
}
