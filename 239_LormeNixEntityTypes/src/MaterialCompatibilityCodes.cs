using System;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// Specified the compatibility between two or more <see cref="BusinessEntities.EntityTypes.IMaterial"/> or <see cref="BusinessEntities.EntityTypes.IMaterialCharacteristics"/> object.
	/// </summary>
	[Flags]
	public enum MaterialCompatibilityCodes
	{
		/// <summary>
		/// No codes are supported
		/// </summary>
		[NameTag("MCC_None")]
		None					= 0x0000,

		/// <summary>
		/// Sets a required compatibility between the widths of two or more <see cref="BusinessEntities.EntityTypes.IMaterial"/> or <see cref="BusinessEntities.EntityTypes.IMaterialCharacteristics"/> objects.
		/// </summary>
		[NameTag("MCC_Width")]
		Width					= 0x0001,

		/// <summary>
		/// Sets a required compatibility between the conditions of two or more <see cref="BusinessEntities.EntityTypes.IMaterial"/> or <see cref="BusinessEntities.EntityTypes.IMaterialCharacteristics"/> objects.
		/// </summary>
		[NameTag("MCC_Condition")]
		Condition				= 0x0002,

		/// <summary>
		/// Sets a required compatibility between the treatments of two or more <see cref="BusinessEntities.EntityTypes.IMaterial"/> or <see cref="BusinessEntities.EntityTypes.IMaterialCharacteristics"/> objects.
		/// </summary>
		[NameTag("MCC_Treatment")]
		Treatment				= 0x0004,

		/// <summary>
		/// Sets a required compatibility between the species of two or more <see cref="BusinessEntities.EntityTypes.IMaterial"/> or <see cref="BusinessEntities.EntityTypes.IMaterialCharacteristics"/> objects.
		/// </summary>
		[NameTag("MCC_Species")]
		Species					= 0x0008,

		/// <summary>
		/// Sets a required compatibility between the grades of two or more <see cref="BusinessEntities.EntityTypes.IMaterial"/> or <see cref="BusinessEntities.EntityTypes.IMaterialCharacteristics"/> objects.
		/// </summary>
		[NameTag("MCC_Grade")]
		Grade					= 0x0010,

		/// <summary>
		/// Sets a required compatibility between the types of two or more <see cref="BusinessEntities.EntityTypes.IMaterial"/> objects.
		/// </summary>
		[NameTag("MCC_SameMaterialType")]
		SameMaterialType		= 0x0020,

		/// <summary>
		/// Sets a required compatibility between the parents of two or more <see cref="BusinessEntities.EntityTypes.IMaterial"/> objects.
		/// </summary>
		[NameTag("MCC_SameParentMaterial")]
		SameParentMaterial		= 0x0040,

		// The codes the truss material defaults (part 067) compare members by.
		Category = 0x0080,
		BaseCategory = 0x0100,
		GroupOverride = 0x0200,
		GradeOverride = 0x0400,
		TreatmentOverride = 0x0800,
		ConditionOverride = 0x1000,
		OrientationOverride = 0x2000
	}
}
