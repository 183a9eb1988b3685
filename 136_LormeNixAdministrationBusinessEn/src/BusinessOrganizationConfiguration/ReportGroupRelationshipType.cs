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
		// The relationship the report group screens (part 135) name that has none above, appended; then the names they read for relationships above.
		ProductionReport,
		ServiceParent = ServicesParent,
		Beams = BeamLocation,
		// The projects screens (part 182) read these for relationships above: aliases (appended after
		// the aliases above, they had taken the next values, those of ModelImportOnlyApplicationCategory and on).
		Application = ApplicationCategory,
		ApplicationCategoryId = ApplicationCategory,
		Item = EntityType,
		Material = MaterialCategory,
		TrussMembers = ModelImportOnlyApplicationCategory,
		Product = BeamLocation
	}
}
