/*
 * Default material design settings for a member type: the consider list and selected material
 * guids, fixed depth and thickness values with their fixity types, whether grade and species are
 * fixed, and whether the member is flat.
 */
using System;
using LormeNix.EntityTypes;

namespace LormeNix.ModeledTruss
{
	public interface IDesignMaterialDefaults
	{
		Guid ConsiderListGuid { get; }

		string MaterialID { get; }

		EntityTypeMember DefaultEntityTypeMember { get; }

		TRS_MEMBER_TYPE MemberType { get; }

		float FixDepthValue { get; }

		bool FixGrade { get; }

		MaterialDesignFixity FixityDepthType { get; }

		MaterialDesignFixity FixityThicknessType { get; }

		bool FixSpecies { get; }

		float FixThicknessValue { get; }

		bool Flat { get; }

		Guid SelectedMaterialGuid { get; }
	}
}
