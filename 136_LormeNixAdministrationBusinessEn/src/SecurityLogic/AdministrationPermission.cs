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
		ResourceManagement = 36
		#endregion
	}
}
