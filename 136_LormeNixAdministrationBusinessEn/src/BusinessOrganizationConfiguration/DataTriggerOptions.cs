using System;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// Specifies the options for data triggers across the application.
	/// </summary>
	[FlagsAttribute]
	public enum DataTriggerOptions
	{
		/// <summary>
		/// No flags is set.
		/// </summary>
		None = 0,
		/// <summary>
		/// Customer Data Trigger is enabled.
		/// </summary>
		Customer = 1,
		/// <summary>
		/// OT Contacts Trigger is enabled.
		/// </summary>
		OTContacts = 2,
		/// <summary>
		/// OT Site Address Trigger is enabled.
		/// </summary>
		OTSiteAddress = 4,
		/// <summary>
		/// Structure Contacts Trigger is enabled.
		/// </summary>
		StructureContacts = 8,
		/// <summary>
		/// Structure Site Address Trigger is enabled.
		/// </summary>
		StructureSiteAddress = 16,
		DefaultCustomer = 32,
		JobSiteAddress = 64,
		PrimaryContact = 128,
		SpecificAddress = 256,
		StructureAssociatedContact = 512
	}
}
