/*
 * Static helpers that move values between mech zone data objects and rate how large a mech zone
 * edit is. CopyMechZoneSchemeToEntityData fills a MechZoneProperties from scheme data.
 * ComparePropertiesForSeverity sorts an edit into MajorParameters or MinorParameters. The other
 * Copy methods transfer chosen sets of fields from one MechZoneProperties to another. The methods
 * share no state: each call reads one object and writes to, or compares with, the other.
 */
using System.Linq;
using LormeNix.Materials.ModelAccess;
using LormeNix.ModeledTruss;

namespace Daldaren.Shared.DisplayProperties
{
	public static class MechZonePropertyUtilities
	{
		/// <summary>
		/// Copies fifteen size, load, AC and stacked bottom chord fields. Location, Angle,
		/// positions, CollarTieOption, BottomHeight, lower threshold values, decking and stacked
		/// material on the target keep their values.
		/// </summary>
		public static void CopyMechZoneSchemeToEntityData(IMechZoneBasics schemeData,
																											MechZoneProperties target)
		{
			target.AC_AppliedLocation = schemeData.AC_AppliedLocation;
			target.ACLoadingType = schemeData.ACLoadingType;
			target.AC_CenterlineLocation = schemeData.AC_CenterlineLocation;
			target.AC_UserLoad = schemeData.AC_UserLoad;
			target.AC_UserWidth = schemeData.AC_UserWidth;
			target.CollarTieButtCutt = schemeData.CollarTieButtCutt;
			target.FloorDeadLoad = schemeData.FloorDeadLoad;
			target.FloorLiveLoad = schemeData.FloorLiveLoad;
			target.Height = schemeData.Height;
			target.Length = schemeData.Length;
			target.MaintainWebs = schemeData.MaintainWebs;
			target.StackedBCLength = schemeData.StackedBCLength;
			target.StackedBCType = schemeData.StackedBCType;
			target.UnInhabitable = schemeData.UnInhabitable;
			target.Width = schemeData.Width;
		}

		/// <summary>
		/// Compares every listed field in turn; &amp;= on bool evaluates each comparison even after
		/// one has failed. Distances must match within Tolerance.HundredthInch, while Angle uses
		/// the IsNearEqual overload without a tolerance argument. Loads, AC settings, UnInhabitable
		/// and decking are not compared. An edit touching only FloorLiveLoad therefore gives
		/// MinorParameters, while a Width change larger than a hundredth inch gives
		/// MajorParameters.
		/// </summary>
		public static MechZoneEditType ComparePropertiesForSeverity(MechZoneProperties A,
																																MechZoneProperties B)
		{
			bool isEqual = true;
			isEqual &= LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(A.BottomHeight, B.BottomHeight, 
																																LormeNix.Geometry.Utilities.Tolerance.HundredthInch);
			isEqual &= LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(A.CollarTieButtCutt, B.CollarTieButtCutt,
																																LormeNix.Geometry.Utilities.Tolerance.HundredthInch);
			isEqual &= A.CollarTieOption == B.CollarTieOption;
			isEqual &= LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(A.Height, B.Height,
																																LormeNix.Geometry.Utilities.Tolerance.HundredthInch);
			isEqual &= LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(A.Length, B.Length, 
																																LormeNix.Geometry.Utilities.Tolerance.HundredthInch);
      isEqual &= LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(A.Location, B.Location,
																																LormeNix.Geometry.Utilities.Tolerance.HundredthInch);
      isEqual &= A.MaintainWebs == B.MaintainWebs;
			isEqual &= LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(A.StackedBCLength, B.StackedBCLength,
																																LormeNix.Geometry.Utilities.Tolerance.HundredthInch);
			isEqual &= A.StackedBCType == B.StackedBCType;
			isEqual &= LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(A.Width, B.Width,
																																LormeNix.Geometry.Utilities.Tolerance.HundredthInch);
			isEqual &= A.ZoneLateralPosition == B.ZoneLateralPosition;
			isEqual &= A.ZoneMedialPosition == B.ZoneMedialPosition;
			isEqual &= LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(A.Angle, B.Angle);
			isEqual &= LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(A.LowerThresholdHeight, B.LowerThresholdHeight,
				LormeNix.Geometry.Utilities.Tolerance.HundredthInch);
			isEqual &= LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(A.LowerThresholdOffset, B.LowerThresholdOffset,
				LormeNix.Geometry.Utilities.Tolerance.HundredthInch);

			// stacked BC material
			if (isEqual && A.StackedBCType != MechZoneStackedBCType.No_StackedBC)
			{
				// This check is skipped for No_StackedBC and when an earlier comparison has
				// already failed. With ?., a missing material on both sides compares null with
				// null and counts as equal, while a material on only one side makes the zones
				// differ.
				isEqual &= A.StackedBCMaterial?.SelectedInstanceMaterial.InventoryMaterial.ID == 
									 B.StackedBCMaterial?.SelectedInstanceMaterial.InventoryMaterial.ID;
			}

			if (!isEqual)
			{
				return MechZoneEditType.MajorParameters;
			}

			return MechZoneEditType.MinorParameters;
		}

