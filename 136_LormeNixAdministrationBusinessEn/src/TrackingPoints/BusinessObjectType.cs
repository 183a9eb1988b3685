using System;
using LormeNix.Foundation.Utilities.Extension;
using LormeNix.Foundation.Utilities.Globalization;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.TrackingPoints
{
	/// <summary>
	/// Type of business object being tracked progress on.
	/// </summary>
	public enum BusinessObjectType
	{		
		/// <summary>
		/// Explicit numbers 0-14 with no gaps, so reordering keeps values and a new member takes
		/// 15. Each resource key is EnumDescription_BusinessObjectType_ plus the member name.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_OrderTransaction", typeof(Resource))]
		OrderTransaction = 0,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Structure", typeof(Resource))]
		Structure = 1,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProjectDeliveryGroup", typeof(Resource))]
		ProjectDeliveryGroup = 2,
		[LocalizableDescription("EnumDescription_BusinessObjectType_StructureDeliveryGroup", typeof(Resource))]
		StructureDeliveryGroup = 3,
		[LocalizableDescription("EnumDescription_BusinessObjectType_BandingPack", typeof(Resource))]
		BandingPack = 4,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProjectProductionGroup", typeof(Resource))]
		ProjectProductionGroup = 5,
		[LocalizableDescription("EnumDescription_BusinessObjectType_StructureProductionGroup", typeof(Resource))]
		StructureProductionGroup = 6,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Item", typeof(Resource))]
		Item = 7,
		[LocalizableDescription("EnumDescription_BusinessObjectType_InvoiceGroup", typeof(Resource))]
		InvoiceGroup = 8,
		[LocalizableDescription("EnumDescription_BusinessObjectType_MultiQuote", typeof(Resource))]
		MultiQuote = 9,
		[LocalizableDescription("EnumDescription_BusinessObjectType_SealGroup", typeof(Resource))]
		SealGroup = 10,
		[LocalizableDescription("EnumDescription_BusinessObjectType_SupplierGroup", typeof(Resource))]
		SupplierGroup = 11,
		/// <summary>
		/// Project is 12 here but 0 in TreeBusinessObjectType, so the numbers do not carry over.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_Project", typeof(Resource))]
		Project = 12,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Facility", typeof(Resource))]
		Facility = 13,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProductionPack", typeof(Resource))]
		ProductionPack = 14,
		// The group levels that the tracking point definition DAC (part 083) reads; appended.
		[LocalizableDescription("EnumDescription_BusinessObjectType_StructuresStructuresGroup", typeof(Resource))]
		StructuresStructuresGroup = 15,
		[LocalizableDescription("EnumDescription_BusinessObjectType_GroupOfStructuresStructure", typeof(Resource))]
		GroupOfStructuresStructure = 16,
		[LocalizableDescription("EnumDescription_BusinessObjectType_GroupOfTransactionsTransaction", typeof(Resource))]
		GroupOfTransactionsTransaction = 17,
		// The owner and scheduling levels that the project management DACs (part 117) read; appended.
		[LocalizableDescription("EnumDescription_BusinessObjectType_Entity", typeof(Resource))]
		Entity = 18,
		[LocalizableDescription("EnumDescription_BusinessObjectType_StructureGroup", typeof(Resource))]
		StructureGroup = 19,
		[LocalizableDescription("EnumDescription_BusinessObjectType_FrameGroups", typeof(Resource))]
		FrameGroups = 20,
		[LocalizableDescription("EnumDescription_BusinessObjectType_DeliveryGroup", typeof(Resource))]
		DeliveryGroup = 21,
		[LocalizableDescription("EnumDescription_BusinessObjectType_AddressReleaseGroup", typeof(Resource))]
		AddressReleaseGroup = 22,
		[LocalizableDescription("EnumDescription_BusinessObjectType_SmartGroup", typeof(Resource))]
		SmartGroup = 23,
		[LocalizableDescription("EnumDescription_BusinessObjectType_JobWalk", typeof(Resource))]
		JobWalk = 24,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Group", typeof(Resource))]
		Group = 25,
		// An owner of project e-mails beside orders and projects (part 155); appended.
		[LocalizableDescription("EnumDescription_BusinessObjectType_FusionOrderHeader", typeof(Resource))]
		FusionOrderHeader = 26,
		// The group tracking point levels and no level, as the tracking point and calendar business controllers (part 137) read them; appended.
		[LocalizableDescription("EnumDescription_BusinessObjectType_ClientProject", typeof(Resource))]
		ClientProject = 27,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Package", typeof(Resource))]
		Package = 28,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Unit", typeof(Resource))]
		Unit = 29,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Outlailer", typeof(Resource))]
		Outlailer = 30,
		[LocalizableDescription("EnumDescription_BusinessObjectType_None", typeof(Resource))]
		None = 31
	}
}
