using System;

namespace LormeNix.ProjectManagement.BusinessEntities.SecurityLogic
{
	/// <summary>
	/// Represents a List of Permission Ids
	/// </summary>
	public static class ProjectManagementPermissionIds
	{
		/// <summary>
		/// Allow the user to manage the Assignment grid, and dashboard user interface 
		/// </summary>
        public static readonly Guid Assignments = new Guid(0xC5C1023A, 0x28DB, 0x4ABF, 0x89, 0xD2, 0xC2, 0x05, 0xC1, 0x38, 0xF3, 0x73);

		/// <summary>
		/// Allow the user to manage other users assignments in the Assignment grid, and dashboard user interface
		/// </summary>
        public static readonly Guid OtherAssignments = new Guid(0x64F030AC, 0xE8F0, 0x44C3, 0xB2, 0xAB, 0x05, 0x67, 0x11, 0x0C, 0x4D, 0x4B);

		/// <summary>
		/// Allow the user to manage (save, delete) projects
		/// </summary>
        public static readonly Guid ManageProjects = new Guid(0x43FDD55C, 0xAB57, 0x4E94, 0x84, 0x9F, 0xCD, 0x06, 0xF0, 0xA7, 0x24, 0x99);

		/// <summary>
		/// Allow the user to manage (save, delete) inquiries, quotes, and orders
		/// </summary>
        public static readonly Guid ManageOrderTransactions = new Guid(0x8AEB4BE4, 0xC20A, 0x4CC0, 0x9D, 0xE8, 0x93, 0x6E, 0xCC, 0x21, 0x6F, 0xAF);

		/// <summary>
		/// Allow the user to manage structures object (save, delete)
		/// </summary>
        public static readonly Guid ManageStructures = new Guid(0xD5D1186B, 0x1759, 0x4D44, 0x9F, 0x41, 0x77, 0xA2, 0xBB, 0x62, 0x73, 0x54);

		/// <summary>
		/// Allow the user to manage sets (save, delete)
		/// </summary>
        public static readonly Guid ManageSets = new Guid(0xD866E242, 0xB3B8, 0x41F5, 0xA0, 0xA9, 0x56, 0x07, 0x76, 0xA8, 0x91, 0x5A);

		/// <summary>
		/// Allow the user to manage items (save, delete)
		/// </summary>
        public static readonly Guid ManageItems = new Guid(0x12D1FF6A, 0x3D0C, 0x4F47, 0xAE, 0x05, 0x6C, 0x91, 0xA1, 0x8B, 0xEE, 0x39);

		/// <summary>
		/// Allow the user to change the customer selection in the grid
		/// </summary>
        public static readonly Guid ChangeCustomer = new Guid(0x557E1ECB, 0x54A6, 0x4D31, 0xBF, 0x99, 0x33, 0x83, 0x56, 0x7E, 0x65, 0xD5);

		/// <summary>
		/// Allow the user to change the job status (inquiry, quote, order)
		/// </summary>
        public static readonly Guid ChangeJobStatus = new Guid(0x811E9AC7, 0x5DA6, 0x448B, 0xBF, 0x6F, 0xF5, 0x73, 0xBD, 0x36, 0x0A, 0xB7);

		/// <summary>
		/// Allow the user to directly access and manage costing settings.  This is important as costs are highly sensitive and it would be bad
		/// to change the defaults and render them inappropriate for general usage.
		/// </summary>
        public static readonly Guid CostingSettings = new Guid(0x25D34D28, 0xCD5B, 0x493F, 0xAE, 0xF7, 0x13, 0xBD, 0x82, 0xDC, 0x84, 0xC5);

		/// <summary>
		/// Allows users to access the grid rows that use costs.  Users with this security can access/use additional grids that would not show up otherwise.
		/// </summary>
        public static readonly Guid CostingFields = new Guid(0x6A43CBAB, 0xD571, 0x4791, 0xAF, 0xE5, 0xD2, 0xB0, 0x04, 0xE5, 0x40, 0x9D);

