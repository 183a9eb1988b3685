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
		StructureGroup
	}
}
