/*
 * Describes a wall's plate set for editing: whether capping, outer and attached outer plates
 * exist, and whether each end is user or connection defined. It also covers plate and outer plate
 * depths and widths, grade and size, per-row access by PlateType, and split and splice edits.
 * Holdbacks are eight settable HoldBack properties, start, end, left and right, for both the
 * plates and the outer plates.
 */
using Daldaren.Shared.DisplayProperties;
using static Daldaren.Entity.Plates;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
	public interface IEditablePlates :
        IEntity, IWallComponent
	{
		bool HasCappingPlate();
		bool HasOuterPlate();
		bool HasAttachedOuterPlate();

		bool IsTopPlate();
		bool IsStartUserDefined();
		bool IsEndUserDefined();
		bool IsStartConnectionDefined();
		bool IsEndConnectionDefined();
		/// <summary>
		/// Returns the holdback as a float and also hands back an x location in wall terms and a
		/// material selection through out parameters.
		/// </summary>
		float GetAllowedTiePlateHoldback(bool bStart, out float xLocationInWallPoint, out NonDesignMaterialSelection material);
		float PlateMaterialDepth { get; }
		float OuterPlateMaterialDepth{ get; }
		float PlateMaterialWidth {get;}
		float OuterPlateMaterialWidth{get;}
		float TotalPlateWidth{ get; }
		string PlateGrade{ get; }
		string PlateSize{ get; }
		/// <summary>
		/// Takes two split positions, each given as an x value paired with an angle.
		/// </summary>
		bool SplitAllPlates(float x1, float angle1, float x2, float angle2);
		void RemovePlatesBelow(float y);
		PlateRow GetPlateRow(PlateType type);
		bool AddPlateSplit(PlateType plateIndex, PlateSplit split);
		bool DeletePlateSplice(PlateType plateIndex, float location);
		void ResetForContactSurfaceChange();
		HoldBack OuterPlateStartHoldback{get;set;}
		HoldBack OuterPlateEndHoldback{ get;set;}
		HoldBack OuterPlateLeftHoldBack{get;set;}
		HoldBack OuterPlateRightHoldBack{get;set;}

		HoldBack PlateStartHoldback{get;set;}
		HoldBack PlateEndHoldback{ get;set;}
		HoldBack PlateLeftHoldBack{get;set;}
		HoldBack PlateRightHoldBack{get;set;}

		PlateSplitCollection AllPlateSplits{get;}
		
		void GetPlateLines(PlateType plateType, out LineEq line1, out LineEq line2);
	}
}