		/// <summary>
		/// Allow the user to manage pricing configurations (create, modify & delete).
		/// </summary>
        public static readonly Guid ManagePricing = new Guid(0xEA978A9E, 0xB286, 0x4B9E, 0x96, 0x41, 0x2F, 0x36, 0x2F, 0x42, 0xE8, 0xBF);

		/// <summary>
		/// Allow the user to manage and update delivery site associated to the truct.
		/// </summary>
        public static readonly Guid DeliverySite = new Guid(0x0C8C41E9, 0x0F21, 0x493C, 0x91, 0x31, 0x92, 0xD0, 0x9D, 0xAC, 0xBC, 0xF1);

		/// <summary>
		/// Allow the user to manage and update shipping costs of a delivery truct.
		/// </summary>
        public static readonly Guid DeliveryCost = new Guid(0xD08DD1EB, 0xEA26, 0x4CD2, 0x90, 0x5F, 0xC5, 0x9D, 0xF1, 0xDD, 0x5C, 0xA1);

		/// <summary>
		/// Allow user to manage and update tracking data associated with structure.
		/// </summary>
        public static readonly Guid ManageTrackingPoints = new Guid(0x3ADB2BA6, 0xE7C9, 0x4E06, 0x90, 0x6B, 0x84, 0x92, 0xEC, 0x33, 0x69, 0xDE);

		/// <summary>
		/// Allow the user to manage the grouping and sorting for the Structure Delivery grouping
		/// </summary>
        public static readonly Guid StructureDeliveryGroup = new Guid(0x62F3EB12, 0x6C00, 0x417E, 0x83, 0x98, 0x57, 0xDA, 0x75, 0x98, 0x4B, 0x13);

		/// <summary>
		/// Allow the user to manage the grouping and sorting for the Project Delivery grouping
		/// </summary>
        public static readonly Guid ProjectDeliveryGroup = new Guid(0x5262656E, 0x359A, 0x4E4B, 0xB6, 0x8F, 0xFF, 0x2A, 0x02, 0xEB, 0xEE, 0xE4);

		/// <summary>
        /// Allow the user to recosting of a cost and sale.
		/// </summary>
        public static readonly Guid ReCostCostSale = new Guid(0x220B3F07, 0x2D4F, 0x455C, 0xA2, 0xF6, 0x24, 0xAA, 0x67, 0x79, 0xAA, 0x8C);

		/// <summary>
		/// Allow the user to recosting of a cost.
		/// </summary>
        public static readonly Guid ReCostCost = new Guid(0x738630C3, 0xFEF2, 0x4CC0, 0xAB, 0x2C, 0x78, 0xA2, 0xCE, 0x7E, 0xCA, 0xEE);

		/// <summary>
		/// Allow the user to manage the grouping and sorting for the Structure Production grouping
		/// </summary>
        public static readonly Guid StructureProductionGroup = new Guid(0xE2899065, 0x370B, 0x4524, 0xBC, 0xAE, 0x40, 0x43, 0x7B, 0x58, 0x22, 0x71);

		/// <summary>
		/// Allow the user to manage the grouping and sorting for the Project Production grouping
		/// </summary>
        public static readonly Guid ProjectProductionGroup = new Guid(0x9085E3AE, 0xF4B6, 0x46af, 0xB1, 0xBC, 0x54, 0xDB, 0xB3, 0xE5, 0xB8, 0xC1);

		/// <summary>
		/// Allow the user modify the existing job reference number.
		/// </summary>
        public static readonly Guid EditReferenceNumbers = new Guid(0xCEEC7063, 0x545E, 0x4085, 0xB3, 0x71, 0xD8, 0x82, 0xB1, 0x8C, 0x9F, 0x6E);

		/// <summary>
		/// Allow the user to manage invoice groups (Save, Delete).
		/// </summary>
		public static readonly Guid ManageInvoiceGroups = new Guid(0x3FEBD4CD, 0xDD2B, 0x42FE, 0xA8, 0xA9, 0xD4, 0xAC, 0xA3, 0x9F, 0x56, 0x72);

		/// <summary>
		/// Allow the user to edit item's cost.
		/// </summary>
		public static readonly Guid EditCost = new Guid(0x557A2E82, 0x0932, 0x4c1f, 0x8A, 0x22, 0x8B, 0x43, 0xDF, 0xA2, 0x4A, 0xD7);

