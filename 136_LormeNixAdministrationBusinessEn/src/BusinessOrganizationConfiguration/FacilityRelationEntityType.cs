namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// Values follow declaration order; append new members to keep existing numbers.
	/// </summary>
	public enum FacilityRelationEntityType
	{
		Project,
		OrderTransaction,
		Structure,
		ProjectGroup,
		StructureGroup,
		// A facility related to a personnel role (the designers' facilities the simple projects shell, part 156, looks up); appended.
		Role
	}
}