		// This method is used to copy any specific properties that don't affect 
		// the nonosevere changes in the validation process.
		public static void CopyNonSevereProperties(MechZoneProperties mzFrom, MechZoneProperties mzTo)
		{
			// Copies fifteen fields. Apart from MaintainWebs, none of them is among the fields
			// ComparePropertiesForSeverity checks.
			mzTo.ACLoadingType = mzFrom.ACLoadingType;
			mzTo.AC_AppliedLocation = mzFrom.AC_AppliedLocation;
			mzTo.AC_CenterlineLocation = mzFrom.AC_CenterlineLocation;
			mzTo.AC_UserLoad = mzFrom.AC_UserLoad;
			mzTo.AC_UserWidth = mzFrom.AC_UserWidth;
			mzTo.DeckingMaterial = mzFrom.DeckingMaterial;
			mzTo.FloorDeadLoad = mzFrom.FloorDeadLoad;
			mzTo.FloorLiveLoad = mzFrom.FloorLiveLoad;
			mzTo.UnInhabitable = mzFrom.UnInhabitable;
			mzTo.MaintainWebs = mzFrom.MaintainWebs;
			mzTo.UnitMass = mzFrom.UnitMass;
			mzTo.UnitCapacity = mzFrom.UnitCapacity;
			mzTo.RunnerQuantity = mzFrom.RunnerQuantity;
			mzTo.SupportMethod = mzFrom.SupportMethod;
			mzTo.SupportingChord = mzFrom.SupportingChord;
		}

		/// <summary>
		/// This method is used to copy any specific properties that are always seen 
		/// as having an effect that may or may not cascade down to the trusses that 
		/// intersect it.
		/// </summary>
		/// <param name="mzFrom">mechzone from</param>
		/// <param name="mzTo">mechzone to</param>
		public static void CopyTrussImpactedProperties(MechZoneProperties mzFrom,
																									 MechZoneProperties mzTo)
		{
			// Copies twenty fields: the loads, AC settings and decking plus the size, collar tie,
			// lower threshold and stacked bottom chord settings. Location, Angle, BottomHeight,
			// the lateral and medial positions, UnitMass, UnitCapacity, RunnerQuantity,
			// SupportMethod and SupportingChord are not copied.
			mzTo.ACLoadingType = mzFrom.ACLoadingType;
			mzTo.AC_AppliedLocation = mzFrom.AC_AppliedLocation;
			mzTo.AC_CenterlineLocation = mzFrom.AC_CenterlineLocation;
			mzTo.AC_UserLoad = mzFrom.AC_UserLoad;
			mzTo.AC_UserWidth = mzFrom.AC_UserWidth;
			mzTo.CollarTieButtCutt = mzFrom.CollarTieButtCutt;
			mzTo.CollarTieOption = mzFrom.CollarTieOption;
			mzTo.DeckingMaterial = mzFrom.DeckingMaterial;
			mzTo.FloorDeadLoad = mzFrom.FloorDeadLoad;
			mzTo.FloorLiveLoad = mzFrom.FloorLiveLoad;
			mzTo.Height = mzFrom.Height;
			mzTo.Length = mzFrom.Length;
			mzTo.LowerThresholdHeight = mzFrom.LowerThresholdHeight;
			mzTo.LowerThresholdOffset = mzFrom.LowerThresholdOffset;
			mzTo.MaintainWebs = mzFrom.MaintainWebs;
			mzTo.StackedBCLength = mzFrom.StackedBCLength;
			mzTo.StackedBCMaterial = mzFrom.StackedBCMaterial;
			mzTo.StackedBCType = mzFrom.StackedBCType; 
			mzTo.UnInhabitable = mzFrom.UnInhabitable;
			mzTo.Width = mzFrom.Width;
		}

		/// <summary>
		/// This method will gather both the NonSevere and Mild Changes together,
		/// as the new validation method is treating Mild as NonSevere.
		/// </summary>
		public static void CopyNonSevereAndMildProperties(MechZoneProperties mzFrom,
				MechZoneProperties mzTo)
		{
			// Currently Mild==NonSevere, so use that method.
			CopyNonSevereProperties(mzFrom, mzTo);
		}
	}
}
