/*
 * Small helpers for roof solids: building per-member material defaults from the current material
 * selection, and mirroring a trim detail's side or end.
 */
namespace Daldaren.Utilities.RoofSolid
{
	using System.Collections.Generic;
	using LormeNix.EntityTypes;
	using Daldaren.Engineering;
	using Daldaren.Entity;
	using Daldaren.Materials;
	using Daldaren.ServiceInterfaces;
	using Daldaren.Shared.DisplayProperties;

	internal static class RoofSolidHelpers
	{
		/// <summary>
		/// Each member type gets its own defaults entry. All entries share the selected consider
		/// list ID, the selected inventory material's ID and alternate tag, and the analysis info.
		/// An empty list yields an empty collection.
		/// </summary>
		public static IDesignMaterialDefaultsCollection SetupMaterials(RoofSolidProperties properties, List<EntityTypeMember> memberTypeList)
		{
			DesignMaterialDefaultsCollection federate = new DesignMaterialDefaultsCollection();

			MaterialSelection materialSelection = properties.Material.MaterialSelection;
			System.Guid currentMaterialID = materialSelection.SelectedInventoryConsiderList.ID;
			string alternateTagID = materialSelection.SelectedInventoryMaterial.AlternateID;
			System.Guid currentAlternateID = materialSelection.SelectedInventoryMaterial.ID;

			foreach (EntityTypeMember member in memberTypeList)
			{
				federate.Add(new DesignMaterialDefaults(member, currentMaterialID, currentAlternateID, alternateTagID, properties.AnalysisInfo));
			}

			return federate;
		}

		/// <summary>
		/// Swaps Left with Right and Start with End in a new segment on the same entity; any other
		/// detail returns the input instance unchanged.
		/// </summary>
		public static EntitySegment SwitchRightLeft(EntitySegment trimDetail)
		{
			if ((CommonLineID)trimDetail.SelectedEntityDetail == CommonLineID.Left)
			{
				return new EntitySegment(trimDetail.SelectedEntity, CommonLineID.Right);
			}
			else if ((CommonLineID)trimDetail.SelectedEntityDetail == CommonLineID.Right)
			{
				return new EntitySegment(trimDetail.SelectedEntity, CommonLineID.Left);
			}
			else if ((CommonLineID)trimDetail.SelectedEntityDetail == CommonLineID.Start)
			{
				return new EntitySegment(trimDetail.SelectedEntity, CommonLineID.End);
			}
			else if ((CommonLineID)trimDetail.SelectedEntityDetail == CommonLineID.End)
			{
				return new EntitySegment(trimDetail.SelectedEntity, CommonLineID.Start);
			}

			return trimDetail;
		}
	}
}
