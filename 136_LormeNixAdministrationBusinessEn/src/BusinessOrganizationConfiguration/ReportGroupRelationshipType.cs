namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// ReportGroupRelationshipType
	/// </summary>
	public enum ReportGroupRelationshipType
	{
		/// <summary>
		/// ApplicationCategory
		/// </summary>
		ApplicationCategory,
		/// <summary>
		/// EntityType
		/// </summary>
		EntityType,
		/// <summary>
		/// EntityTypeUsageCategory
		/// </summary>
		EntityTypeUsageCategory,
		/// <summary>
		/// ServicesParent
		/// </summary>
		ServicesParent,
		/// <summary>
		/// Services
		/// </summary>
		Service,
		/// <summary>
		/// MaterialCategory
		/// </summary>
		MaterialCategory,
		/// <summary>
		/// BeamLocation
		/// </summary>
		BeamLocation,
		/// <summary>
		/// ModelImportOnlyApplicationCategory
		/// </summary>
		ModelImportOnlyApplicationCategory,
		// The relationship the report group screens (part 135) name that has none above, appended.
		ProductionReport,
	}
}