		/// <summary>
		/// Allow the user to manage supplier groups (Save, Delete).
		/// </summary>
		public static readonly Guid ManageSupplierGroups = new Guid(0x36A26DDC, 0x3106, 0x41AB, 0x94, 0x09, 0x43, 0x62, 0x25, 0x79, 0x59, 0x1B);

		/// <summary>
		/// Allow the user to use the functionality on the Pricing Grid Customization popup.
		/// </summary>
        public static readonly Guid PricingGridCustomization = new Guid(0xF287FFA9, 0x1C2D, 0x4796, 0xA4, 0x88, 0x5E, 0x2E, 0x1A, 0xC7, 0xFF, 0xD0);

		/// <summary>
		/// Allow the user to access the TrctQuoteGrid security logic permissions.
		/// </summary>
        public static readonly Guid TractQuotesGrid = new Guid(0xCF5604CC, 0xDA12, 0x4E93, 0xA0, 0xA3, 0xFF, 0x44, 0x10, 0x6E, 0xA6, 0x8E);

		/// <summary>
		/// Allow the user to check in project management objects in non-WIP job status (e.g. they are blocked because another user is editing them).
		/// </summary>
		public static readonly Guid ForceCheckIn = new Guid(0x4E595B37, 0x3ED6, 0x4E07, 0xA7, 0x7F, 0x2B, 0xB4, 0x1C, 0x12, 0x6F, 0xF7);

		/// <summary>
		/// Allow the user to check in project management objects that he/she is checked out.
		/// </summary>
		public static readonly Guid CheckOutCheckIn = new Guid(0xB055F041, 0x1B1E, 0x4948, 0x88, 0x7F, 0x67, 0xDF, 0x03, 0x26, 0x6E, 0x36);

		/// <summary>
		/// Allow the user to see the Project attachments
		/// </summary>
		public static readonly Guid ProjectAttachments = new Guid(0x8E5E2CC4, 0x1053, 0x413C, 0x9A, 0x1C, 0x77, 0x25, 0x94, 0x33, 0x23, 0xB5);

		/// <summary>
		/// Allow the user to see the Order Transaction attachments
		/// </summary>
		public static readonly Guid OrderTransactionAttachments = new Guid(0x92ABCF8A, 0x62C6, 0x4425, 0xB5, 0x46, 0x41, 0x49, 0x46, 0xF4, 0x6A, 0x52);

		/// <summary>
		/// Allow the user to see the structures attachments
		/// </summary>
		public static readonly Guid StructureAttachments = new Guid(0x1A6CCD7A, 0x6492, 0x4049, 0x93, 0x76, 0x37, 0xAD, 0xDE, 0x5B, 0x4D, 0xC8);

		/// <summary>
		/// Allow the user to delete attachments
		/// </summary>
		public static readonly Guid DeleteAttachments = new Guid(0x336B6C2B, 0x738C, 0x489B, 0xAB, 0x05, 0x32, 0xFC, 0xFA, 0x9E, 0x84, 0x47);

		/// <summary>
		/// Allow the user to open the attachments folder
		/// </summary>
		public static readonly Guid OpenAttachmentsFolder = new Guid(0x2BAD1FC0, 0x1E9A, 0x4433, 0xB1, 0x8B, 0xE8, 0x69, 0x46, 0x96, 0xF3, 0x31);

		/// <summary>
		/// Allow the user to move attachments to other location
		/// </summary>
		public static readonly Guid MoveAttachments = new Guid(0xFBE8D4E1, 0xCF95, 0x40DC, 0x88, 0x05, 0xBC, 0x8D, 0x15, 0xAB, 0xA2, 0x71);

		/// <summary>
		/// Allow the user to see send Emails
		/// </summary>
		public static readonly Guid Emails = new Guid(0xFEC48916, 0x5415, 0x4717, 0xAD, 0x46, 0x3F, 0xC3, 0xD3, 0xCE, 0x33, 0xC7);

