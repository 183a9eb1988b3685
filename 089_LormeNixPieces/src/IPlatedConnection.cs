/*
 * Describes a plated truss joint for reading. It gives the joint's centre, member count and
 * numbering, its plate with its centre, angles and orientation, and an outline polygon. It also
 * gives a long run of yes/no traits such as splice, heel, bearing, stack, merge and damage. Every
 * member is get-only, so nothing can be changed through this interface. It builds on IPiece and
 * ICloneable.
 */
using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Geometry;

namespace LormeNix.Pieces
{
	public interface IPlatedConnection : IPiece, ICloneable
	{
		string Description { get; }

		Point2D JointCenter { get; }

		int NumOfMembers { get; }

		int AnalogJointID { get; }

		int JointNum { get; }

		IPlate Plate { get; }

		Point2D PlateCenter { get; }

		float PlateAngle { get; }

		float ActualPlateAngle { get; }

		/// <summary>
		/// PlateOrientation includes None, which is -1, so a caller that indexes by this value must
		/// handle it.
		/// </summary>
		PlateOrientation PlateOrientation { get; }

		bool IsBlockSpliced { get; }

		bool IsPureSplice { get; }

		bool IsSpliced { get; }

		bool IsOnFlatFace { get; }

		bool IsAtBreak { get; }

		bool IsHeel { get; }

		bool IsAtBearing { get; }

		bool IsTopChordBearing { get; }

		bool IsReinforcingMemberPlate { get; }

		bool IsWedgePlate { get; }

		bool IsBlockPlate { get; }

		bool IsStackPlate { get; }

		bool IsNonStructuralPlate { get; }

		bool IsFieldJoint { get; }

		bool IsTiePlate { get; }

		bool IsManuallyAdjusted { get; }

		bool IsManuallyAdded { get; }

		bool IsBlessedPlate { get; }

		int NumberOfPlates { get; }

		bool IsFictitious { get; }

		Polygon2D Polygon { get; }

		/// <summary>
		/// The result is itself an IPlatedConnection with its own SecondaryConnection, so code that
		/// follows this link repeatedly must decide where to stop.
		/// </summary>
		IPlatedConnection SecondaryConnection { get; }

		Point2D RefPt { get; }

		Point2D LocPt { get; }

		bool IsSplitPlate { get; }

		bool IsRemoved { get; }

		bool IsMerged { get; }

		bool IsStacked { get; }

		bool IsLeftBearing { get; }

		bool IsRightBearing { get; }

		bool IsPosiPresent { get; }

		bool IsMetalWeb { get; }

		bool IsShearPlateJoint { get; }

		bool IsOverlayPlateJoint { get; }

		bool IsHingeShearPlate { get; }

		bool IsFailedHingePlate { get; }

		bool IsHighTensionDueToTension { get; }

		bool IsHighTensionDueToMoment { get; }

		bool IsHighTensionDueToSplice { get; }

		bool IsIgnoredPlateToRetain { get; }

		bool IsBearingPlateJoint { get; }

		bool IsMdsmAdjustedPlateJoint { get; }

		bool IsSafetyBlockAtJoint { get; }

		bool IsPrescriptivePlateJoint { get; }

		bool IsBottomChordStackJoint { get; }

		bool IsRightSideAngledPlateJoint { get; }

		bool IsAntiSplitPlate { get; }

		bool IsMatrixWebJoint { get; }

		bool IsDoubleCutTurboWebJoint { get; }

		bool IsUserEditedJoint { get; }

		bool IsHangerAntiSplitPlate { get; }

		bool IsWebPassThruJoint { get; }

		bool IsMergedMasterPlate { get; }

		bool IsComplexMergeSplitJoint { get; }

		bool IsMergedBeforeSplitJoint { get; }

		bool IsSplitMasterPlateJoint { get; }

		bool IsAuxiliaryPlateJoint { get; }

		bool IsNobitePlateJoint { get; }

		bool IsHighTensionPlateJoint { get; }

		bool IsPlateExceedingBorder { get; }

		/// <summary>
		/// An IEnumerable gives no count or index, so a caller needing either must enumerate the
		/// damages.
		/// </summary>
		IEnumerable<IPlateDamage> Damages { get; }

		bool IsDamagedPlate { get; }

		bool IsPlateRetainedDuringTrussEdit { get; }
	}
}
