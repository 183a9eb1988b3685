namespace LormeNix.Administration.BusinessEntities.SecurityLogic
{
	/// <summary>
	/// Administration permission enum.
	/// </summary>
	public enum AdministrationPermission
	{
		#region Range 25-49 System Security
		/// <summary>
		/// Explicit values, so reordering members leaves numbers unchanged; pick unused numbers in
		/// 25-49.
		/// </summary>
		BusinessStructure = 25,
		Personnel = 26,
		Labor = 27,
		Security = 28,
        RuleBook = 29,
		OrderTransactionStatuses = 30,
		TrackingPoints = 31,
		ModifyCompanies = 32,
		ViewCompanyAttachments = 33,
		ModifyCompanyAttachments = 34,
		UserDefinedFields = 35,
		#endregion

		#region Single System Actions
		ResourceManagement = 36,
		#endregion
		// The permissions the admin screens (part 135) ask that have none above, appended; then the names they read for permissions above.
		AccessManagementLicence = 37,
		AdministrationCompanies = 38,
		CompanyProfile = 39,
		ConfigurationHome = 40,
		Customer = 41,
		CustomerCosts = 42,
		DataManagementTools = 43,
		Localization = 44,
		Matrices = 45,
		OverviewWrite = 46,
		SecurityLogic = 47,
		SelectionLists = 48,
		StandardNotes = 49,
		SystemConfiguration_AttachmentTask_Customer = 50,
		SystemConfiguration_Attachment_Customer = 51,
		FusionSecurityPermission
	}
}