		/// <summary>
		/// Allow the user to lock or unlock pricing
		/// </summary>
		public static readonly Guid LockUnlockPricing = new Guid(0x38445485, 0x73A8, 0x4C04, 0x9C, 0x07, 0x66, 0x1A, 0x95, 0x92, 0xEC, 0x7F);

		/// <summary>
		/// Allow the user to change the structure disposition
		/// </summary>
		public static readonly Guid ChangeStructureDisposition = new Guid(0xAB613BED, 0x6C94, 0x41AF, 0xAF, 0x6F, 0x14, 0xFC, 0x48, 0xF6, 0x2D, 0xB8);

		/// <summary>
		/// Allow the user to archive transactions.
		/// </summary>
		public static readonly Guid ArchiveTransactions = new Guid(0xCE976B45, 0x6E5F, 0x4DB0, 0xA2, 0x16, 0x87, 0x04, 0x23, 0xA0, 0xCA, 0xB1);

		/// <summary>
		/// Allow the user to restore transactions.
		/// </summary>
		public static readonly Guid RestoreTransactions = new Guid(0x16726D99, 0x0B10, 0x4092, 0x8A, 0xD6, 0xC9, 0x76, 0x67, 0xA9, 0x92, 0xB1);

		/// <summary>
		/// Allow the user accessing the Audit Tracking grid.
		/// </summary>
		public static readonly Guid ViewAuditTracking = new Guid(0x2329C968, 0x4DBA, 0x40DF, 0xB2, 0x20, 0x1F, 0x72, 0xDF, 0x8A, 0x17, 0x7A);

		/// <summary>
		/// Allow the user to access the Manage User Defined Fields popup.
		/// </summary>
		public static readonly Guid ManageUserDefinedFields = new Guid(0x884490EF, 0x5BC4, 0x4B5B, 0x86, 0x9C, 0x01, 0x5C, 0x22, 0x04, 0x15, 0xB8);

		/// <summary>
		/// Allow the user to use release/do not release status.
		/// </summary>
		public static readonly Guid ReleaseRestrictedJobs = new Guid(0x1A77A0AB, 0x7245, 0x4D07, 0x9F, 0xB7, 0x6B, 0xA0, 0x38, 0x43, 0x95, 0x23);

		/// <summary>
		/// Allow the user to change the estimator.
		/// </summary>
		public static readonly Guid ChangeEstimator = new Guid(0xA47C35B4, 0xC490, 0x4EC2, 0x9B, 0x7C, 0xE6, 0x67, 0x8A, 0x4A, 0x5B, 0x63);

		/// <summary>
		/// Allow the user to change the designer.
		/// </summary>
		public static readonly Guid ChangeDesigner = new Guid(0xD91A1C33, 0xAC47, 0x421C, 0xBB, 0x35, 0x9D, 0x54, 0x96, 0xDA, 0x0E, 0x57);

		/// <summary>
		/// Allow the user to change the sales person.
		/// </summary>
		public static readonly Guid ChangeSalesPerson = new Guid(0xB745A1AD, 0xD4A4, 0x40C8, 0x91, 0x47, 0xAF, 0xE4, 0x97, 0xAD, 0xCC, 0xD2);

		/// <summary>
		/// Allow the user to change the facility designations.
		/// </summary>
		public static readonly Guid ChangeFacilityDesignations = new Guid(0xBFBC3F75, 0xA237, 0x4F6A, 0x81, 0xB8, 0x02, 0x30, 0xF9, 0x6D, 0xC9, 0x84);

		/// <summary>
		/// Allow the user to edit third party reference.
		/// </summary>
		public static readonly Guid EditThirdPartyReference = new Guid(0x1DB49E0A, 0x40F8, 0x4C44, 0xA3, 0xAC, 0xF2, 0x22, 0x44, 0x76, 0xEB, 0xB6);

		/// <summary>
		/// Allow the user to edit Tracking Point User.
		/// </summary>
		public static readonly Guid EditTrackingPointUser = new Guid(0xC55D033D, 0xF1FF, 0x43EF, 0x8E, 0x12, 0x79, 0x60, 0x36, 0x8F, 0xCC, 0xBD);
	}
	}
